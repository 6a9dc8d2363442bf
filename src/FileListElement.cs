using System;

namespace TagIt
{
    /// <summary>
    /// Implement an element of the File pane (File Listing)        
    /// </summary>
    class FileListElement : System.Windows.Forms.ListViewItem
    {
        /// <summary>
        /// Full filename - unique identifier 
        /// </summary>
        public string filename;
        public string tags;
        public int id;
        private DbEngine db;

        /// <summary>
        /// A negative id from getFileId means the file has no database row yet; addTagToFile and
        /// rereadTags both branch on it.
        /// </summary>
        internal FileListElement(DbEngine db, string filename)
        {
            this.db = db;
            this.id = db.getFileId(filename);
            
            rereadTags();

            if (filename.Length < 55)
                this.Text = filename;
            else
            {
                // Keeps the last 55 characters, so the shown text is at most 58 long; the full
                // path stays in the tooltip.
                this.Text = "..." + filename.Substring(filename.Length - 55);
            }
            this.ToolTipText = filename;
            this.filename = filename;
        }
        /// <summary>
        /// Check equality of unique filenames
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            FileListElement el = o as FileListElement;
            return el.filename.Equals(this.filename);
        }

        public override int GetHashCode()
        {
            return this.filename.GetHashCode();
        }

        /// <summary>
        /// Adds a tag (which is not already tagged) to this file
        /// </summary>
        /// <param name="tag">The tag to add</param>
        internal void addTagToFile(string tag)
        {
            if (id < 0)
                id = db.tagFile(filename, tag);
            else
                db.tagFileById(id, tag);
        }
        /// <summary>
        /// Reloads the tags from the Database for this item
        /// </summary>
        internal void rereadTags()
        {
            if (id < 0)
            {
                // Subitem 1 is the tags column; an untracked file still gets an empty one and tags
                // stays unset.
                if (SubItems.Count < 2)
                    SubItems.Add("");
            }
            else
            {
                string got = "";
                foreach (string s in db.getFileTagsById(id, true))
                    got = got + s + " ";
                // Builds space-separated tags; no tags gives an empty string.
                got = got.TrimEnd();

                this.tags = got;

                if (this.SubItems.Count < 2)
                    this.SubItems.Add(got);
                else
                    this.SubItems[1].Text = got;
            }
        }
    }
}
