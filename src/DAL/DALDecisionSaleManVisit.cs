/*
 * Runs the P_Stat_SaleManVisit stored procedure for one month's salesperson visit statistics and
 * returns the result as a DataSet. The date passed in becomes @Date, and
 * DataAccessBase.SelectDataSet loads the output under the table names T_SaleManVisit_Main and
 * T_SaleManVisit_Details, which are then merged into a new DataSet.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using SoftSales.MODEL;
using SoftSales.DAL.PublicControl;
namespace DAL
{/// <summary>
    /// 决策支持:业务员拜访统计
    /// 对业务员拜访信息进行统计：统计产品有：
    /// 1.业务员当月拜访统计图
    /// 2.业务员当月拜访统计表
    /// 3.业务员，上月拜访统计图，
    /// 4.业务员，上月拜访统计表
    /// </summary>
    /// <remarks>
    /// <para>开发时间：2006-06-29</para>
    /// </remarks> 
	public class DALDecisionSaleManVisit : CommonClass
	{
        public DataSet SelectSalesManVisitStat(DateTime mParameter)
        {
            DataSet ds = new DataSet();
            try
            {
                DataAccessBase obj = new DataAccessBase();
                SqlCommand objSqlcomm = new SqlCommand();
                //生成存储过程名,@Date为要查询的年月份，如2006-8-1
                objSqlcomm.CommandText = "P_Stat_SaleManVisit";
                objSqlcomm.CommandType = CommandType.StoredProcedure;
                objSqlcomm.Parameters.AddWithValue("@Date", mParameter); //加入参数
                string[] strTableName = { "T_SaleManVisit_Main", "T_SaleManVisit_Details" };
                // Merging into the local DataSet means callers see exactly the two named tables;
                // any failure on the way is rethrown, so a caller never receives a half-filled
                // result.
                ds.Merge(obj.SelectDataSet(objSqlcomm, strTableName));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }
	}
}
