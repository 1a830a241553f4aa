/*
 * Loads receivables, customer, business-type and user rows into DataSets, and adds
 * renminbi-converted amounts to the receivables view. Each method builds a text SqlCommand, runs
 * it through a new DataAccessBase instance's SelectDataSet under a chosen table name, and merges
 * the result into the set it returns. Merge matches tables by name, so those names decide where
 * rows land in the typed sets. The receivables method also loads the whole exchange-rate table
 * into the same DataSet and uses it as an in-memory lookup while it walks each receivable row.
 * Exceptions are rethrown to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using MODEL.PublicControl;
using MODEL;

namespace DAL
{
    public class DALDecisionAccountsSum : CommonClass
    {
        /// <summary>
        /// 应收账款跟踪 调查 查询语句
        /// 供查询窗体加载时调用
        /// </summary>
        public DataSet SelectBalanceReceivableFollowInfo(SelectPaginationParameter param)
        {
            DataSet objDs = new DataSet();
            try
            {
                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();
                string sqlString = "";
                // param is read here before any null check, so it must not be null.
                // IsNotPagination chooses between one plain query and the paged path.
                if (param.IsNotPagination)
                {
                    //如果是无分页查询,直接查询即可
                    sqlString = "select * from V_BalanceReceivableFollowInfo where 1=1 ";
                    if (param != null)
                        sqlString += param.StrSqlSelectCondition;
                    objSqlCommand.CommandText = sqlString;
                    objSqlCommand.CommandType = CommandType.Text;
                    string[] dataTableNames ={ "V_BalanceReceivableFollowInfo" };
                    objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
                }
                else
                {
                    //指定查询数据表的名称
                    param.StrTableName = "V_BalanceReceivableFollowInfo";

                    // The row loop below indexes the table V_BalanceReceivableFollowInfo, so the
                    // paged result must carry that table name too.
                    objDs.Merge(SoftSales.DAL.PublicControl.DataAccessBase.SelectPagination(param));
                }
                // The full rate table is fetched on every call, in both modes, by reusing the same
                // command object with new text. Its rows go into their own table beside the view.
                sqlString = " select Contract_Currency,Balance_Currency,Exchange_Rate,Rate_Date from T_baseBalanceExchange_Rate";
                objSqlCommand.CommandText = sqlString;
                objSqlCommand.CommandType = CommandType.Text;
                string[] dataTableNames1 ={ "T_baseBalanceExchange_Rate" };
                objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames1));
                //-----转换成人民币
                //汇率表T_baseBalanceExchange_Rate
                //本位币代码Balance_Currency :值应是人民币,
                //汇率exchange_Rate
                //日期 rate_date( 格式为 2009-03)与V_BalanceReceivableFollowInfo的 TheirRange列(格式为2009-03)

                if (!objDs.Tables["V_BalanceReceivableFollowInfo"].Columns.Contains("RMB_Fee"))
                {
                    objDs.Tables["V_BalanceReceivableFollowInfo"].Columns.Add("RMB_Fee", typeof(decimal));
                }
                if (!objDs.Tables["V_BalanceReceivableFollowInfo"].Columns.Contains("RMB_Balance"))
                {
                    objDs.Tables["V_BalanceReceivableFollowInfo"].Columns.Add("RMB_Balance", typeof(decimal));
                }
                decimal exchange_rate = 0m;
                decimal rmb_fee = 0m;
                foreach (DataRow dataRow in objDs.Tables["V_BalanceReceivableFollowInfo"].Rows)
                {
                    // Each row starts with no rate. A rate is looked up only for non-renminbi
                    // currencies, so renminbi rows always keep a rate of 0.
                    exchange_rate = 0m;
                    if (!dataRow["Currency_Type_Name"].ToString().Equals("人民币"))
                    {
                        // The lookup matches the row's currency, a renminbi base currency and the
                        // row's month. A TheirRange of 2009-03 parses to 2009-03-01 and formats
                        // back as '2009-03'. A null TheirRange becomes DateTime.MinValue, which
                        // formats as '0001-01'.
                        DataRow[] rows = objDs.Tables["T_baseBalanceExchange_Rate"].Select("Contract_Currency = '" + (dataRow["Currency_Type_Name"] == DBNull.Value ? "" : dataRow["Currency_Type_Name"].ToString()) + "' AND Balance_Currency = '人民币' and Rate_Date = '" + Convert.ToDateTime(dataRow["TheirRange"] == DBNull.Value ? null : dataRow["TheirRange"].ToString()).ToString("yyyy-MM") + "'");
                        // Only the first matching rate row is used; when nothing matches, the rate
                        // stays 0.
                        if (rows.Length > 0)
                        {
                            exchange_rate = Convert.ToDecimal(rows[0]["Exchange_Rate"]);
                        }
                    }
                    else
                    {
                        exchange_rate = 0m;
                    }
                    // A freshly added RMB_Fee column is null, so it starts at 0 before any
                    // conversion.
                    if (dataRow["RMB_Fee"] == DBNull.Value)
                    {
                        dataRow["RMB_Fee"] = 0;
                    }
                    // The balance is receivable minus received, with nulls counted as 0, e.g. 1000
                    // - 400 = 600. It is filled only when empty, which a freshly added column
                    // always is.
                    if (dataRow["RMB_Balance"] == DBNull.Value)
                    {
                        dataRow["RMB_Balance"] = Convert.ToDecimal(dataRow["AmountReceivable"] == DBNull.Value ? 0 : dataRow["AmountReceivable"]) - Convert.ToDecimal(dataRow["ReceivedMoney"] == DBNull.Value ? 0 : dataRow["ReceivedMoney"]);
                    }
                    // A nonzero rate converts both figures and rounds them to 2 places with
                    // Decimal.Round's default rounding (midpoint to even). At a rate of 6.8345, a
                    // receivable of 1000 becomes 6834.50 and a balance of 600 becomes 4100.70.
                    if (exchange_rate != 0m)
                    {
                        if (!dataRow["Currency_Type_Name"].ToString().Equals("人民币"))
                        {
                            // A null receivable is written back into the row as 0 before the
                            // multiplication.
                            if (dataRow["AmountReceivable"] == DBNull.Value)
                                dataRow["AmountReceivable"] = 0;
                            rmb_fee = Convert.ToDecimal(dataRow["AmountReceivable"]) * exchange_rate;
                            rmb_fee = Decimal.Round(rmb_fee, 2);
                            dataRow["RMB_Fee"] = rmb_fee;
                            // The balance converted here is the unconverted figure set above, so
                            // it is multiplied by the rate only once.
                            rmb_fee = Convert.ToDecimal(dataRow["RMB_Balance"]) * exchange_rate;
                            rmb_fee = Decimal.Round(rmb_fee, 2);
                            dataRow["RMB_Balance"] = rmb_fee;
                        }
                        else
                        {
                            dataRow["RMB_Fee"] = dataRow["AmountReceivable"];
                        }
                    }
                    else
                    {
                        if (!dataRow["Currency_Type_Name"].ToString().Equals("人民币"))
                        {
                            dataRow["RMB_Fee"] = "未找到汇率";
                            dataRow["RMB_Balance"] = dataRow["RMB_Fee"];
                        }
                        else
                        {
                            // Renminbi rows are never converted. RMB_Fee copies AmountReceivable
                            // as it is, null included, and RMB_Balance keeps the unconverted
                            // difference.
                            dataRow["RMB_Fee"] = dataRow["AmountReceivable"];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDs;
        }


        /// <summary>
        /// 在现有客户表中根据查询返回数据
        /// </summary>
        /// <param name="mParameter"> 查询条件 </param>
        /// <returns> DataSet类型</returns>
        public DataSetCustExisting SelectCustExistingInfo(SelectPaginationParameter mParameter)
        {
            DataSetCustExisting objDs = new DataSetCustExisting();
            try
            {
                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();

                // mParameter is dereferenced directly, so it must not be null. Its condition must
                // begin with a connector such as " and ".
                objSqlCommand.CommandText = "select * from T_custExisting where 1=1 " + mParameter.StrSqlSelectCondition;
                objSqlCommand.CommandType = CommandType.Text;
                // Naming the result T_custExisting lets Merge put the rows into the same-named
                // table of DataSetCustExisting.
                string[] dataTableNames ={ "T_custExisting" };
                objDs.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDs;
        }


        /// <summary>
        /// 读取基础数据表业务类型表T_baseBalanceSevice_Type
        /// </summary>
        /// <returns></returns>        
        public DataSetBaseBalanceSeviceType SelectSeviceType()
        {
            try
            {
                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();

                // There is no filter, so every business-type row is read. CommandType stays at
                // SqlCommand's default, Text.
                objSqlCommand.CommandText = "select * from T_baseBalanceSevice_Type";
                string[] dataTableNames ={ "T_baseBalanceSevice_Type" };
                DataSet objDs = new System.Data.DataSet();
                objDs = oraDb.SelectDataSet(objSqlCommand, dataTableNames);
                MODEL.DataSetBaseBalanceSeviceType objDsBaltTypes = new DataSetBaseBalanceSeviceType();
                // Merging the plain result into the typed set lets callers reach the rows through
                // DataSetBaseBalanceSeviceType's table of the same name.
                objDsBaltTypes.Merge(objDs);
                return objDsBaltTypes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSetSaleEmployee SelectEmployeeName(SelectPaginationParameter parameter)
        {
            DataSetSaleEmployee dataSetSaleEmployee = new DataSetSaleEmployee();

            try
            {
                // A null parameter is replaced by one built with true, so StrSqlSelectCondition
                // can be read below.
                if (parameter == null)
                {
                    parameter = new SelectPaginationParameter(true);
                }

                SoftSales.DAL.PublicControl.DataAccessBase oraDb = new SoftSales.DAL.PublicControl.DataAccessBase();
                System.Data.SqlClient.SqlCommand objSqlCommand = new SqlCommand();
                string sqlString = "SELECT User_Name, IsSalesMan, OperationArea, Employee_Name FROM dbo.T_sysUserManage WHERE (1 = 1)  ";
                if (parameter != null)
                    sqlString += parameter.StrSqlSelectCondition;
                objSqlCommand.CommandText = sqlString;
                objSqlCommand.CommandType = CommandType.Text;
                // The table is named T_EmployeeName rather than after T_sysUserManage. Merge uses
                // this name to decide which table of DataSetSaleEmployee receives the rows.
                string[] dataTableNames ={ "T_EmployeeName" };

                dataSetSaleEmployee.Merge(oraDb.SelectDataSet(objSqlCommand, dataTableNames));
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dataSetSaleEmployee;
        }
    }
}
