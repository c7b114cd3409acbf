// Exemplo: a parte de um programa chamador sobre a porta serial que recebe.
// Uso: Exemplo.exe PORTA [tipo=100] [versaoFirmware=2.0]
using System;
using System.Data;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using dorreZa;

namespace Exemplo
{
    class Program
    {
        static int Main(string[] args)
        {
            // The UI culture chooses which language the library's messages and boxes use, and the
            // culture sets date and number formatting; both are set to pt-BR.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
            // Arguments are port, equipment type (default 100) and firmware version (default
            // "2.0"); a type that is not a number makes Convert.ToInt32 throw.
            int iTipo = args.Length > 1 ? Convert.ToInt32(args[1]) : 100;
            string sVersaoFirmware = args.Length > 2 ? args[2] : "2.0";

            ClassModulo cModulo = new ClassModulo();
            ClassModule2 cModule2 = new ClassModule2();

            //Configurações no registro
            cModulo.existRegistry();
            Console.WriteLine("Idioma (LanguageNumber): " + cModulo.readRegistry("LanguageNumber"));

            // The port defaults to COM1 at 9600 baud.
            SerialPort sp = new SerialPort(args.Length > 0 ? args[0] : "COM1", 9600);
            // AbrePortaCom shows a message box when opening fails and does not throw, so the open
            // state is checked here and the program exits with 1.
            cModulo.AbrePortaCom(sp);
            if (!sp.IsOpen)
                return 1;

            //Valida o equipamento: 3 = equipamento e firmware, 2 = só o equipamento, 1 = sem resposta
            int iValida = cModule2.makeValidEquipment(sp, 200, 0, 0, iTipo, sVersaoFirmware);
            Console.WriteLine("Validação do equipamento: " + iValida);

            //Identificação (comando 0)
            cModulo.DetectaIDProduto(sp, 400, 0);
            // Only the bytes already waiting in the input buffer are read, so the identification
            // reply has to have arrived by the time this line runs.
            byte[] buffer = new byte[sp.BytesToRead];
            sp.Read(buffer, 0, buffer.Length);
            // VerificaPacote returns 1 when the frame checks out and fills the identification
            // properties read below, and 0 when the CRC does not match.
            int iPacote = cModulo.VerificaPacote(buffer, 0, buffer.Length);
            Console.WriteLine("Pacote de identificação: {0} bytes, CRC {1}", buffer.Length, iPacote == 1 ? "bom" : "ruim");
            if (iPacote == 1)
            {
                Console.WriteLine("Tipo do equipamento: " + cModulo.IEquipamento);
                Console.WriteLine("Número de série: " + cModulo.INumeroSerie);
                Console.WriteLine("Data de calibração: " + cModulo.DCalibragem.ToString("dd/MM/yyyy"));
                Console.WriteLine("Versão do hardware: " + cModulo.SVersaoHardware + ", do firmware: " + cModulo.SVersao);
            }

            //Data e hora atuais (dia, mês, ano, hora, minuto, segundo)
            DateTime dAgora = DateTime.Now;
            DataTable dtRelogio = cModule2.DoValuesTable();
            // Year % 100 gives the two-digit year (2026 becomes 26), the same form the
            // identification date uses. Each value becomes one 8-bit row, in the order day, month,
            // year, hour, minute, second.
            foreach (int iValor in new int[] { dAgora.Day, dAgora.Month, dAgora.Year % 100, dAgora.Hour, dAgora.Minute, dAgora.Second })
                dtRelogio.Rows.Add(cModule2.DoValuesRow08(iValor, 0, 0, dtRelogio));
            // The type and firmware choose the command number. The tests show type 100 with
            // firmware "1.2" gives command 99, and firmware "3.0" gives 0.
            cModulo.EnviaConfiguracoesCalendarioRelogio(sp, dtRelogio, iTipo, sVersaoFirmware);
            Console.WriteLine("Relógio enviado: " + dAgora.ToString("dd/MM/yy HH:mm:ss"));

            cModulo.FechaPortaCom(sp);
            return 0;
        }
    }
}
