using System;
using System.IO;
using System.Windows.Forms;

namespace TagIt
{
    /// <summary>
    /// The main window: the File pane and its commands
    /// </summary>
    internal class MainForm : Form
    {
        internal ListView file_list = new ListView();
        internal ListBox ignore_list = new ListBox();
        internal TextBox tag_box = new TextBox();
        private FlowLayoutPanel bar = new FlowLayoutPanel();
        private FolderBrowserDialog folder_dialog = new FolderBrowserDialog();
        private DbEngine db;

        internal MainForm(DbEngine db)
        {
            this.db = db;
            Text = GlobalConfig.product_name + " " + GlobalConfig.product_version;
            Size = new System.Drawing.Size(1000, 500);
            file_list.View = View.Details;
            file_list.ShowItemToolTips = true;
            file_list.Dock = DockStyle.Fill;
            file_list.Columns.Add("File", 450);
            file_list.Columns.Add("Tags", 200);
            ignore_list.Dock = DockStyle.Right;
            ignore_list.Width = 250;
            ignore_list.Items.AddRange(db.getIgnoreDirs().ToArray());
            bar.Dock = DockStyle.Top;
            bar.AutoSize = true;
            addButton(bar, "Open folder...", delegate
            {
                if (folder_dialog.ShowDialog(this) == DialogResult.OK)
                    openFolder(folder_dialog.SelectedPath);
            });
            bar.Controls.Add(tag_box);
            addButton(bar, "Add tag", delegate { addTag(tag_box.Text); });
            addButton(bar, "Find", delegate { find(tag_box.Text); });
            addButton(bar, "Ignore folder...", delegate
            {
                if (folder_dialog.ShowDialog(this) == DialogResult.OK)
                    ignoreFolder(folder_dialog.SelectedPath, MessageBox.Show(this, "Ignore its subfolders too?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes);
            });
            addButton(bar, "Unignore", delegate { unignore(); });
            addButton(bar, "About...", delegate { new AboutForm().ShowDialog(this); });
            Controls.Add(file_list);
            Controls.Add(ignore_list);
            Controls.Add(bar);
        }

        internal static void addButton(Control bar, string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.AutoSize = true;
            b.Click += click;
            bar.Controls.Add(b);
        }

        internal void openFolder(string dir)
        {
            file_list.Items.Clear();
            addFiles(dir);
        }

        private void addFiles(string dir)
        {
            int ignored = ignore_list.Items.IndexOf(dir);
            if (ignored >= 0 && ((IgnoreDirsElement)ignore_list.Items[ignored]).subdirs)
                return;
            if (ignored < 0)
                foreach (string f in Directory.GetFiles(dir))
                    file_list.Items.Add(new FileListElement(db, f));
            foreach (string d in Directory.GetDirectories(dir))
                addFiles(d);
        }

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

        internal void find(string tag)
        {
            file_list.Items.Clear();
            foreach (FileRecord r in db.getFilesByTag(tag))
                file_list.Items.Add(new FileListElement(db, r.full_filename));
        }

        internal void ignoreFolder(string dir, bool subdirs)
        {
            if (!ignore_list.Items.Contains(dir))
                ignore_list.Items.Add(new IgnoreDirsElement(dir, subdirs, db.addIgnoreDir(dir, subdirs)));
        }

        internal void unignore()
        {
            IgnoreDirsElement el = ignore_list.SelectedItem as IgnoreDirsElement;
            if (el != null)
            {
                db.removeIgnoreDir(el.id);
                ignore_list.Items.Remove(el);
            }
        }
    }
}
