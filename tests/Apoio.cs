using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace dorreZa.Tests
{
    // Apoio dos testes: o par socat que faz a linha serial, as caixas de mensagem e os quadros
    [SetUpFixture]
    public class Apoio
    {
        static string sPastaLinha = Path.Combine(Path.GetTempPath(), "dorreZa-linha-" + Process.GetCurrentProcess().Id);
        public static string sPortaPrograma = sPastaLinha + "/programa";
        public static string sPortaEquipamento = sPastaLinha + "/equipamento";
        static Process pSocat;

        [SetUp]
        public void IniciaLinha()
        {
            Directory.CreateDirectory(sPastaLinha);
            pSocat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + sPortaPrograma +
                " pty,raw,echo=0,link=" + sPortaEquipamento) { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(sPortaPrograma) && File.Exists(sPortaEquipamento)); i++)
                Thread.Sleep(100);
        }

        [TearDown]
        public void FechaLinha()
        {
            pSocat.Kill();
            pSocat.WaitForExit();
            Directory.Delete(sPastaLinha, true);
        }

        // Executa a ação, fecha a caixa de mensagem que ela abre e devolve título, texto e ícone
        public static string[] FechaCaixa(Action acao)
        {
            string[] sCaixa = null;
            var tTimer = new System.Windows.Forms.Timer { Interval = 100 };
            tTimer.Tick += delegate
            {
                if (Application.OpenForms.Count == 0) return;
                Form fCaixa = Application.OpenForms[Application.OpenForms.Count - 1];
                sCaixa = new[] { fCaixa.Text, Campo(fCaixa, "msgbox_text"), Campo(fCaixa, "alert_type") };
                tTimer.Stop();
                fCaixa.Close();
            };
            tTimer.Start();
            acao();
            tTimer.Dispose();
            return sCaixa;
        }

        static string Campo(Form fCaixa, string sNome)
        {
            return Convert.ToString(fCaixa.GetType().GetField(sNome,
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fCaixa));
        }

        // 200, comando, quantidade, dados, CRC de CalcCRC, 128
        public static byte[] Quadro(int iComando, params int[] iDados)
        {
            var lQuadro = new List<int> { 200, iComando, iDados.Length };
            lQuadro.AddRange(iDados);
            lQuadro.Add(new ClassModule2().CalcCRC(lQuadro.ToArray(), lQuadro.Count));
            lQuadro.Add(128);
            return lQuadro.ConvertAll(x => (byte)x).ToArray();
        }

        // Identificação de 31 bytes: tipo, série 0x01E240 = 123456, 13/12/26, modo 1, hardware 10.3, firmware, opções 1 a 14
        public static byte[] Identificacao(int iTipo, int iFirmware1, int iFirmware2)
        {
            var lDados = new List<int> { iTipo, 0x01, 0xE2, 0x40, 13, 12, 26, 1, 0x10, 0x03, iFirmware1, iFirmware2 };
            for (int i = 1; i <= 14; i++) lDados.Add(i);
            return Quadro(0, lDados.ToArray());
        }

        // O quadro seguido de zeros até iTamanho bytes
        public static byte[] QuadroComZeros(int iTamanho, int iComando, params int[] iDados)
        {
            byte[] bQuadro = Quadro(iComando, iDados);
            Array.Resize(ref bQuadro, iTamanho);
            return bQuadro;
        }
    }

    // Base dos testes: roda na cultura do programa (pt-BR, com a vírgula decimal)
    // e devolve no fim as culturas que a thread tinha
    public class TestesEmPortugues
    {
        CultureInfo ciAntes, ciInterfaceAntes;

        [SetUp]
        public void GuardaCulturas()
        {
            ciAntes = Thread.CurrentThread.CurrentCulture;
            ciInterfaceAntes = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        }

        [TearDown]
        public void RestauraCulturas()
        {
            Thread.CurrentThread.CurrentCulture = ciAntes;
            Thread.CurrentThread.CurrentUICulture = ciInterfaceAntes;
        }
    }

    // Base dos testes da linha: sp é a porta do programa, spEquipamento a outra ponta do par
    public class TestesDaLinha : TestesEmPortugues
    {
        protected SerialPort sp, spEquipamento;
        protected string sArquivo = Path.Combine(Application.StartupPath, "arquivo.txt");

        [SetUp]
        public void AbreLinha()
        {
            spEquipamento = new SerialPort(Apoio.sPortaEquipamento);
            spEquipamento.Open();
            spEquipamento.DiscardInBuffer();
            sp = new SerialPort(Apoio.sPortaPrograma);
        }

        [TearDown]
        public void FechaLinha()
        {
            sp.Close();
            spEquipamento.Close();
            File.Delete(sArquivo);
        }

        // Todos os bytes que o programa escreveu, até a linha ficar quieta
        protected byte[] Recebido()
        {
            var lRecebido = new List<byte>();
            for (int iQuieto = 0; iQuieto < 3; )
            {
                int iBytes = spEquipamento.BytesToRead;
                if (iBytes == 0)
                {
                    iQuieto++;
                    Thread.Sleep(50);
                    continue;
                }
                iQuieto = 0;
                byte[] bParte = new byte[iBytes];
                spEquipamento.Read(bParte, 0, iBytes);
                lRecebido.AddRange(bParte);
            }
            return lRecebido.ToArray();
        }

        protected void Responde(byte[] bResposta)
        {
            spEquipamento.Write(bResposta, 0, bResposta.Length);
            Thread.Sleep(100);
        }
    }
}
