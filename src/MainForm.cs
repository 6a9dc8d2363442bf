using System;
using System.IO;
using System.Windows.Forms;

namespace TagIt
{
    /// <summary>
    /// The main window: the command bar with the tag box, and the File pane
    /// </summary>
    internal class MainForm : Form
    {
        internal ListView file_list = new ListView();
        internal TextBox tag_box = new TextBox();
        private FlowLayoutPanel bar = new FlowLayoutPanel();
        private DbEngine db;

        internal MainForm(DbEngine db)
        {
            this.db = db;
            Text = GlobalConfig.product_name + " " + GlobalConfig.product_version;
            Size = new System.Drawing.Size(800, 500);
            file_list.View = View.Details;
            file_list.ShowItemToolTips = true;
            file_list.Dock = DockStyle.Fill;
            file_list.Columns.Add("File", 450);
            file_list.Columns.Add("Tags", 200);
            bar.Dock = DockStyle.Top;
            bar.AutoSize = true;
            tag_box.Width = 150;
            addButton("Open folder...", delegate
            {
                string dir = askFolder();
                if (dir != null)
                    openFolder(dir);
            });
            bar.Controls.Add(tag_box);
            addButton("Add tag", delegate { addTag(tag_box.Text); });
            addButton("Find", delegate { find(tag_box.Text); });
            Controls.Add(file_list);
            Controls.Add(bar);
        }

        private void addButton(string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.AutoSize = true;
            b.Click += click;
            bar.Controls.Add(b);
        }

        /// <summary>
        /// Asks for a folder; null when cancelled
        /// </summary>
        private string askFolder()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            return dlg.ShowDialog(this) == DialogResult.OK ? dlg.SelectedPath : null;
        }

        /// <summary>
        /// Lists every file of the folder and of its subfolders
        /// </summary>
        internal void openFolder(string dir)
        {
            file_list.Items.Clear();
            addFiles(dir);
        }

        private void addFiles(string dir)
        {
            foreach (string f in Directory.GetFiles(dir))
                file_list.Items.Add(new FileListElement(db, f));
            foreach (string d in Directory.GetDirectories(dir))
                addFiles(d);
        }

        /// <summary>
        /// Tags each selected file that does not carry the tag yet
        /// </summary>
        internal void addTag(string tag)
        {
            if (tag.Length == 0)
                return;
            foreach (FileListElement el in file_list.SelectedItems)
            {
                if (el.id < 0 || !db.getFileTagsById(el.id, false).Contains(tag))
                    el.addTagToFile(tag);
                el.rereadTags();
            }
        }

        /// <summary>
        /// Lists the files that carry the tag
        /// </summary>
        internal void find(string tag)
        {
            file_list.Items.Clear();
            foreach (FileRecord r in db.getFilesByTag(tag))
                file_list.Items.Add(new FileListElement(db, r.full_filename));
        }
    }
}
