/*
 * These tests cover ClassLanguages and the localized boxes of ErrorShow, using FormTeste with
 * Portuguese and English resources. Each test starts in pt-BR through TestesEmPortugues, which
 * restores both thread cultures afterward.
 */
using System.Globalization;
using System.Threading;
using NUnit.Framework;

namespace dorreZa.Tests
{
    [TestFixture]
    public class TestesIdioma : TestesEmPortugues
    {
        static string[] Textos(FormTeste f)
        {
            return new[] { f.Text, f.labelTopo.Text, f.labelPainel.Text, f.arquivoMenuItem.Text, f.sairMenuItem.Text, f.salvarButton.Text, f.idiomaLabel.Text };
        }

        /// <summary>
        /// AjustaCultura switches both cultures but applies resources only to the form and its
        /// direct controls, so the label inside the panel keeps "-".
        /// </summary>
        [Test]
        public void AjustaCultura_MudaAsDuasCulturasOTituloEOsControlesDeCima()
        {
            FormTeste f = new FormTeste();
            ClassLanguages.AjustaCultura(f, "en-US");

            Assert.AreEqual("en-US", Thread.CurrentThread.CurrentCulture.Name);
            Assert.AreEqual("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            //Só o nível de cima: o rótulo dentro do painel fica como estava
            CollectionAssert.AreEqual(new[] { "Form", "Top", "-" }, new[] { f.Text, f.labelTopo.Text, f.labelPainel.Text });
        }

        /// <summary>
        /// ChangeCulture changes only the UI culture, leaving formatting in pt-BR. It reaches
        /// nested controls, menu drop-downs and toolstrip items, and switching back to pt-BR
        /// restores the Portuguese texts. An unknown culture name throws CultureNotFoundException.
        /// </summary>
        [Test]
        public void ChangeCulture_AplicaAArvoreOsMenusEOsBotoesSoNaCulturaDaInterface()
        {
            FormTeste f = new FormTeste();

            ClassLanguages.ChangeCulture(f, "en-US");
            Assert.AreEqual("pt-BR", Thread.CurrentThread.CurrentCulture.Name);
            Assert.AreEqual("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            CollectionAssert.AreEqual(new[] { "Form", "Top", "Panel", "File", "Exit", "Save", "Language" }, Textos(f));

            ClassLanguages.ChangeCulture(f, "pt-BR");
            CollectionAssert.AreEqual(new[] { "Formulário", "Topo", "Painel", "Arquivo", "Sair", "Salvar", "Idioma" }, Textos(f));

            Assert.Throws<CultureNotFoundException>(() => ClassLanguages.ChangeCulture(f, "xx-nada"));
        }

        /// <summary>
        /// The message comes from the resources of the current UI culture. An unknown key returns
        /// null.
        /// </summary>
        [Test]
        public void RetornaMensagem_NaCulturaDaInterface()
        {
            string[] sCulturas = { "pt-BR", "en-US", "es-ES" };
            string[] sEsperadas = { "Atenção", "Attention", "Atención" };
            for (int i = 0; i < sCulturas.Length; i++)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(sCulturas[i]);
                Assert.AreEqual(sEsperadas[i], ClassLanguages.RetornaMensagem("Atencao"));
            }
            Assert.IsNull(ClassLanguages.RetornaMensagem("NaoExiste"));
        }

        /// <summary>
        /// Codes 1 and 2 show the text with three leading spaces, a localized title and the Warning
        /// alert type. Code 3 opens no box, so FechaCaixa returns null.
        /// </summary>
        [Test]
        public void ErrorShow_MostraAMensagemEOTituloNoIdioma()
        {
            ClassModule2 cModule2 = new ClassModule2();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            string[] sCaixa = Apoio.FechaCaixa(() => cModule2.ErrorShow(1));
            CollectionAssert.AreEqual(new[] { "Attention", "   The difference between the values cannot exceed 50 positions!", "Warning" }, sCaixa);

            Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
            sCaixa = Apoio.FechaCaixa(() => cModule2.ErrorShow(2));
            CollectionAssert.AreEqual(new[] { "Atención", "   ¡El valor inicial es mayor que el valor final!", "Warning" }, sCaixa);

            Assert.IsNull(Apoio.FechaCaixa(() => cModule2.ErrorShow(3)));
        }
    }
}
