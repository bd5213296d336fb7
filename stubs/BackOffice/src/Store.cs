using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 数据文件: made from seed.sql when absent; each call opens its own connection, and parameters
    /// are given as an anonymous object whose properties name them.
    /// </summary>
    public class Store
    {
        private readonly string _connection;

        public Store(string dataFile, string seedFile)
        {
            _connection = "Data Source=" + dataFile;
            if (!File.Exists(dataFile))
            {
                string tmp = dataFile + ".tmp";
                File.Delete(tmp);
                SQLiteConnection.CreateFile(tmp);
                using (var conn = new SQLiteConnection("Data Source=" + tmp))
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    using (var cmd = new SQLiteCommand(File.ReadAllText(seedFile), conn, tran))
                    {
                        cmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                }
                SQLiteConnection.ClearAllPools();
                File.Move(tmp, dataFile);
            }
        }

        /// <summary>
        /// The rows, each a JSON object keyed by column name
        /// </summary>
        public List<JObject> Rows(string sql, object args = null)
        {
            var rows = new List<JObject>();
            Run(sql, args, cmd =>
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new JObject();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? JValue.CreateNull() : JToken.FromObject(reader.GetValue(i));
                        }
                        rows.Add(row);
                    }
                }
            });
            return rows;
        }

        /// <summary>
        /// The first row, or null
        /// </summary>
        public JObject Row(string sql, object args = null)
        {
            List<JObject> rows = Rows(sql, args);
            return rows.Count > 0 ? rows[0] : null;
        }

        public int Exec(string sql, object args = null)
        {
            int count = 0;
            Run(sql, args, cmd => count = cmd.ExecuteNonQuery());
            return count;
        }

        /// <summary>
        /// The column names of a table of the data file (none when there is no such table)
        /// </summary>
        public List<string> Columns(string table)
        {
            var names = new List<string>();
            foreach (JObject row in Rows("select name from pragma_table_info(@table)", new { table }))
            {
                names.Add((string)row["name"]);
            }
            return names;
        }

        private void Run(string sql, object args, System.Action<SQLiteCommand> action)
        {
            using (var conn = new SQLiteConnection(_connection))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    if (args != null)
                    {
                        foreach (var property in args.GetType().GetProperties())
                        {
                            cmd.Parameters.AddWithValue("@" + property.Name, property.GetValue(args));
                        }
                    }
                    action(cmd);
                }
            }
        }
    }
}
