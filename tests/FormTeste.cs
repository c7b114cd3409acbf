/*
 * A form whose controls sit at several levels lets the language tests see which levels each
 * culture method reaches: top-level labels, a label inside a panel, a menu with a drop-down child,
 * and toolstrip items. Every text starts as "-", so any control a resource reaches shows its new
 * text.
 */
using System.Windows.Forms;

namespace dorreZa.Tests
{
    // Um formulário como os do programa chamador, com FormTeste.resx (português) e FormTeste.en.resx
    public class FormTeste : Form
    {
        /// <summary>
        /// Names are set explicitly because the form's resources are looked up by control name.
        /// </summary>
        public Label labelTopo = new Label { Name = "labelTopo", Text = "-" };
        public Panel panel1 = new Panel { Name = "panel1" };
        public Label labelPainel = new Label { Name = "labelPainel", Text = "-" };
        public MenuStrip menuStrip1 = new MenuStrip { Name = "menuStrip1" };
        public ToolStripMenuItem arquivoMenuItem = new ToolStripMenuItem { Name = "arquivoMenuItem", Text = "-" };
        public ToolStripMenuItem sairMenuItem = new ToolStripMenuItem { Name = "sairMenuItem", Text = "-" };
        public ToolStripComboBox idiomaComboBox = new ToolStripComboBox { Name = "idiomaComboBox" };
        public ToolStrip toolStrip1 = new ToolStrip { Name = "toolStrip1" };
        public ToolStripButton salvarButton = new ToolStripButton { Name = "salvarButton", Text = "-" };
        public ToolStripLabel idiomaLabel = new ToolStripLabel { Name = "idiomaLabel", Text = "-" };

        public FormTeste()
        {
            Name = "FormTeste";
            panel1.Controls.Add(labelPainel);
            arquivoMenuItem.DropDownItems.Add(sairMenuItem);
            menuStrip1.Items.AddRange(new ToolStripItem[] { idiomaComboBox, arquivoMenuItem });
            toolStrip1.Items.AddRange(new ToolStripItem[] { idiomaLabel, salvarButton });
            Controls.AddRange(new Control[] { labelTopo, panel1, menuStrip1, toolStrip1 });
        }
    }
}
