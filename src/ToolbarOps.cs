using System.Windows.Forms;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// Helpers linking toolbar buttons to menu items.
    /// </summary>
    public class ToolbarOps
    {
        /// <summary>
        /// Update the state of all buttons based on tag menu items.
        /// </summary>
        public static void UpdateButtonState(ToolStrip bar)
        {
            // Links are one-way through Tag: each button's Tag holds the menu item it mirrors.
            foreach (ToolStripItem item in bar.Items)
            {
                ToolStripButton button = item as ToolStripButton;
                if (button != null)
                {
                    ToolStripMenuItem menuItem = button.Tag as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        // Also copies the image, so a button image changed at run time shows on
                        // the menu too.
                        menuItem.Image = button.Image;
                        // The menu item is the source of truth; disable the menu item, then call
                        // this to disable its button.
                        button.Enabled = menuItem.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Set menu item images based on tag buttons.
        /// </summary>
        public static void SetMenuItemImages(ToolStrip bar)
        {
            foreach (ToolStripItem item in bar.Items)
            {
                ToolStripButton button = item as ToolStripButton;
                if (button != null)
                {
                    ToolStripMenuItem menuItem = button.Tag as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        menuItem.Image = button.Image;
                    }
                }
            }
        }

        /// <summary>
        /// Fire off the menu item tag click.
        /// </summary>
        public static void ButtonClick(ToolStripItemClickedEventArgs e)
        {
            // Items without a menu item in Tag are ignored.
            ToolStripMenuItem menuItem = e.ClickedItem.Tag as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.PerformClick();
            }
        }
    }
}
