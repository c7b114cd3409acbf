/*
 * These tests cover the sending side of ClassModulo and ClassModule2. Each test calls a send
 * method and compares, byte for byte, what the equipment end of the socat pair received with a
 * frame built by Apoio.Quadro. The base setup creates sp without opening it, and most tests pass
 * it unopened and still find the frame on the other end. File-based methods read arquivo.txt,
 * whose lines are 8-bit binary strings.
 */
using System.Data;
using System.IO;
using System.IO.Ports;
using NUnit.Framework;

namespace dorreZa.Tests
{
    [TestFixture]
    public class TestesEnvio : TestesDaLinha
    {
        ClassModulo cModulo;
        ClassModule2 cModule2;

        [SetUp]
        public void Cria()
        {
            cModulo = new ClassModulo();
            cModule2 = new ClassModule2();
        }

        /// <summary>
        /// Builds a value table with one 8-bit row per value, the same way the example builds its
        /// clock table.
        /// </summary>
        DataTable Tabela(params int[] iValores)
        {
            DataTable dt = cModule2.DoValuesTable();
            foreach (int iValor in iValores)
                dt.Rows.Add(cModule2.DoValuesRow08(iValor, 0, 0, dt));
            return dt;
        }

        [Test]
        public void AbrePortaCom_FechaPortaCom()
        {
            cModulo.AbrePortaCom(sp);
            Assert.IsTrue(sp.IsOpen);
            cModulo.FechaPortaCom(sp);
            Assert.IsFalse(sp.IsOpen);
        }

        /// <summary>
        /// No port exists at this path, so AbrePortaCom opens an "Atenção" box instead of throwing;
        /// FechaCaixa closes the box so the test does not block.
        /// </summary>
        [Test]
        public void AbrePortaCom_MostraOErroNumaPortaQueNaoExiste()
        {
            SerialPort spNada = new SerialPort("/dev/dorreZa-nao-existe");
            string[] sCaixa = Apoio.FechaCaixa(() => cModulo.AbrePortaCom(spNada));
            Assert.AreEqual("Atenção", sCaixa[0]);
            StringAssert.StartsWith("Problema ao conectar à porta COM.", sCaixa[1]);
            Assert.IsFalse(spNada.IsOpen);
        }

        /// <summary>
        /// The third argument becomes the command, and the request carries a single 0 data byte.
        /// Both classes and modes 0 and 1 send the same six bytes, and the ComRetorno variants
        /// return 1. Mode 2 returns 0 and sends nothing.
        /// </summary>
        [Test]
        public void DetectaIDProduto_OQuadroDePedidoNasDuasClassesENosDoisModos()
        {
            byte[] bPedido = Apoio.Quadro(9, 0);
            cModulo.DetectaIDProduto(sp, 0, 9);
            CollectionAssert.AreEqual(bPedido, Recebido());
            Assert.AreEqual(1, cModulo.DetectaIDProdutoComRetorno(sp, 0, 9));
            CollectionAssert.AreEqual(bPedido, Recebido());

            cModule2.DetectaIDProduto(sp, 0, 9, 0);
            CollectionAssert.AreEqual(bPedido, Recebido());
            cModule2.DetectaIDProduto(sp, 0, 9, 1);
            CollectionAssert.AreEqual(bPedido, Recebido());
            Assert.AreEqual(1, cModule2.DetectaIDProdutoComRetorno(sp, 0, 9, 0));
            CollectionAssert.AreEqual(bPedido, Recebido());
            //Modo 1: só os seis bytes do pedido
            Assert.AreEqual(1, cModule2.DetectaIDProdutoComRetorno(sp, 0, 9, 1));
            CollectionAssert.AreEqual(bPedido, Recebido());
            Assert.AreEqual(0, cModule2.DetectaIDProdutoComRetorno(sp, 0, 9, 2));
            CollectionAssert.IsEmpty(Recebido());
        }

