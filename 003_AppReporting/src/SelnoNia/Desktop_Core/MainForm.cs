using System;
using System.Windows.Forms;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The main window: a menu bar with one item per job.
    /// </summary>
    public class MainForm : Form
    {
        private readonly MenuStrip menu = new MenuStrip();

        public MainForm()
        {
            Text = "Live Polling";
            Width = 800;
            Height = 600;
            MainMenuStrip = menu;
            Controls.Add(menu);
            AddMenuItem("File", "Exit", delegate { Close(); });
        }

        /// <summary>
        /// Adds an item to the named top-level menu, creating that menu on first use.
        /// </summary>
        public ToolStripMenuItem AddMenuItem(string menuName, string text, EventHandler onClick)
        {
            ToolStripMenuItem top = null;
            foreach (ToolStripMenuItem item in menu.Items)
            {
                if (item.Text == menuName)
                {
                    top = item;
                }
            }
            if (top == null)
            {
                top = new ToolStripMenuItem(menuName);
                menu.Items.Add(top);
            }
            ToolStripMenuItem added = new ToolStripMenuItem(text, null, onClick);
            // Items come before Exit, so Exit stays the last item of its menu.
            int position = top.DropDownItems.Count;
            if (position > 0 && top.DropDownItems[position - 1].Text == "Exit")
                position--;
            top.DropDownItems.Insert(position, added);
            return added;
        }
    }
}
