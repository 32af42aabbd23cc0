/*
 * Runs SQL text against the database named by the QCHAT connection string. The scalar and
 * non-query calls each open a fresh connection, which using closes on return. GetDataSet lets
 * SqlDataAdapter open and close its own connection during Fill. GetCount builds on
 * GetExecuteScalar.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace QCHAT_Code
{
    /// <summary>数据库访问类：连接字符串取自 Web.config 的 connectionStrings["QCHAT"]
    /// </summary>
    public class QCDB
    {
        private static string ConnectionString
        {
            // The string is looked up on each access; a missing QCHAT entry makes the indexer
            // return null, and this line then throws.
            get { return ConfigurationManager.ConnectionStrings["QCHAT"].ConnectionString; }
        }

        /// <summary>执行 select count(*) 之类的语句，返回第一行第一列的整数</summary>
        public int GetCount(string sql)
        {
            string n = GetExecuteScalar(sql);
            // The "" produced for no rows or NULL maps to 0; any other non-integer text makes
            // Convert.ToInt32 throw.
            return n == "" ? 0 : Convert.ToInt32(n);
        }

        /// <summary>返回第一行第一列的字符串，无记录或 NULL 时为空串</summary>
        public string GetExecuteScalar(string sql)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                // Convert.ToString turns both a null result (no rows) and DBNull into "".
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        public DataSet GetDataSet(string sql)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter adapter = GetDataAdapter(sql))
            {
                // Fill opens a closed connection itself and closes it again afterwards.
                adapter.Fill(ds);
            }
            return ds;
        }

        public SqlDataAdapter GetDataAdapter(string sql)
        {
            // The caller owns the returned adapter and should dispose it, as GetDataSet does.
            return new SqlDataAdapter(sql, ConnectionString);
        }

        /// <summary>执行 insert/update/delete，返回受影响的行数</summary>
        public int ExecuteSql(string sql)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                // For statements other than insert, update or delete, ExecuteNonQuery returns -1.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
