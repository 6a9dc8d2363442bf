using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace TagIt
{
    /// <summary>
    /// The database of tagged files and ignored folders (SQLite)
    /// </summary>
    internal class DbEngine
    {
        private SqliteConnection conn;

        internal DbEngine(string db_file)
        {
            conn = new SqliteConnection("Data Source=" + db_file);
            conn.Open();
            command("CREATE TABLE IF NOT EXISTS files (id INTEGER PRIMARY KEY, full_filename, lc_filename UNIQUE, filename, file_mtime, file_size);"
                + "CREATE TABLE IF NOT EXISTS tags (file_id, tag);"
                + "CREATE TABLE IF NOT EXISTS ignore_dirs (id INTEGER PRIMARY KEY, dir, subdirs)").ExecuteNonQuery();
        }

        /// <summary>
        /// The SQL with the values as its parameters @p0, @p1...
        /// </summary>
        private SqliteCommand command(string sql, params object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }

        internal int getFileId(string filename)
        {
            return Convert.ToInt32(command("SELECT id FROM files WHERE lc_filename = @p0", filename.ToLower()).ExecuteScalar() ?? -1);
        }

        internal int tagFile(string filename, string tag)
        {
            FileInfo fi = new FileInfo(filename);
            int id = Convert.ToInt32(command("INSERT INTO files VALUES (NULL, @p0, @p1, @p2, @p3, @p4); SELECT last_insert_rowid()",
                filename, filename.ToLower(), fi.Name, fi.LastWriteTime.Ticks, fi.Length).ExecuteScalar());
            tagFileById(id, tag);
            return id;
        }

        internal void tagFileById(int id, string tag)
        {
            command("INSERT INTO tags VALUES (@p0, @p1)", id, tag).ExecuteNonQuery();
        }

        internal List<string> getFileTagsById(int id, bool sorted)
        {
            List<string> ret = new List<string>();
            SqliteDataReader r = command("SELECT tag FROM tags WHERE file_id = @p0" + (sorted ? " ORDER BY tag" : ""), id).ExecuteReader();
            while (r.Read())
                ret.Add(r.GetString(0));
            r.Close();
            return ret;
        }

        internal List<FileRecord> getFilesByTag(string tag)
        {
            List<FileRecord> ret = new List<FileRecord>();
            SqliteDataReader r = command("SELECT * FROM files WHERE id IN (SELECT file_id FROM tags WHERE tag = @p0)", tag).ExecuteReader();
            while (r.Read())
                ret.Add(new FileRecord(r.GetInt32(0), r.GetString(1), r.GetString(2), r.GetString(3), r.GetInt64(4), r.GetInt64(5)));
            r.Close();
            return ret;
        }

        internal List<IgnoreDirsElement> getIgnoreDirs()
        {
            List<IgnoreDirsElement> ret = new List<IgnoreDirsElement>();
            SqliteDataReader r = command("SELECT * FROM ignore_dirs").ExecuteReader();
            while (r.Read())
                ret.Add(new IgnoreDirsElement(r.GetString(1), r.GetBoolean(2), r.GetInt32(0)));
            r.Close();
            return ret;
        }

        internal int addIgnoreDir(string dir, bool subdirs)
        {
            return Convert.ToInt32(command("INSERT INTO ignore_dirs VALUES (NULL, @p0, @p1); SELECT last_insert_rowid()", dir, subdirs).ExecuteScalar());
        }

        internal void removeIgnoreDir(int id)
        {
            command("DELETE FROM ignore_dirs WHERE id = @p0", id).ExecuteNonQuery();
        }
    }
}
