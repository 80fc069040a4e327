using System;
using System.Windows.Forms;
using System.Collections;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// Dialog helper operations.
    /// </summary>
    public class DlgUtils
    {
        /// <summary>
        /// Returns the index of the last selected item removed, or lastRemovedItem if none was
        /// selected.
        /// </summary>
        public static int RemoveSelectedItemFromListBox(ListBox box, int lastRemovedItem)
        {
            int result = lastRemovedItem;
            // From the end, so removing an item never moves one still to be tested; Mono's ListBox
            // does not shift the selection of the items after a removed one.
            for (int i = box.Items.Count - 1; i >= 0; i--)
            {
                if (box.GetSelected(i))
                {
                    box.Items.RemoveAt(i);
                    result = i;
                }
            }
            return result;
        }

        public static Control[] GetAllControls(Form dlg)
        {
            ArrayList list = new ArrayList();
            RecurseControls(list, dlg.Controls);
            // Parents come before their children, so the last match in ShowHelp below is the
            // innermost control.
            return list.ToArray(typeof(Control)) as Control[];
        }

        private static void RecurseControls(ArrayList list, Control.ControlCollection controls)
        {
            foreach(Control c in controls)
            {
                list.Add(c);
                if (c.Controls != null && c.Controls.Count > 0)
                {       
                    RecurseControls(list, c.Controls);
                }
            }
        }

        public static void ShowHelp(Form form, string HelpTopic, HelpEventArgs e)
        {
            Control target = form.ActiveControl;
            Control helpParent = form;
            if (Control.MouseButtons == MouseButtons.Left)
            {
                foreach(Control c in GetAllControls(form))
                {
                    if (c.Parent.RectangleToScreen(c.Bounds).Contains(e.MousePos))
                    {
                        target = c;
                    }
                }
            }
            if (target != null)
            {
                if (target.AccessibleName != null && target.AccessibleName.Length > 0)
                {
                    // Topic becomes "topic#AccessibleName", so the control's accessible name picks
                    // the anchor in the help file.
                    HelpTopic = HelpTopic + "#" + target.AccessibleName;
                }
                helpParent = target.Parent;
            }
            if (Program.Instance.HelpFilePathName != null && Program.Instance.HelpFilePathName.Length > 0)
            {
                Help.ShowHelp(helpParent, Program.Instance.HelpFilePathName, HelpTopic);
            }
            // Marked handled even when no help file is set, so F1 never falls through to the
            // default behaviour.
            e.Handled = true;
        }
    }
}
