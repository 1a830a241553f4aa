/*
 * Hands out SqlConnection objects built from the static connectString. GetConnection reuses one
 * shared static instance while that instance is closed. In any other state it returns a fresh,
 * unshared connection instead. The CreateConnection overloads always return a new connection.
 */
using System.Data;
using System.Data.SqlClient;

namespace SoftSales.DAL.PublicControl
{
    /// <summary>
    /// 连接数据对象
    /// </summary>
    public class Connecter
    {
        //连接字符串
        public static string connectString = "localhost";
        private static SqlConnection conn = null;
        private static SqlConnection seaConn = null;
        /// <summary>
        /// 建立数据库连接
        /// </summary>
        /// <returns></returns>
        public static SqlConnection GetConnection()
        {
            if (conn == null)
            {
                //如果第一次为空,则分配新的资源
                conn = new SqlConnection(connectString);
            }
            else
            {
                // Only a closed shared connection is handed out again. An open, connecting or
                // broken one makes this call return a separate new connection.
                if (conn.State == ConnectionState.Closed)
                {
                    // A closed shared connection whose ConnectionString was emptied gets the
                    // current connectString back. A non-empty one keeps its old string, even if
                    // connectString has changed since.
                    if (conn.ConnectionString == "")
                    {
                        conn.ConnectionString = connectString;
                    }
                }
                else
                {
                    return new SqlConnection(connectString);
                }
            }
            return conn;
        }
        public static SqlConnection CreateConnection()
        {
            return new SqlConnection(connectString);
        }
        public static SqlConnection CreateConnection(string mConnectString)
        {
            return new SqlConnection(mConnectString);
        }
        public static string GetConnectString()
        {
            return connectString;
        }
    }
}
