/*
 * Loads rows from T_CustBusinessInfo, joined to T_custExisting on customer code, into a typed
 * dataset, filtered by a caller-supplied condition string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using MODEL.PublicControl;
using DAL;
namespace Services.DAL
{
    public class DALBCustExisting:CommonClass
    {
        /// <summary>
        /// 查询潜在客户销售负责人
        /// </summary>
        /// <returns></returns>
        public DataSetVeditionLatentBusinessMan SelectLatentCustSaleManLevel(SelectPaginationParameter parameter)
        {
            DataSetVeditionLatentBusinessMan returnDataSet = new DataSetVeditionLatentBusinessMan();
            try
            {
                // Because of the LEFT OUTER JOIN, every T_CustBusinessInfo row is kept. Cust_Code
                // is taken from T_custExisting, so it is null for rows with no matching existing
                // customer.
                string strSQL = @"SELECT dbo.T_custExisting.Cust_Code, dbo.T_CustBusinessInfo.Business_Type,
dbo.T_CustBusinessInfo.RowID, 
dbo.T_CustBusinessInfo.BusinessUserName,T_CustBusinessInfo.Startdate as Startdate,
T_CustBusinessInfo.enddate as enddate,T_CustBusinessInfo.status as status,
dbo.T_CustBusinessInfo.Business_Name, 
dbo.T_CustBusinessInfo.Business_OperationType, 
dbo.T_CustBusinessInfo.OperationArea
FROM dbo.T_CustBusinessInfo
 LEFT OUTER JOIN
dbo.T_custExisting ON dbo.T_CustBusinessInfo.Cust_Code = dbo.T_custExisting.Cust_Code
WHERE 1=1";
                if (parameter != null)
                {
                    // The condition is appended right after 1=1 with no separator, so it must
                    // begin with a space, as in " AND Business_Type='A'". A null parameter returns
                    // all rows.
                    strSQL += parameter.StrSqlSelectCondition;
                }
                // The result is named V_LatentCustSaleManLevel so that Merge matches it to the
                // typed table by that name.
                DataSet ds = ExecuteDataSet(strSQL, "V_LatentCustSaleManLevel");
                returnDataSet.Merge(ds);
            }
            catch (Exception e)
            {
                throw e;
            }
            return returnDataSet;

        }
    }
}