        /// <summary>
        /// Each reply is queued before the call so it is waiting when makeValidEquipment reads, and
        /// the call sends the command-0 request Quadro(0, 0). With type 100, firmware bytes 2,0
        /// match "2.0" and give 3, while 1,0 matches only the type and gives 2. With nothing queued
        /// the result is 1.
        /// </summary>
        [Test]
        public void makeValidEquipment_EquipamentoEFirmware3_SoEquipamento2_SemResposta1()
        {
            sp.Open();
            Responde(Apoio.Identificacao(100, 2, 0));
            Assert.AreEqual(3, cModule2.makeValidEquipment(sp, 0, 5, 0, 100, "2.0"));
            CollectionAssert.AreEqual(Apoio.Quadro(0, 0), Recebido());

            Responde(Apoio.Identificacao(100, 1, 0));
            Assert.AreEqual(2, cModule2.makeValidEquipment(sp, 0, 5, 0, 100, "2.0"));

            Assert.AreEqual(1, cModule2.makeValidEquipment(sp, 0, 5, 1, 100, "2.0"));

            //Uma resposta curta não é a identificação: tenta de novo e fica sem resposta
            Responde(Apoio.Quadro(0, 100));
            Assert.AreEqual(1, cModule2.makeValidEquipment(sp, 0, 5, 0, 100, "2.0"));
        }

        [Test]
        public void EnviaConfiguracoes_AsLinhasDoArquivoTxtEmCadaFormato()
        {
            // The binary lines parse to 1, 2 and 255. EnviaConfiguracoes pads the command-1 frame
            // with zeros to 250 bytes, while the Global variants send the bare frame.
            // ModoTransmissao uses command 1 for both 41 and 1 unless a fifth argument sets it,
            // for example 7. EP4 and EP3 pad to 47 bytes.
            File.WriteAllLines(sArquivo, new[] { "00000001", "00000010", "11111111" });
            cModulo.EnviaConfiguracoes(sp, 0);
            CollectionAssert.AreEqual(Apoio.QuadroComZeros(250, 1, 1, 2, 255), Recebido());
            cModulo.EnviaConfiguracoesGlobal(sp, 0, 1);
            CollectionAssert.AreEqual(Apoio.Quadro(1, 1, 2, 255), Recebido());
            for (int iModo = 0; iModo <= 1; iModo++)
            {
                cModulo.EnviaConfiguracoesGlobalModoTransmissao(sp, 0, 41, iModo);
                CollectionAssert.AreEqual(Apoio.Quadro(1, 1, 2, 255), Recebido());
                cModulo.EnviaConfiguracoesGlobalModoTransmissao(sp, 0, 1, iModo, 7);
                CollectionAssert.AreEqual(Apoio.Quadro(7, 1, 2, 255), Recebido());
            }
            cModulo.EnviaConfiguracoes_EP4(sp, 0);
            CollectionAssert.AreEqual(Apoio.QuadroComZeros(47, 1, 1, 2, 255), Recebido());
            cModulo.EnviaConfiguracoes_EP3(sp, 0);
            CollectionAssert.AreEqual(Apoio.QuadroComZeros(47, 1, 1, 2, 255), Recebido());
        }

        [Test]
        public void EnviaConfiguracoes_SemArquivoTxtDeixaOStatusENaoEnvia()
        {
            // With no file, sStatus starts with the read error and nothing reaches the line.
            File.Delete(sArquivo);
            cModulo.EnviaConfiguracoes(sp, 0);
            StringAssert.StartsWith("Não pode ler o arquivo.", cModulo.sStatus);
            cModulo.EnviaConfiguracoesGlobal(sp, 0, 1);
            CollectionAssert.IsEmpty(Recebido());
        }

        [Test]
        public void Transmitir_NumeroSerie_Comando10Em14Bytes()
        {
            // The lines parse to 0x01, 0xE2 and 0x40, the serial 123456. The eight-byte frame for
            // command 10 is padded with six zeros to 14 bytes.
            File.WriteAllLines(sArquivo, new[] { "00000001", "11100010", "01000000" });
            cModulo.Transmitir_NumeroSerie(sp, 0);
            CollectionAssert.AreEqual(Apoio.QuadroComZeros(14, 10, 1, 0xE2, 0x40), Recebido());
        }

