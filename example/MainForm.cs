/*
 * Builds a window whose Errors menu throws one UniException for each reset action: abort
 * operation, reinitialise and terminate. A tool bar button stands in for the abort item and
 * carries it in Tag. Bar clicks go to ToolbarOps.ButtonClick, which the tests show clicks that
 * menu item. F1 is routed to the library's help viewer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObdeNo.MxAppToolbox.Example
{
    /// <summary>
    /// Main form: each menu item throws a UniException, one for each reset action; the toolbar
    /// button stands for the first menu item; F1 shows help.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            ToolStripMenuItem errors = new ToolStripMenuItem("&Errors");
            ToolStripItem abortOp = errors.DropDownItems.Add("&Abort operation", null, new EventHandler(this.abortOp_Click));
            errors.DropDownItems.Add("&Reinitialise", null, new EventHandler(this.reinit_Click));
            errors.DropDownItems.Add("&Terminate", null, new EventHandler(this.termApp_Click));
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(errors);

            ToolStripButton button = new ToolStripButton("Abort operation", SystemIcons.Warning.ToBitmap());
            // ToolbarOps reads Tag to click this menu item and, as the tests show, to copy its
            // Enabled state onto the button.
            button.Tag = abortOp;
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(button);
            bar.ItemClicked += new ToolStripItemClickedEventHandler(this.bar_ItemClicked);
            ToolbarOps.SetMenuItemImages(bar);

            this.Controls.Add(bar);
            // Added after the tool bar, the menu strip is docked first and so sits above it.
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
            this.HelpRequested += new HelpEventHandler(this.MainForm_HelpRequested);
            this.Text = "MxAppToolbox Example";
        }

        private void abortOp_Click(object sender, EventArgs e)
        {
            // Formats to "Copy of report.txt cancelled". Nothing here catches it, so it leaves the
            // Click handler.
            throw new UniException("EX001", UniException.Reset.AbortOp, UniException.Category.User, "Copy of {0} cancelled", "report.txt");
        }

        private void reinit_Click(object sender, EventArgs e)
        {
            throw new UniException("EX002", UniException.Reset.Reinit, UniException.Category.Data, "Document {0} is damaged at line {1}", "report.txt", 12);
        }

        private void termApp_Click(object sender, EventArgs e)
        {
            throw new UniException("EX003", UniException.Reset.TermApp, UniException.Category.System, "Out of {0}", "memory");
        }

        private void bar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolbarOps.ButtonClick(e);
        }

        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The tests show ShowHelp starts the viewer on HelpFilePathName + "::/main.htm#" + the
            // AccessibleName of the active control, or of the control under a left click, and
            // marks the event handled.
            DlgUtils.ShowHelp(this, "main.htm", hlpevent);
        }
    }
}
