/*
 * Reads customer-visit, trade-report and contact rows for query forms. Each method builds text
 * SQL, runs it through a new DataAccessBase's SelectDataSet under a named table, and merges that
 * into the DataSet it returns; exceptions are rethrown. Three methods append the caller's raw
 * condition after "where 1=1", so that text must begin with a connector such as " and ". The
 * contact lookup instead binds the customer code as a parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using MODEL.PublicControl;
using SoftSales.MODEL;

namespace DAL
{
    public class DALVeditionVisitCust_Sum : CommonClass
    {
        /// <summary>
        /// 意外访问客户 查询语句
        /// 供查询窗体加载时调用
        /// </summary>
        /// <param name="parameter">查询条件实体</param>
        /// <returns>意外客户对象</returns>
        public SoftSales.MODEL.DataSetCustVisitCust SelectVisitCustInfo_Sum(SelectPaginationParameter parameter)
        {
            SoftSales.MODEL.DataSetCustVisitCust objDs = new DataSetCustVisitCust();

            try
            {
                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();
                string sqlString = "select * from V_Cust_VisitCust where 1=1 ";

                // parameter itself must not be null. A null, empty or all-blank condition is
                // skipped, which returns every row of the view.
                if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Trim().Equals(""))
                {
                    sqlString += parameter.StrSqlSelectCondition;
                }
                objSqlCommand.CommandText = sqlString;
                objSqlCommand.CommandType = CommandType.Text;
                string[] dataTableNames = { "V_Cust_VisitCust" };

                objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDs;
        }

        ///<summary>
        ///客户贸易情况报表信息
        ///</summary>
        public DataSet SelectBusinessDeal_Sum(SelectPaginationParameter parameter)
        {
            DataSet objDs = new DataSet();
            try
            {
                // parameter is read here before the null check below, so it must not be null.
                if (parameter.IsNotPagination)
                {
                    SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                    System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();
                    string sqlString = "select * from V_Cust_VisitCust_BalanceCust where 1=1 ";
                    if (parameter != null)
                        sqlString += parameter.StrSqlSelectCondition;
                    // Sorting by Main_Business_Man is added only in this unpaged branch.
                    objSqlCommand.CommandText = sqlString + " order by Main_Business_Man";
                    objSqlCommand.CommandType = CommandType.Text;
                    string[] dataTableNames ={ "T_custExisting" };
                    objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
                }
                else
                {
                    parameter.StrTableName = "V_Cust_VisitCust_BalanceCust";
                    // Both branches name the result T_custExisting even though it comes from
                    // V_Cust_VisitCust_BalanceCust, so callers find it under one table name either
                    // way.
                    parameter.StrDsTablename = "T_custExisting";
                    objDs.Merge(SoftSales.DAL.PublicControl.DataAccessBase.SelectPagination(parameter));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDs;
        }

        /// <summary>
        /// 潜在客户 联系人
        /// </summary>
        /// <returns></returns>
        public DataSet SelectCustLinkMan(SelectPaginationParameter parameter)
        {
            DataSet objDs = new DataSet();
            try
            {
                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();
                string sqlString = "SELECT cust_name FROM V_Vedition_LatentCustLinkMan  where 1=1 ";
                if (parameter != null)
                    sqlString += parameter.StrSqlSelectCondition;
                // The condition goes before group by, so it may hold only where-clause terms.
                // Grouping on the single selected column returns each cust_name once.
                objSqlCommand.CommandText = sqlString + " group by cust_name";
                objSqlCommand.CommandType = CommandType.Text;
                string[] dataTableNames ={ "V_Vedition_LatentCustLinkMan" };
                objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDs;
        }

       /// <summary>
       /// 客户联系人
       /// </summary>
       /// <param name="cust_Code"></param>
       /// <returns></returns>
       public DataSet SelectLinkMain(string cust_Code)
        {
            DataSet objDs = new DataSet();
            try
            {
                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();
                string sqlString = "SELECT * FROM T_custExisting_Linkman  where 1=1 AND Cust_Code = @Cust_Code";
                // The code is bound as a parameter, not spliced into the text. Null becomes an
                // empty string, which matches only rows whose Cust_Code is empty.
                objSqlCommand.Parameters.AddWithValue("@Cust_Code", cust_Code ?? "");
                
                objSqlCommand.CommandText = sqlString ;
                objSqlCommand.CommandType = CommandType.Text;
                string[] dataTableNames ={ "T_custExisting_Linkman" };
                objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDs;
        }
    }
}
