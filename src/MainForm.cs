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
        internal ListBox ignore_list = new ListBox();
        internal TextBox tag_box = new TextBox();
        private FlowLayoutPanel bar = new FlowLayoutPanel();
        private FolderBrowserDialog folder_dialog = new FolderBrowserDialog();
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
            ignore_list.Dock = DockStyle.Right;
            ignore_list.Width = 250;
            ignore_list.Items.AddRange(db.getIgnoreDirs().ToArray());
            bar.Dock = DockStyle.Top;
            bar.AutoSize = true;
            tag_box.Width = 150;
            addButton("Open folder...", delegate
            {
                if (folder_dialog.ShowDialog(this) == DialogResult.OK)
                    openFolder(folder_dialog.SelectedPath);
            });
            bar.Controls.Add(tag_box);
            addButton("Add tag", delegate { addTag(tag_box.Text); });
            addButton("Find", delegate { find(tag_box.Text); });
            addButton("Ignore folder...", delegate
            {
                if (folder_dialog.ShowDialog(this) == DialogResult.OK)
                    ignoreFolder(folder_dialog.SelectedPath, MessageBox.Show(this, "Ignore its subfolders too?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes);
            });
            addButton("Unignore", delegate { unignore(); });
            Controls.Add(file_list);
            Controls.Add(ignore_list);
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

        internal void openFolder(string dir)
        {
            file_list.Items.Clear();
            addFiles(dir);
        }

        /// <summary>
        /// Adds the files below the folder, but those of ignored folders
        /// </summary>
        private void addFiles(string dir)
        {
            IgnoreDirsElement ignore = ignored(dir);
            if (ignore != null && ignore.subdirs)
                return;
            if (ignore == null)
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

        internal void find(string tag)
        {
            file_list.Items.Clear();
            foreach (FileRecord r in db.getFilesByTag(tag))
                file_list.Items.Add(new FileListElement(db, r.full_filename));
        }

        private IgnoreDirsElement ignored(string dir)
        {
            foreach (IgnoreDirsElement el in ignore_list.Items)
                if (el.Equals(dir))
                    return el;
            return null;
        }

        /// <summary>
        /// Adds the folder to the ignored ones, unless it is there already
        /// </summary>
        internal void ignoreFolder(string dir, bool subdirs)
        {
            if (ignored(dir) == null)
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
