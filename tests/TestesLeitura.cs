/*
 * These tests cover the receiving side. VerificaPacote checks a frame's CRC and, by command and
 * frame length, fills ClassModulo properties, while ClassModule2's extraction helpers turn data
 * bytes into integers. Frames come from Apoio.Quadro, so their CRC is correct unless a test flips
 * a bit. Each test gets a fresh ClassModulo from Cria.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using NUnit.Framework;

namespace dorreZa.Tests
{
    [TestFixture]
    public class TestesLeitura : TestesDaLinha
    {
        ClassModulo cModulo;
        ClassModule2 cModule2 = new ClassModule2();
        /// <summary>
        /// This is the date that the bytes 13, 12, 26 decode to as day, month and two-digit year.
        /// </summary>
        DateTime d13_12_26 = new DateTime(2026, 12, 13);

        [SetUp]
        public void Cria()
        {
            cModulo = new ClassModulo();
        }

        int Verifica(byte[] buffer)
        {
            return cModulo.VerificaPacote(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The frames have 8, 19 and 26 data bytes, which gives 14, 25 and 31 bytes in total. The
        /// serial bytes 0x01, 0xE2, 0x40 read high first give 123456. The 31-byte frame shows its
        /// versions in hex, so hardware 0x10,0x03 becomes "10.3" and firmware 2,10 becomes "2.A".
        /// IWhatMNO reports the frame length.
        /// </summary>
        [Test]
        public void VerificaPacote_Identificacao14_25E31Bytes()
        {
            Assert.AreEqual(1, Verifica(Apoio.Quadro(0, 41, 0x01, 0xE2, 0x40, 13, 12, 26, 1, 5)));
            Assert.AreEqual(new object[] { 41, 123456, d13_12_26, "1.5" },
                new object[] { cModulo.IEquipamento, cModulo.INumeroSerie, cModulo.DCalibragem, cModulo.SVersao });

            Assert.AreEqual(1, Verifica(Apoio.Quadro(0, 91, 0x01, 0xE2, 0x40, 13, 12, 26, 3, 4, 1, 7, 1, 5, 6, 7, 2, 0, 0, 0, 0)));
            Assert.AreEqual(new object[] { "1.7", 1, 5, 6, 7, 2, 25 }, new object[] { cModulo.SVersao, cModulo.IModoTransmissao,
                cModulo.INivelHardware1, cModulo.INivelHardware2, cModulo.INivelHardware3, cModulo.IQtdadeSaidaAnalogica, cModulo.IWhatMNO });

            byte[] b31 = Apoio.Identificacao(100, 2, 10);
            Assert.AreEqual(1, Verifica(b31));
            Assert.AreEqual(new object[] { 100, 123456, d13_12_26, d13_12_26, 1, "10.3", "2.A", 31 }, new object[] { cModulo.IEquipamento,
                cModulo.INumeroSerie, cModulo.DCalibragem, cModulo.DFabricacao, cModulo.IModoTransmissao, cModulo.SVersaoHardware, cModulo.SVersao, cModulo.IWhatMNO });
            CollectionAssert.AreEqual(Enumerable.Range(1, 14), cModulo.IArrayOpcoes);

            //Um 128 como último dado não é o byte de fim
            Assert.AreEqual(1, Verifica(Apoio.Quadro(0, 41, 0x01, 0xE2, 0x40, 13, 12, 26, 1, 128)));
            Assert.AreEqual("1.128", cModulo.SVersao);

            //A data vem em dia/mês/ano, mesmo numa cultura com o mês primeiro
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Assert.AreEqual(1, Verifica(b31));
            Assert.AreEqual(new[] { d13_12_26, d13_12_26 }, new[] { cModulo.DCalibragem, cModulo.DFabricacao });

            // Index 29 is the CRC byte, so flipping one bit there makes VerificaPacote return 0.
            b31[29] ^= 1;
            Assert.AreEqual(0, Verifica(b31));
        }

        // Comando 102: tipo, série, data, firmware 1.2, depois iPares valores 300, 301... e os bytes 7, 8...
        static byte[] Resposta102(int iTipo, int iPares, bool bAltoPrimeiro, int iExtras)
        {
            var lDados = new List<int> { iTipo, 0x01, 0xE2, 0x40, 13, 12, 26, 1, 2 };
            for (int k = 0; k < iPares; k++)
                lDados.AddRange(bAltoPrimeiro ? new[] { (300 + k) >> 8, (300 + k) & 0xFF } : new[] { (300 + k) & 0xFF, (300 + k) >> 8 });
            for (int k = 0; k < iExtras; k++)
                lDados.Add(7 + k);
            return Apoio.Quadro(102, lDados.ToArray());
        }

        /// <summary>
        /// Takes entry iIndice of each of the six current-output arrays, then appends
        /// IDesvioResistencia.
        /// </summary>
        int[] Calibracao(int iIndice)
        {
            return new[] { cModulo.ISaidaCorrente00mA, cModulo.ISaidaCorrente01mA, cModulo.ISaidaCorrente04mA, cModulo.ISaidaCorrente05mA,
                cModulo.ISaidaCorrente10mA, cModulo.ISaidaCorrente20mA }.Select(a => a[iIndice]).Concat(new[] { cModulo.IDesvioResistencia }).ToArray();
        }

        [Test]
        public void VerificaPacote_Comando102_CalibracaoDosTipos100_110E120()
        {
            // For type 100 the 31 pairs split into five per output: 00mA gets 300 to 304, 01mA
            // gets 305 to 309, and so on. Pair 31 (330) is the resistance deviation, and the two
            // extra bytes become the calibration current and voltage.
            Assert.AreEqual(1, Verifica(Resposta102(100, 31, true, 2)));
            Assert.AreEqual(new object[] { 123456, d13_12_26, "1.2" }, new object[] { cModulo.INumeroSerie, cModulo.DFabricacao, cModulo.SVersao });
            CollectionAssert.AreEqual(new[] { 300, 305, 310, 315, 320, 325, 330 }, Calibracao(0));
            CollectionAssert.AreEqual(new[] { 304, 309, 314, 319, 324, 329, 330 }, Calibracao(4));
            Assert.AreEqual(new[] { 7, 8 }, new[] { cModulo.ICorrenteCalibracao, cModulo.ITensaoCalibracao });

            //Tipo 110: o byte de índice maior é o alto
            cModulo = new ClassModulo();
            // Type 110 reads seven low-first pairs, one per output plus the deviation.
            Assert.AreEqual(1, Verifica(Resposta102(110, 7, false, 0)));
            CollectionAssert.AreEqual(new[] { 300, 301, 302, 303, 304, 305, 306 }, Calibracao(0));

            cModulo = new ClassModulo();
            Assert.AreEqual(1, Verifica(Resposta102(120, 7, true, 2)));
            CollectionAssert.AreEqual(new[] { 300, 301, 302, 303, 304, 305, 306 }, Calibracao(0));
            Assert.AreEqual(new[] { 7, 8 }, new[] { cModulo.ICorrenteCalibracao, cModulo.ITensaoCalibracao });
        }

        // Comando 104: tipo, firmware 2.1 e as tags com as larguras dadas; a tag k tem os bytes k+1, 0x10, 0x20, 0x30
        void ConfereTags(int iTipo, params int[] iLarguras)
        {
            var lDados = new List<int> { iTipo, 2, 1 };
            for (int k = 0; k < iLarguras.Length; k++)
            {
                lDados.Add(k + 1);
                for (int b = 1; b < iLarguras[k]; b++) lDados.Add(0x10 * b);
            }
            Assert.AreEqual(1, Verifica(Apoio.Quadro(104, lDados.ToArray())));
            Assert.AreEqual("2.1", cModulo.SVersao);
            for (int k = 0; k < iLarguras.Length; k++)
            {
                long lEsperado = k + 1;
                for (int b = 1; b < iLarguras[k]; b++) lEsperado += (long)(0x10 * b) << (8 * b);
                Assert.AreEqual(Convert.ToString(lEsperado, 2).PadLeft(8 * iLarguras[k], '0'), cModulo.SBufferIn[k]);
            }
        }

        [Test]
        public void VerificaPacote_Comando104_TagsDosTipos51_100E120()
        {
            // Type 51 reads six 2-byte tags and type 120 reads fifteen. Type 100 reads one 2-byte
            // tag, three 4-byte tags and thirteen 2-byte tags, filling entries 0 to 16 and leaving
            // entry 17 null.
            ConfereTags(51, Enumerable.Repeat(2, 6).ToArray());
            ConfereTags(120, Enumerable.Repeat(2, 15).ToArray());
            ConfereTags(100, new[] { 2, 4, 4, 4 }.Concat(Enumerable.Repeat(2, 13)).ToArray());
            //O tipo 100 limpa as tags de antes
            Assert.IsNull(cModulo.SBufferIn[17]);
        }

        [Test]
        public void ExtracaoDosDados_VE_ParesDoByteBaixoAoAlto()
        {
            // Data starts after the three header bytes and pairs are read low first: 0x34,0x12
            // gives 4660 and 1,0 gives 1.
            CollectionAssert.AreEqual(new[] { "4660", "1" }, cModule2.ExtracaoDosDados_VE(Apoio.Quadro(1, 0x34, 0x12, 1, 0)));
        }

        [Test]
        public void ExtracaoDosDados_VariosEquipamentos_ExtracaoDeNLinhas_DeUmAQuatroBytes()
        {
            // With a width of 3, the groups 34 12 00, 00 FF FF, FF FF 01 and 00 00 00 give 4660,
            // 16776960, 131071 and 0. With a width of 4, FF FF FF FF gives -1. A width of 5 gives
            // no values.
            byte[] buffer = Apoio.Quadro(1, 0x34, 0x12, 0, 0, 0xFF, 0xFF, 0xFF, 0xFF, 1, 0, 0, 0);
            string[][] sEsperados = {
                new[] { "52", "18", "0", "0", "255", "255", "255", "255", "1", "0", "0", "0" },
                new[] { "4660", "0", "65535", "65535", "1", "0" },
                new[] { "4660", "16776960", "131071", "0" },
                new[] { "4660", "-1", "1" },
                new string[0] };
            for (int iLinhas = 1; iLinhas <= 5; iLinhas++)
                CollectionAssert.AreEqual(sEsperados[iLinhas - 1], cModule2.ExtracaoDosDados_VariosEquipamentos_ExtracaoDeNLinhas(buffer, iLinhas));
        }

        [Test]
        public void ExtracaoDosDados_Direto_JuntaOsBytesDoAltoAoBaixo()
        {
            // Arguments run from high byte to low byte, and an empty one counts as 0 while others
            // are set. For example, "1","0","0","0" gives 1<<24 = 16777216. When all four are
            // empty the result is -1.
            Assert.AreEqual(7, cModule2.ExtracaoDosDados_Direto("", "", "", "7"));
            Assert.AreEqual(256, cModule2.ExtracaoDosDados_Direto("", "", "1", "0"));
            Assert.AreEqual(513, cModule2.ExtracaoDosDados_Direto("", "", "2", "1"));
            Assert.AreEqual(65538, cModule2.ExtracaoDosDados_Direto("", "1", "0", "2"));
            Assert.AreEqual(16777216, cModule2.ExtracaoDosDados_Direto("1", "0", "0", "0"));
            Assert.AreEqual(-1, cModule2.ExtracaoDosDados_Direto("", "", "", ""));
        }

        [Test]
        public void EnviaCalibracaoGlobalCom_OProtocoloInteiroNosModos0E1()
        {
            // The array already includes the header, CRC and the 128 stop byte, and modes 0 and 1
            // both send it unchanged.
            byte[] bProtocolo = Apoio.Quadro(5, 7);
            int[] iProtocolo = Array.ConvertAll(bProtocolo, b => (int)b);
            for (int iModo = 0; iModo <= 1; iModo++)
            {
                new ClassModule2().EnviaCalibracaoGlobalCom(sp, iModo, iProtocolo);
                CollectionAssert.AreEqual(bProtocolo, Recebido());
            }
        }
    }
}