        [Test]
        public void makesAssemblyGlobalProtocol_DeUmAQuatroBytesDoBaixoAoAlto()
        {
            // Each row is sent low byte first. 200 gives [200], 300 = 0x012C gives 2C 01, 70000 =
            // 0x011170 gives 70 11 01, and -2 in two's complement gives FE FF FF FF. The mode
            // alternates between 1 and 0 through iLinhas % 2.
            int[][] iEsperados = { new[] { 200 }, new[] { 0x2C, 0x01 }, new[] { 0x70, 0x11, 0x01 }, new[] { 0xFE, 0xFF, 0xFF, 0xFF } };
            for (int iLinhas = 1; iLinhas <= 4; iLinhas++)
            {
                DataTable dt = cModule2.DoValuesTable();
                dt.Rows.Add(iLinhas == 1 ? cModule2.DoValuesRow08(200, 0, 0, dt) : iLinhas == 2 ? cModule2.DoValuesRow16(300, 0, 0, dt) :
                    iLinhas == 3 ? cModule2.makeLogRecordToTX(70000, 0, 0, 3, dt) : cModule2.DoValuesRow32(-2, 0, 0, dt));
                cModulo.makesAssemblyGlobalProtocol(sp, iLinhas % 2, 20, dt, iLinhas);
                CollectionAssert.AreEqual(Apoio.Quadro(20, iEsperados[iLinhas - 1]), Recebido());
            }
        }

        [Test]
        public void EnviaConfiguracoesCalendarioRelogio_ComandoPeloTipoEPeloFirmware()
        {
            File.WriteAllLines(sArquivo, new[] { "00001101", "00001100" });
            cModulo.EnviaConfiguracoesCalendarioRelogio(sp, 0);
            CollectionAssert.AreEqual(Apoio.QuadroComZeros(250, 11, 13, 12), Recebido());

            DataTable dt = Tabela(13, 12);
            cModulo.EnviaConfiguracoesCalendarioRelogio(sp, dt);
            CollectionAssert.AreEqual(Apoio.QuadroComZeros(250, 11, 13, 12), Recebido());

            // By type alone, 100 gives command 99, 12 gives 11 and 51 gives 0.
            int[,] iPorTipo = { { 100, 99 }, { 12, 11 }, { 51, 0 } };
            for (int i = 0; i < iPorTipo.GetLength(0); i++)
            {
                cModulo.EnviaConfiguracoesCalendarioRelogio(sp, dt, iPorTipo[i, 0]);
                CollectionAssert.AreEqual(Apoio.QuadroComZeros(250, iPorTipo[i, 1], 13, 12), Recebido());
            }

            // The firmware can change the command for a type. Type 15 gives 0 with "1.2" but 99
            // with "2.0", and type 100 gives 99 with "1.2" but 0 with "3.0".
            object[,] oPorFirmware = { { 100, "1.2", 99 }, { 14, "1.1", 11 }, { 15, "1.2", 0 }, { 15, "2.0", 99 }, { 11, "1.3", 99 }, { 100, "3.0", 0 } };
            for (int i = 0; i < oPorFirmware.GetLength(0); i++)
            {
                cModulo.EnviaConfiguracoesCalendarioRelogio(sp, dt, (int)oPorFirmware[i, 0], (string)oPorFirmware[i, 1]);
                CollectionAssert.AreEqual(Apoio.QuadroComZeros(250, (int)oPorFirmware[i, 2], 13, 12), Recebido());
            }
        }

        [Test]
        public void DetectaIDProdutoLog_EnderecoDoByteBaixoAoAlto()
        {
            // The address 0x00010203 goes out low byte first as 3, 2, 1, 0.
            cModulo.DetectaIDProdutoLog(sp, 0, 5, 0x00010203);
            CollectionAssert.AreEqual(Apoio.Quadro(5, 3, 2, 1, 0), Recebido());
            //Um byte 128 no endereço não encerra o envio
            cModulo.DetectaIDProdutoLog(sp, 0, 5, 0x80);
            CollectionAssert.AreEqual(Apoio.Quadro(5, 128, 0, 0, 0), Recebido());
        }

        [Test]
        public void EnviaRealocacao_Coluna2EmDecimalNoComando3()
        {
            // Rows hold an index, the value in binary and the same value in decimal. Only the
            // decimal column, index 2, is sent, as the data of command 3.
            DataTable dtMem = new DataTable();
            dtMem.Columns.Add();
            dtMem.Columns.Add();
            dtMem.Columns.Add();
            dtMem.Rows.Add("0", "00001010", "10");
            dtMem.Rows.Add("1", "11111111", "255");
            cModulo.EnviaRealocacao(sp, 0, dtMem);
            CollectionAssert.AreEqual(Apoio.Quadro(3, 10, 255), Recebido());
        }
    }
}
