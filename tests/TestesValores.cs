/*
 * Checks ClassModulo's and ClassModule2's numeric conversion helpers against fixed inputs and
 * expected outputs, covering table rows, scaling by decimal places, binary strings, temperature
 * scales, CRC and frame building. Expected decimal text uses a comma separator, so the results
 * depend on the culture the tests run under. cModulo is recreated before every test, while
 * cModule2 is created once with the fixture and shared across its tests.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NUnit.Framework;

namespace dorreZa.Tests
{
    [TestFixture]
    public class TestesValores : TestesEmPortugues
    {
        ClassModulo cModulo;
        ClassModule2 cModule2 = new ClassModule2();

        [SetUp]
        public void Cria()
        {
            cModulo = new ClassModulo();
        }

        [Test]
        public void DoValuesTable_LinhasDe8_16E32BitsEORegistroDeLog()
        {
            DataTable dt = cModule2.DoValuesTable();
            CollectionAssert.AreEqual(new[] { "ID", "ValueShow", "Plus1000", "DecimalPlaces", "TXValue", "BinaryValue" },
                dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

            // 12.5 with one decimal place becomes 125. Adding the 1000 gives TXValue 1125, which
            // is 10001100101 in binary.
            dt.Rows.Add(cModule2.DoValuesRow08(12.5m, 1, 1000, dt));
            dt.Rows.Add(cModule2.DoValuesRow16(-1, 0, 0, dt));
            dt.Rows.Add(cModule2.DoValuesRow32(300, 0, 0, dt));
            dt.Rows.Add(cModule2.makeLogRecordToTX(3, 0, 0, 3, dt));

            // IDs follow insertion order: 1 for the first row added and 4 for the fourth.
            CollectionAssert.AreEqual(new object[] { 1, "12,5", 1000, 1, "1125", "10001100101" }, dt.Rows[0].ItemArray);
            // -1 in a 16-bit row is expected as sixteen ones.
            Assert.AreEqual("1111111111111111", dt.Rows[1][5]);
            Assert.AreEqual("00000000000000000000000100101100", dt.Rows[2][5]);
            CollectionAssert.AreEqual(new object[] { 4, "3", 0, 0, "3", "000000000000000000000011" }, dt.Rows[3].ItemArray);
            // The same log call with 5 instead of 3 as its fourth argument is expected to leave
            // the binary column empty.
            Assert.AreEqual("", cModule2.makeLogRecordToTX(3, 0, 0, 5, dt)[5]);
        }

        [Test]
        public void TheValueWithoutComma_PelasCasasDecimaisNasDuasClasses()
        {
            int[] iCasas = { 0, 1, 2, 3, 9, 5 };
            // Worked cases: 12.3456 times 100 is 1234.56, which rounds to 1235. Nine places
            // behaves like zero, and five places is expected to give 0.
            int[] iEsperados = { 12, 123, 1235, 12346, 12, 0 };
            for (int i = 0; i < iCasas.Length; i++)
            {
                Assert.AreEqual(iEsperados[i], cModulo.TheValueWithoutComma("12,3456", iCasas[i]));
                Assert.AreEqual(iEsperados[i], cModule2.TheValueWithoutComma("12,3456", iCasas[i]));
            }
        }

        [Test]
        public void TheByte_OitoBitsOuDezesseisAcimaDe255()
        {
            // 1.5 at one place is 15, which fits in 8 bits. 30 gives 300, which is above 255 and
            // so needs 16 bits. 0.4 at nine places rounds to 0.
            Assert.AreEqual("00001111", cModulo.TheByte("1,5", 1));
            Assert.AreEqual("0000000100101100", cModulo.TheByte("30", 1));
            Assert.AreEqual("00000000", cModulo.TheByte("0,4", 9));
        }

        [Test]
        public void Reverte_CasasDecimais_DesfazOTheByte()
        {
            Assert.AreEqual(12.34m, cModulo.Reverte_CasasDecimais("1234", 2));
            // As with TheValueWithoutComma, nine places is expected to leave the value unscaled,
            // while four gives 0.
            Assert.AreEqual(1234m, cModulo.Reverte_CasasDecimais("1234", 9));
            Assert.AreEqual(0m, cModulo.Reverte_CasasDecimais("1234", 4));
        }

        [Test]
        public void MakeDataConsistency_IntegerDecimal_TiraOAcrescimoEDesloca()
        {
            // The offset is subtracted first: 2234 - 1000 = 1234, which becomes 123.4. With 3 as
            // the last argument, 257 is expected as 25 and 1257 as 125.
            Assert.AreEqual(123.4m, cModulo.MakeDataConsistency_IntegerDecimal("2234", null, 1000, 4));
            Assert.AreEqual(123.45m, cModulo.MakeDataConsistency_IntegerDecimal("12345", null, 0, 4));
            Assert.AreEqual(25m, cModulo.MakeDataConsistency_IntegerDecimal("257", null, 0, 3));
            Assert.AreEqual(125m, cModulo.MakeDataConsistency_IntegerDecimal("1257", null, 0, 3));
        }

        [Test]
        public void MoreAndLessSignificant_SeparaOsDoisBytes()
        {
            Assert.AreEqual(new KeyValuePair<string, string>("00000001", "00101100"), cModulo.MoreAndLessSignificant("0000000100101100"));
            // Input shorter than 16 characters is expected to produce an all-zero high byte, with
            // the input returned unchanged as the low part.
            Assert.AreEqual(new KeyValuePair<string, string>("00000000", "101"), cModulo.MoreAndLessSignificant("101"));
        }

        [Test]
        public void ConvertToScaleCelsius_FahrenheitKelvinOuNada()
        {
            Assert.AreEqual(20.5m, cModule2.ConvertToScaleCelsius(0, 20.5m));
            Assert.AreEqual(100m, cModule2.ConvertToScaleCelsius(1, 212m));
            Assert.AreEqual(26.85m, cModule2.ConvertToScaleCelsius(2, 300m));
            // Any scale code other than 0, 1 or 2 is expected to return 0.
            Assert.AreEqual(0m, cModule2.ConvertToScaleCelsius(3, 300m));
        }

        [Test]
        public void CalcCRC_EOCRC8DasDuasClasses()
        {
            // Valor de verificação do CRC-8 refletido 0x8C sobre "123456789"
            int[] iDados = { 49, 50, 51, 52, 53, 54, 55, 56, 57, 99 };
            // Only the first nine entries are counted, so the trailing 99 must not change the
            // result.
            Assert.AreEqual(0xA1, cModulo.CalcCRC(iDados, 9));
            Assert.AreEqual(0xA1, cModule2.CalcCRC(iDados, 9));
        }

        [Test]
        public void BinarioToDecimal_MontaOQuadroEmByteTX()
        {
            cModulo.BinarioToDecimal(new List<string> { "00000001", "11111111" }, 7, 1);
            CollectionAssert.AreEqual(Apoio.Quadro(7, 1, 255), cModulo.ByteTX.Take(7).Select(x => (byte)x));

            // The expected bytes show the last argument choosing how the strings are read. With 1,
            // "11111111" gives 255; with 2, "10" and "200" are read as decimals.
            cModulo.BinarioToDecimal(new List<string> { "10", "200" }, 3, 2);
            CollectionAssert.AreEqual(Apoio.Quadro(3, 10, 200), cModulo.ByteTX.Take(7).Select(x => (byte)x));
        }

        [Test]
        public void DoPassword_ConfereOLembrete()
        {
            Assert.IsTrue(cModule2.DoPassword("1", "1806"));
            // A value differing by one is rejected, so the comparison is expected to be exact.
            Assert.IsFalse(cModule2.DoPassword("1", "1807"));
        }
    }
}
