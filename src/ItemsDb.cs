/*
 * Stores a set of item IDs in a per-folder SQLite table, so callers can record processed items and
 * ask whether an item was already seen. The constructor resolves the database file from the
 * domain, users, type and folder, creates the file and a one-column table named after the folder,
 * and keeps the connection string. InsertItems, ItemExists and GetItemCount each open a new
 * connection on that string. Every method catches its own exceptions and logs them through the
 * supplied logger, then falls back to doing nothing, returning false, or returning 0.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace CommonAPI
{
    public class ItemsDb
    {
        /// <summary>
        /// Stays null if the constructor throws before this is set. Later methods then throw when
        /// opening a connection and log the error.
        /// </summary>
        private readonly string _connectionString;
        LogGenerator m_objLogger;
        /// <summary>
        /// The one table this instance reads and writes, derived from folderId.
        /// </summary>
        private string _tableName;

        public ItemsDb(string domain, string SrcUserId, string DesUserId, TypeEnum type, string folderId, LogGenerator objLogger)
        {
            try
            {
                m_objLogger = objLogger;
                string path = PathHelper.GetDatabaseFilePath(domain, SrcUserId, DesUserId, type, folderId);
                // Drops a leading four-character \\?\ prefix so that the plain path goes into the
                // connection string.
                if (path.StartsWith("\\\\?\\"))
                {
                    path = path.Substring(4);
                }

                // All blank folder IDs share the table named root.
                if (string.IsNullOrWhiteSpace(folderId))
                    folderId = "root";

                _tableName = SanitizeTableName(folderId);

                if (!File.Exists(path))
                {
                    SQLiteConnection.CreateFile(path);
                }

                // The path is quoted so that spaces in it stay part of the Data Source value.
                _connectionString = $@"Data Source=""{path}"";Version=3;";

                using (var connection = new SQLiteConnection(_connectionString))
                {
                    connection.Open();
                    // The table is created once here, so the insert and query methods assume it
                    // already exists.
                    EnsureTableExists(connection);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // The logger call is also wrapped, so a failure while logging cannot escape
                    // the constructor.
                    objLogger.WriteLog("Error :" + ex.ToString());
                }
                catch (Exception) { }
            }
        }

        private string SanitizeTableName(string tableName)
        {
            try
            {
                // Each character that is invalid in a file name becomes an underscore, so a/b
                // becomes a_b.
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                {
                    try
                    {
                        tableName = tableName.Replace(invalidChar, '_');
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.WriteLog(ex.ToString());
            }

            // Hyphens and square brackets also become underscores, because the name is written
            // inside [ ] in the SQL text. An ID such as 1a-2b becomes 1a_2b.
            return tableName.Replace("-", "_").Replace("[", "_").Replace("]", "_");
        }
        private void EnsureTableExists(SQLiteConnection connection)
        {
            try
            {
                // IF NOT EXISTS lets this run again without error on an existing database file.
                string createTableQuery = $@"
            CREATE TABLE IF NOT EXISTS [{_tableName}] (
                ItemId TEXT PRIMARY KEY
            );";

                using (var command = new SQLiteCommand(createTableQuery, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    m_objLogger.WriteLog(ex.ToString());
                }
                catch { }
            }
        }
        /// <summary>
        /// Insert item ID into folder-specific table
        /// </summary>
        public void InsertItems(string itemId)
        {
            try
            {
                // Blank IDs are skipped without touching the database.
                if (string.IsNullOrWhiteSpace(itemId))
                    return;

                using var connection = new SQLiteConnection(_connectionString);
                connection.Open();

                // OR IGNORE discards an ItemId that is already in the table instead of violating
                // the primary key, so inserting the same ID twice leaves one row.
                string insertQuery = $@"
                INSERT OR IGNORE INTO [{_tableName}] (ItemId)
                VALUES (@ItemId);";

                using var command = new SQLiteCommand(insertQuery, connection);
                // The ID is bound as a parameter. Only the sanitized table name is put into the
                // SQL text.
                command.Parameters.AddWithValue("@ItemId", itemId);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                try
                {
                    m_objLogger.WriteLog(ex.ToString());
                }
                catch { }
            }
        }
        /// <summary>
        /// Check if item ID exists in folder-specific table
        /// </summary>
        public bool ItemExists(string itemId)
        {
            bool exists = false;
            try
            {
                if (string.IsNullOrWhiteSpace(itemId))
                    return exists;

                using var connection = new SQLiteConnection(_connectionString);
                connection.Open();

                string query = $@"
        SELECT COUNT(1) 
        FROM [{_tableName}] 
        WHERE ItemId = @ItemId;";

                using var command = new SQLiteCommand(query, connection);
                command.Parameters.AddWithValue("@ItemId", itemId);

                // SQLite returns COUNT as a 64-bit integer, hence the cast to long. Because ItemId
                // is the primary key, the count is always 0 or 1.
                exists = (long)command.ExecuteScalar() > 0;
            }
            catch (Exception ex)
            {
                try
                {
                    m_objLogger.WriteLog(ex.ToString());
                }
                catch { }
            }

            // False means either that the ID is absent or that the query failed.
            return exists;
        }

        /// <summary>
        /// Get total count of items in folder-specific table
        /// </summary>
        public int GetItemCount()
        {
            try
            {
                using var connection = new SQLiteConnection(_connectionString);
                connection.Open();

                string countQuery = $"SELECT COUNT(*) FROM [{_tableName}];";

                using var command = new SQLiteCommand(countQuery, connection);
                var result = command.ExecuteScalar();
                // The scalar is parsed from its string form. A count beyond int range fails
                // TryParse and falls through to 0.
                if (result != null && int.TryParse(result.ToString(), out int itemCount))
                {
                    return itemCount;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    m_objLogger.WriteLog(ex.ToString());
                }
                catch { }
            }

            // Zero means either an empty table or a failure.
            return 0;
        }
    }
}
