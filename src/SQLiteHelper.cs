/*
 * Wraps System.Data.SQLite with three entry points: a query into a DataTable, one statement with
 * optional parameters, and one statement run once per DataTable row inside a transaction. All of
 * them read the shared static ConnectionString at call time, so changing it redirects every later
 * call.
 */
using System.Data;
using System.Data.SQLite;
namespace AlraTia
{
    /// <summary>
    /// Runs the SQL of TMeasureDAL against the database that ConnectionString names. Each call
    /// opens and closes its own connection.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// 数据库连接字符串，程序可改为自己的数据库文件
        /// </summary>
        public static string ConnectionString = "Data Source=AlraTia.db";

        /// <summary>
        /// 执行查询，返回结果表
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>datatable表</returns>
        public static DataTable ExecuteDataTable(string sql)
        {
            DataTable dt = new DataTable();
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, conn))
            {
                // Fill opens the closed connection itself and closes it afterwards, so no Open
                // call is needed here; the filled table is returned after the connection and
                // adapter are disposed.
                adapter.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// 执行不带参数的语句，返回影响的行数
        /// </summary>
        /// <param name="sql">SQL语句</param>
        public static int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null, CommandType.Text);
        }

        /// <summary>
        /// 执行带参数的语句，返回影响的行数
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="parameters">参数</param>
        /// <param name="commandType">命令类型</param>
        public static int ExecuteNonQuery(string sql, SQLiteParameter[] parameters, CommandType commandType)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                cmd.CommandType = commandType;
                // A null array leaves the command without parameters, which the one-argument
                // overload relies on.
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 按表中每一行执行一次语句，参数名为"@"+列名，全部行在同一事务中，返回影响的总行数
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="dt">数据表</param>
        public static int ExecuteMutliQuery(string sql, DataTable dt)
        {
            int iCount = 0;
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn, trans))
                {
                    // An empty table runs nothing, commits an empty transaction and returns 0.
                    foreach (DataRow row in dt.Rows)
                    {
                        // The same command is reused for every row, so the previous row's
                        // parameters are cleared before this row's values are bound by column
                        // name.
                        cmd.Parameters.Clear();
                        foreach (DataColumn col in dt.Columns)
                        {
                            cmd.Parameters.AddWithValue("@" + col.ColumnName, row[col]);
                        }
                        iCount += cmd.ExecuteNonQuery();
                    }
                    // Commit is reached only after every row succeeds; an exception skips it, and
                    // disposing the uncommitted transaction rolls all rows back.
                    trans.Commit();
                }
            }
            return iCount;
        }
    }
}
