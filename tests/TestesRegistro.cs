/*
 * Exercises ClassModulo's registry helpers against the current user's hive, under the key named in
 * sChave. Each test runs between Guarda and Restaura. Guarda snapshots every value already under
 * that key and deletes the key, so each test starts without it. Restaura deletes whatever the test
 * left and writes the snapshot back. The tests expect existRegistry to create or complete
 * defaults, saveRegistry and readRegistry to act only once the key exists and only on known names,
 * and saveRegistryFilesView to write only where the Explorer key exists.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using NUnit.Framework;

namespace dorreZa.Tests
{
    [TestFixture]
    public class TestesRegistro
    {
        const string sChave = @"SOFTWARE\ELECTRON";
        const string sExplorer = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced";
        /// <summary>
        /// The existRegistry tests read these names in this order and compare the results position
        /// by position, so reordering the names means reordering both expected arrays.
        /// </summary>
        static readonly string[] sNomes = { "Path", "SerialNumber", "DriveSDCard", "NewRecords_LT", "NewRecords_LE",
            "MakeEEPROM", "TechnicPassword", "LanguageNumber", "TemperatureScale", "SettingsTools" };
        ClassModulo cModulo;
        /// <summary>
        /// Stays null when the key was absent before the test, which tells Restaura to leave it
        /// deleted rather than recreate an empty key.
        /// </summary>
        Dictionary<string, object> dGuardados;

        // Guarda as configurações que já houver e devolve-as no fim
        [SetUp]
        public void Guarda()
        {
            cModulo = new ClassModulo();
            dGuardados = null;
            using (RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sChave))
                if (oReg != null) dGuardados = oReg.GetValueNames().ToDictionary(n => n, n => oReg.GetValue(n));
            // Passing false stops DeleteSubKeyTree from throwing when the key does not exist.
            Registry.CurrentUser.DeleteSubKeyTree(sChave, false);
        }

        [TearDown]
        public void Restaura()
        {
            Registry.CurrentUser.DeleteSubKeyTree(sChave, false);
            if (dGuardados != null)
                using (RegistryKey oReg = Registry.CurrentUser.CreateSubKey(sChave))
                    foreach (var kv in dGuardados) oReg.SetValue(kv.Key, kv.Value);
        }

        [Test]
        public void existRegistry_CriaAChaveComOsPadroes()
        {
            cModulo.existRegistry();
            // With no key at all, Path is expected to default to the MasterTempFull subfolder. The
            // next test expects plain C:\Fornecedor when the key exists but lacks Path.
            CollectionAssert.AreEqual(new[] { @"C:\Fornecedor\MasterTempFull", "0", "", "1", "1", "0", "000000", "1", "0", "0" },
                sNomes.Select(cModulo.readRegistry));
        }

        [Test]
        public void existRegistry_CompletaSoOsValoresQueFaltam()
        {
            using (RegistryKey oReg = Registry.CurrentUser.CreateSubKey(sChave))
            {
                // Written as an integer and expected back as "2", so readRegistry must return the
                // text form of a numeric value.
                oReg.SetValue("LanguageNumber", 2);
                oReg.SetValue("TechnicPassword", "1234");
            }
            cModulo.existRegistry();
            CollectionAssert.AreEqual(new[] { @"C:\Fornecedor", "0", "", "1", "1", "0", "1234", "2", "0", "0" },
                sNomes.Select(cModulo.readRegistry));
        }

        [Test]
        public void saveRegistry_readRegistry_addRegistry()
        {
            //Sem a chave: nada é lido nem gravado
            cModulo.saveRegistry("LanguageNumber", "3");
            // saveRegistry must not create the key as a side effect.
            Assert.IsNull(Registry.CurrentUser.OpenSubKey(sChave));
            Assert.AreEqual("", cModulo.readRegistry("Path"));

            cModulo.addRegistry();
            Assert.AreEqual(@"C:\Fornecedor", cModulo.readRegistry("Path"));
            cModulo.saveRegistry("Path", @"D:\Dados");
            cModulo.saveRegistry("LanguageNumber", "3");
            cModulo.saveRegistry("TemperatureScale", "2");
            cModulo.saveRegistry("Outro", "1");
            // A second addRegistry must keep the values saved above instead of resetting them to
            // defaults.
            cModulo.addRegistry();

            CollectionAssert.AreEqual(new[] { @"D:\Dados", "3", "2", "" },
                new[] { "Path", "LanguageNumber", "TemperatureScale", "Outro" }.Select(cModulo.readRegistry));
            // An unknown name like Outro is expected to be neither written by saveRegistry nor
            // read by readRegistry.
            Assert.IsNull(Registry.CurrentUser.OpenSubKey(sChave).GetValue("Outro"));
        }

        [Test]
        public void saveRegistryFilesView_SoOndeAChaveDoExplorerExiste()
        {
            // Marks the test inconclusive where the Explorer key already exists, because the test
            // must be able to delete everything it creates.
            Assume.That(Registry.CurrentUser.OpenSubKey(sExplorer), Is.Null);
            cModulo.saveRegistryFilesView("Hidden", "2");
            Assert.IsNull(Registry.CurrentUser.OpenSubKey(sExplorer));

            //A primeira parte do caminho que falta é a que o teste cria e remove
            string[] sPartes = sExplorer.Split('\\');
            // Builds the prefixes Software, Software\Microsoft and so on up to the full path, and
            // takes the shortest one that is missing. If ...\CurrentVersion exists, sCriada is
            // ...\Explorer, so the cleanup removes only what CreateSubKey made.
            string sCriada = Enumerable.Range(1, sPartes.Length).Select(i => string.Join("\\", sPartes, 0, i))
                .First(s => Registry.CurrentUser.OpenSubKey(s) == null);
            try
            {
                Registry.CurrentUser.CreateSubKey(sExplorer).Close();
                cModulo.saveRegistryFilesView("Hidden", "2");
                cModulo.saveRegistryFilesView("Outro", "1");
                using (RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sExplorer))
                {
                    // The string "2" is expected to be stored as an integer, because a stored
                    // string would not equal 2 here.
                    Assert.AreEqual(2, oReg.GetValue("Hidden"));
                    Assert.IsNull(oReg.GetValue("Outro"));
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(sCriada, false);
            }
        }
    }
}
