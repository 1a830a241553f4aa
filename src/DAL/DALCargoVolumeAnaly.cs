/*
 * Runs the cargo volume analysis stored procedure for a date range and a customer code, and
 * returns its first result set inside a typed dataset. The method opens its own connection from
 * the shared connection string and runs the procedure through a SqlDataAdapter. It then copies the
 * rows into the typed table. The finally block closes the connection whether the call returns or
 * throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class DALCargoVolumeAnaly
    {
        /// <summary>
        /// 得到货量分析信息
        /// </summary>
        /// <returns>数据集</returns>
        public MODEL.DataSetCargoVolumeAnaly SelectCargoVolumeAnalyInfo(DateTime startDate, DateTime endDate,string BlanceCustCode)
        {
            SqlConnection conn = new SqlConnection();
            try
            {
                MODEL.DataSetCargoVolumeAnaly returnDataSet = new MODEL.DataSetCargoVolumeAnaly();
                conn.ConnectionString = SoftSales.DAL.PublicControl.Connecter.connectString;
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }

                SqlCommand cmd = new SqlCommand("P_CargoVolumeAnaly", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime, 10);
                cmd.Parameters["@StartDate"].Value =startDate;
                cmd.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime, 10);
                cmd.Parameters["@EndDate"].Value = endDate;
                cmd.Parameters.Add("@BlanceCustCode", System.Data.SqlDbType.VarChar, 10);
                cmd.Parameters["@BlanceCustCode"].Value = BlanceCustCode;
                // Allows up to 180 seconds for the procedure, instead of the 30-second default,
                // before a timeout exception is raised.
                cmd.CommandTimeout = 180;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                // Only the first result set is kept. If the procedure returns none, Tables[0]
                // throws and the exception propagates after the connection is closed.
                returnDataSet.Tables[0].Merge(ds.Tables[0]);               
                return returnDataSet;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }  
              
            }
        }
    }
}
