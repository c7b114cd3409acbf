// Stand-in for the measuring equipment (stubs/): it is not the device's firmware, only the other
// end of the serial line for the example and for trying the program by hand. It reads the line,
// finds each frame (start 200, command, count n, n data bytes, CRC-8, stop 128), skips the bytes
// between frames, checks the CRC with its own CRC-8 and prints one line a frame. To command 0 it
// answers the 31-byte identification reply built from its command line and today's date.
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Equipamento
{
    class Program
    {
        // Uso: Equipamento.exe PORTA [tipo=100] [numeroSerie=123456] [versaoHardware=1.0] [versaoFirmware=2.0] [modo=0]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Uso: Equipamento.exe PORTA [tipo] [numeroSerie] [versaoHardware] [versaoFirmware] [modo]");
                return 2;
            }
            int iTipo = args.Length > 1 ? Convert.ToInt32(args[1]) : 100;
            int iNumeroSerie = args.Length > 2 ? Convert.ToInt32(args[2]) : 123456;
            byte[] bHardware = Versao(args.Length > 3 ? args[3] : "1.0");
            byte[] bFirmware = Versao(args.Length > 4 ? args[4] : "2.0");
            int iModo = args.Length > 5 ? Convert.ToInt32(args[5]) : 0;

            SerialPort sp = new SerialPort(args[0], 9600);
            sp.ReadTimeout = SerialPort.InfiniteTimeout;
            sp.Open();
            Console.WriteLine("Equipamento tipo {0}, número de série {1}, na porta {2}", iTipo, iNumeroSerie, args[0]);

            while (true)
            {
                //Pula os bytes entre os quadros
                if (sp.ReadByte() != 200)
                    continue;

                List<int> lQuadro = new List<int> { 200, sp.ReadByte(), sp.ReadByte() };
                for (int i = 0; i < lQuadro[2]; i++)
                    lQuadro.Add(sp.ReadByte());
                int iCRC = sp.ReadByte();
                int iStop = sp.ReadByte();
                bool bCRCBom = iCRC == CRC8(lQuadro, lQuadro.Count);

                Console.WriteLine("comando {0}, dados [{1}], CRC {2}{3}", lQuadro[1],
                    string.Join(" ", lQuadro.GetRange(3, lQuadro.Count - 3)), bCRCBom ? "bom" : "ruim",
                    iStop == 128 ? "" : ", sem o byte de fim 128");

                if (lQuadro[1] == 0 && bCRCBom)
                {
                    DateTime dHoje = DateTime.Today;
                    List<int> lResposta = new List<int> { 200, 0, 26, iTipo,
                        (iNumeroSerie >> 16) & 0xFF, (iNumeroSerie >> 8) & 0xFF, iNumeroSerie & 0xFF,
                        dHoje.Day, dHoje.Month, dHoje.Year % 100, iModo,
                        bHardware[0], bHardware[1], bFirmware[0], bFirmware[1] };
                    lResposta.AddRange(new int[14]); //opções
                    lResposta.Add(CRC8(lResposta, lResposta.Count));
                    lResposta.Add(128);

                    byte[] bResposta = lResposta.ConvertAll(x => (byte)x).ToArray();
                    sp.Write(bResposta, 0, bResposta.Length);
                }
            }
        }

        // "2.0" ou "1.A": cada parte em hexadecimal, como o programa as mostra
        static byte[] Versao(string sVersao)
        {
            string[] sPartes = sVersao.Split('.');
            return new byte[] { Convert.ToByte(sPartes[0], 16), Convert.ToByte(sPartes[1], 16) };
        }

        // CRC-8 refletido (polinômio 0x8C), bit menos significativo primeiro
        static int CRC8(List<int> lDados, int iQuantidade)
        {
            int iCrc = 0;
            for (int j = 0; j < iQuantidade; j++)
            {
                int iByte = lDados[j];
                for (int i = 0; i < 8; i++)
                {
                    bool bMistura = ((iCrc ^ (iByte >> i)) & 1) == 1;
                    iCrc >>= 1;
                    if (bMistura)
                        iCrc ^= 0x8C;
                }
            }
            return iCrc;
        }
    }
}
