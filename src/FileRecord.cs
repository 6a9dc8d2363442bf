/*
 * Holds one file row's fields and makes a record's identity depend on the lowercase filename
 * alone, so equality, hashing and both operators agree and records can serve as dictionary or set
 * keys.
 */
namespace TagIt
{
    /// <summary>
    /// Implements one record from the database 
    /// </summary>
    internal struct FileRecord : System.IEquatable<FileRecord>
    {
        internal int id;
        internal string full_filename;
        internal string lc_filename;
        internal string filename;
        internal long file_mtime;
        internal long file_size;

        internal FileRecord(int id, string full_filename, string lc_filename, string filename, long file_mtime, long file_size)
        {
            this.id = id;
            this.full_filename = full_filename;
            this.lc_filename = lc_filename;
            this.filename = filename;
            this.file_mtime = file_mtime;
            this.file_size = file_size;
        }

        public override bool Equals(object obj)
        {
            return (obj is FileRecord) ? Equals((FileRecord)obj) : false;
        }
        /// <summary>
        /// Id, full name, time and size are ignored, so two records with different ids but the same
        /// lc_filename compare equal.
        /// </summary>
        public bool Equals(FileRecord other)
        {
            return (lc_filename == other.lc_filename);
        }
        public override int GetHashCode()
        {
            // lc_filename must be non-null before hashing; a default-constructed record has it
            // null.
            return lc_filename.GetHashCode();
        }
        public static bool operator ==(FileRecord lhs, FileRecord rhs)
        {
            return lhs.Equals(rhs);
        }
        public static bool operator !=(FileRecord lhs, FileRecord rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
