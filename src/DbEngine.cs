using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace TagIt
{
    /// <summary>
    /// The database of tagged files (SQLite)
    /// </summary>
    internal class DbEngine
    {
        private SqliteConnection conn;

        internal DbEngine(string db_file)
        {
            conn = new SqliteConnection("Data Source=" + db_file);
            conn.Open();
            query("CREATE TABLE IF NOT EXISTS files (id INTEGER PRIMARY KEY, full_filename TEXT, lc_filename TEXT UNIQUE, filename TEXT, file_mtime INTEGER, file_size INTEGER);"
                + "CREATE TABLE IF NOT EXISTS tags (file_id INTEGER, tag TEXT)").Close();
        }

        /// <summary>
        /// Runs the SQL with the values as its parameters @p0, @p1...
        /// </summary>
        private SqliteDataReader query(string sql, params object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// The first value that the SQL gives, or -1
        /// </summary>
        private int scalar(string sql, params object[] values)
        {
            SqliteDataReader r = query(sql, values);
            int ret = r.Read() ? r.GetInt32(0) : -1;
            r.Close();
            return ret;
        }

        internal int getFileId(string filename)
        {
            return scalar("SELECT id FROM files WHERE lc_filename = @p0", filename.ToLower());
        }

        internal int tagFile(string filename, string tag)
        {
            FileInfo fi = new FileInfo(filename);
            int id = scalar("INSERT INTO files (full_filename, lc_filename, filename, file_mtime, file_size) VALUES (@p0, @p1, @p2, @p3, @p4); SELECT last_insert_rowid()",
                filename, filename.ToLower(), fi.Name, fi.LastWriteTime.Ticks, fi.Length);
            tagFileById(id, tag);
            return id;
        }

        internal void tagFileById(int id, string tag)
        {
            query("INSERT INTO tags (file_id, tag) VALUES (@p0, @p1)", id, tag).Close();
        }

        internal List<string> getFileTagsById(int id, bool sorted)
        {
            List<string> ret = new List<string>();
            SqliteDataReader r = query("SELECT tag FROM tags WHERE file_id = @p0" + (sorted ? " ORDER BY tag" : ""), id);
            while (r.Read())
                ret.Add(r.GetString(0));
            r.Close();
            return ret;
        }

        internal List<FileRecord> getFilesByTag(string tag)
        {
            List<FileRecord> ret = new List<FileRecord>();
            SqliteDataReader r = query("SELECT * FROM files WHERE id IN (SELECT file_id FROM tags WHERE tag = @p0)", tag);
            while (r.Read())
                ret.Add(new FileRecord(r.GetInt32(0), r.GetString(1), r.GetString(2), r.GetString(3), r.GetInt64(4), r.GetInt64(5)));
            r.Close();
            return ret;
        }
    }
}
