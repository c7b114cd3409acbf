using System.Text;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace dorreZa
{
    /// <summary>
    /// Switches the interface language by setting the thread cultures and reapplying each form's
    /// resx resources.
    /// </summary>
    public class ClassLanguages
    {
        //MUDA A CULTURA DO THREAD
        private static void AlteraThreadIdioma(string culture)
        {
            // Both cultures change. CurrentCulture drives number and date parsing, such as
            // double.Parse elsewhere, and CurrentUICulture picks the resource set. Only the
            // calling thread changes.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture, true);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture, true);
        }//AlteraThreadIdioma

        //MUDA A CULTURA
		private static void AlteraCultura(Form frm, ComponentResourceManager resx)
		{
			// Muda a cultura pelos formularios
            frm.Text = resx.GetObject("$this.Text", Thread.CurrentThread.CurrentCulture).ToString();
            // Only top-level controls are covered, so controls nested in panels or group boxes
            // keep their old text.
            foreach (Control cCtrl in frm.Controls)
                resx.ApplyResources(cCtrl, cCtrl.Name, Thread.CurrentThread.CurrentCulture);
		}//fim do método AlteraCultura

        //MUDA A CULTURA PELO MODULO
        public static void AjustaCultura(Form frm, string culture)
        {           
            AlteraThreadIdioma(culture);
            ComponentResourceManager resx = new ComponentResourceManager(frm.GetType());
            AlteraCultura(frm, resx);
        }//AjustaCultura

        //RETORNA A MENSAGEM NA CULTURA SELECIONADA
        public static string RetornaMensagem(string NomeMensagem)
        {
            ResourceManager Res = new ResourceManager(typeof(Mensagens));            
            // GetString falls back through parent cultures and returns null when no set has the
            // key.
            return Res.GetString(NomeMensagem, Thread.CurrentThread.CurrentUICulture);
        }//RetornaMensagem

        //MUDA TODA A CULTURA DOS FORMS
        public static void ChangeCulture(Form frm, string cultureCode)
        {
            // Only the UI culture changes here, so number and date formatting keep the previous
            // CurrentCulture. An unknown code throws CultureNotFoundException.
            CultureInfo ci = CultureInfo.GetCultureInfo(cultureCode);
            Thread.CurrentThread.CurrentUICulture = ci;
            
            ComponentResourceManager res = new ComponentResourceManager(frm.GetType());
            ApplyResourceToControl(res, frm, ci);
            // This runs after the controls, so the form's own "$this" entries are applied last.
            res.ApplyResources(frm, "$this", ci);
        }//ChangeCulture

        /// <summary>
        /// Walks the control tree depth first. Menu and tool strip items are not in Controls and
        /// need their own pass. The exact type tests skip classes derived from MenuStrip or
        /// ToolStrip.
        /// </summary>
        private static void ApplyResourceToControl(ComponentResourceManager res, Control control, CultureInfo lang)
        {
            //Identificando e aplicando para os menus das telas
            if (control.GetType() == typeof(MenuStrip))
            {
                MenuStrip menu = (MenuStrip)control;
                ApplyResourceToToolStripItemCollection(menu.Items, res, lang);
            }

            //Identificando e aplicando para as tollbar da tela principal
            if (control.GetType() == typeof(ToolStrip))
            {
                ToolStrip tool = (ToolStrip)control;
                ApplyResourceToToolStripButtonItemCollection(tool.Items, res, lang);
            }

            //Aplica para os controls da tela
            foreach (Control ctrl in control.Controls)
            {
                ApplyResourceToControl(res, ctrl, lang);
                res.ApplyResources(ctrl, ctrl.Name, lang);
            }

            //Aplica para todas as telas
            res.ApplyResources(control, control.Name, lang);
        }//ApplyResourceToControl

        /// <summary>
        /// Recurses into each menu item's drop-down items and skips separators. Resource keys are
        /// item names.
        /// </summary>
        private static void ApplyResourceToToolStripItemCollection(ToolStripItemCollection col, ComponentResourceManager res, CultureInfo lang)
        {
            for (int i = 0; i < col.Count; i++)
            {
                //Pula o separator
                if (col[i].GetType() == typeof(ToolStripSeparator))
                    continue;

                //Procura os ToolStripMenuItem
                ToolStripItem toolStripItem = col[i];

                if (toolStripItem.GetType() == typeof(ToolStripMenuItem))
                {
                    ToolStripMenuItem menuItem = (ToolStripMenuItem)toolStripItem;
                    ApplyResourceToToolStripItemCollection(menuItem.DropDownItems, res, lang);
                }

                res.ApplyResources(toolStripItem, toolStripItem.Name, lang);
            }
        }//ApplyResourceToToolStripItemCollection

        /// <summary>
        /// Tool strip items are applied flat, with no drop-down recursion.
        /// </summary>
        private static void ApplyResourceToToolStripButtonItemCollection(ToolStripItemCollection col, ComponentResourceManager res, CultureInfo lang)
        {
            for (int i = 0; i < col.Count; i++)
            {
                //Pula o separator
                if (col[i].GetType() == typeof(ToolStripSeparator))
                    continue;

                //Procura os itens da barra (botões, rótulos, caixas)
                ToolStripItem toolStripItem = col[i];

                res.ApplyResources(toolStripItem, toolStripItem.Name, lang);
            }
        }//ApplyResourceToToolStripButtonItemCollection
    }//fim da classe
}//fim do namespace
