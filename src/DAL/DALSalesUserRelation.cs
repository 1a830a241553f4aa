/*
 * Runs caller-built SQL text to read users and user relations and to change those relations. Each
 * method wraps the given string in a new SqlCommand and passes it to DataAccessBase to execute.
 * The two reads merge the result into a fresh DataSet under a fixed table name, and the write
 * reports whether a positive count came back.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class DALSalesUserRelation
    {
        /// <summary>
        /// 查询业务员（实际上是用户）
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>数据集</returns>
        public DataSet SelectSalesUser(string sql)
        {
            try
            {
                // The SQL is executed exactly as given, so the caller must build the whole
                // statement, including any filter values.
                SqlCommand objSqlCommand = new SqlCommand(sql);
                SoftSales.DAL.PublicControl.DataAccessBase dab = new SoftSales.DAL.PublicControl.DataAccessBase();

                DataSet ds = new DataSet();
                // The result is tagged V_sysUserManage whatever the SQL actually selects;
                // SelectUserRelation_New does the same with V_sysUserRelation_New.
                ds.Merge(dab.SelectDataSet(objSqlCommand, new string[] { "V_sysUserManage" }));
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 查找出销售员与业务员的关系
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>数据集</returns>
        public DataSet SelectUserRelation_New(string sql)
        {
            try
            {
                SqlCommand objSqlCommand = new SqlCommand(sql);
                SoftSales.DAL.PublicControl.DataAccessBase dab = new SoftSales.DAL.PublicControl.DataAccessBase();
                DataSet ds = new DataSet();
                ds.Merge(dab.SelectDataSet(objSqlCommand, new string[] { "V_sysUserRelation_New" }));
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 更新销售员与业务员的SQL语句
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>成功true，失败false</returns>
        public bool UpdateUserRelation(string sql)
        {
            try
            {
                SqlCommand objSqlCommand = new SqlCommand(sql);
                SoftSales.DAL.PublicControl.DataAccessBase dab = new SoftSales.DAL.PublicControl.DataAccessBase();
                int i = 0;
                i = dab.SelectNonQuery(objSqlCommand);
                // Only a result above zero gives true. Zero or a negative value gives false rather
                // than an exception.
                if (i > 0) return true;
                else return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
