/*
 * Reads and saves customer visit records. The read methods either build a SELECT over one of three
 * views, appending a caller-supplied condition after "where 1=1", or pass a pagination parameter
 * to DataAccessBase.SelectPagination, and then merge the rows into a typed or plain DataSet.
 * UpdateVisitCust opens a connection, begins a transaction and saves the changed rows of
 * V_Cust_VisitCust through UpdateInfo. UpdateInfo builds insert, update and delete
 * stored-procedure commands with InitSqlSPCommand and hands them to DBUpdate. AddCommandParam
 * overrides the base class member and maps each SqlCommandOptEnum value to its parameter list,
 * binding every parameter to the DataTable column of the same name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SoftSales.DAL.PublicControl;
using SoftSales.MODEL;
using MODEL.PublicControl;


#region 拜访客户关系资料模块
/// <summary>
/// 拜访客户关系资料模块：API
/// <remarks>
/// <para>V_Cust_VisitCust</para>
/// <para>V_Cust_VisitCust_BalanceCust</para>
/// <para>V_baseSale_CustManInfo</para>
/// </remarks> 
/// </summary>
namespace DAL {
    /// <summary>
    /// Saving relies on the CommonClass members InitSqlSPCommand and DBUpdate; this class supplies
    /// only the procedure names and the parameter lists.
    /// </summary>
    public class DALVeditionVisitCust : CommonClass {

        /// <summary>
        /// Paged read of V_Cust_VisitCust. A null parameter skips the query entirely and returns an
        /// empty typed DataSet instead of throwing.
        /// </summary>
        public DataSetCustVisitCust SelectVisitCust(SelectPaginationParameter parameter) {
            DataSetCustVisitCust ds = new DataSetCustVisitCust();
            try {
                if (parameter != null) {
                    // This overwrites whatever table name the caller set on the parameter object,
                    // so the same object keeps this value after the call.
                    parameter.StrTableName = "V_Cust_VisitCust";  // 指定DataSet表名
                    ds.Merge(DataAccessBase.SelectPagination(parameter));
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// Unpaged read of the whole view. The parameter must not be null, because its condition is
        /// read with no null check; a NullReferenceException would surface through the rethrow.
        /// </summary>
        public DataSetCustVisitCust SelectVisitCustInfo(InputSelectParameter parameter) {
            DataSetCustVisitCust ds = new DataSetCustVisitCust();
            try {
                DataAccessBase obj = new DataAccessBase();
                SqlCommand objSqlcomm = new SqlCommand();
                //生成SQL语句
                string strSql = "select * from V_Cust_VisitCust where 1=1 ";
                // The condition is appended as-is after "where 1=1", so it must begin with its own
                // connector. For example, " and Cust_Code = 'C001'" gives "select * from
                // V_Cust_VisitCust where 1=1  and Cust_Code = 'C001'". A null, empty or
                // whitespace-only condition returns the whole view.
                if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Trim().Equals(""))
                { strSql += parameter.StrSqlSelectCondition; }
                objSqlcomm.CommandText = strSql;
                objSqlcomm.CommandType = CommandType.Text;
                // This name matches the typed DataSet's V_Cust_VisitCust table, so Merge fills
                // that table rather than adding a separate one.
                string[] strTableName = { "V_Cust_VisitCust" };
                ds.Merge(obj.SelectDataSet(objSqlcomm, strTableName));
            }
            catch (Exception ex) {
                throw ex;
            }

            return ds;
        }

        /// <summary>
        ///  条件：内部销售人员不等于空时，查询到的是业务员经办的业务信息；
        ///      条件: 内部销售人员等于空时，客户维护管理员的信息；
        /// <para>查询条件搜索是单选</para>
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectBusinessDeal_Visit(SelectPaginationParameter parameter) {

            // Both branches return their rows in a table named T_custExisting, so callers read the
            // same table name whether or not paging is on.
            DataSet ds = new DataSet();
            try {
                // IsNotPagination is read before any null check, so a null parameter fails here
                // and the exception is rethrown.
                if (parameter.IsNotPagination) {
                    DataAccessBase obj = new DataAccessBase();
                    SqlCommand objSqlcomm = new SqlCommand();
                    //生成SQL语句
                    string strSql = "select * from V_Cust_VisitCust_BalanceCust where 1=1 ";
                    // Unlike SelectVisitCustInfo, a blank condition is not filtered out. A null
                    // condition concatenates as an empty string, which returns the whole view.
                    if (parameter != null) { strSql += parameter.StrSqlSelectCondition; }
                    // The ORDER BY clause is appended after the caller's condition, so that
                    // condition must not contain its own ORDER BY or any trailing clause that
                    // cannot precede one.
                    objSqlcomm.CommandText = strSql + " order by Main_Business_Man";
                    objSqlcomm.CommandType = CommandType.Text;
                    string[] strTableName = { "T_custExisting" };
                    ds.Merge(obj.SelectDataSet(objSqlcomm, strTableName));
                }
                else {
                    // For paged reads, the view and the result table name travel inside the
                    // parameter object, which SelectPagination receives as its only input.
                    parameter.StrTableName = "V_Cust_VisitCust_BalanceCust";
                    // This is set to the same T_custExisting name that the unpaged branch passes
                    // to SelectDataSet.
                    parameter.StrDsTablename = "T_custExisting";
                    ds.Merge(DataAccessBase.SelectPagination(parameter));
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// Takes a raw SQL fragment rather than a parameter object. The fragment is appended after
        /// "where 1=1" on V_baseSale_CustManInfo, so it needs a leading " and ". A null or empty
        /// fragment leaves the query as the whole view.
        /// </summary>
        public DataSetBaseSaleManLevel SelectCustExistingBySaleCode(string sqlString) {
            DataSetBaseSaleManLevel ds = new DataSetBaseSaleManLevel();
            try {

                DataAccessBase obj = new DataAccessBase();
                SqlCommand objSqlcomm = new SqlCommand();
                //生成SQL语句
                string strSql = "select * from V_baseSale_CustManInfo where 1=1 ";
                if (sqlString != null || sqlString != "") { strSql += sqlString; }
                objSqlcomm.CommandText = strSql;
                objSqlcomm.CommandType = CommandType.Text;
                // This name matches the corresponding table of the typed DataSetBaseSaleManLevel,
                // so the merged rows land there.
                string[] strTableName = { "V_baseSale_CustManInfo" };
                ds.Merge(obj.SelectDataSet(objSqlcomm, strTableName));
            }
            catch (Exception e) {
                throw e;
            }

            return ds;
        }

        #region 更新方法

        /// <summary>
        ///  拜访客户:维护应收款..
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public DataSetCustVisitCust UpdateVisitCust(DataSet dataSet) {
            // Copying the incoming rows into the typed DataSet gives access to
            // ds.V_Cust_VisitCust. Merge keeps each row's RowState, so added, changed and deleted
            // rows stay marked for the save.
            DataSetCustVisitCust ds = new DataSetCustVisitCust();
            ds.Merge(dataSet);
            SqlTransaction tran = null;
            SqlConnection conn = new SqlConnection();
            try {
                // A new SqlConnection starts closed, so the Open below always runs on this path.
                conn.ConnectionString = Connecter.connectString;
                if (conn.State != ConnectionState.Open) {
                    conn.Open();
                }
                // The transaction exists before UpdateInfo runs, and the catch block uses it to
                // roll back on failure.
                tran = conn.BeginTransaction();
                // Disposing an uncommitted SqlTransaction rolls it back, so an exception inside
                // this block undoes the work before control reaches the catch.
                using (tran) {
                    //保存"拜访客户资料"信息
                    if (!UpdateInfo(ds.V_Cust_VisitCust)) {
                        throw (new Exception("拜访客户更新失败！"));
                    }

                    // Commit runs only after every changed row has been saved without a failure.
                    tran.Commit();
                }
            }
            catch (Exception ex) {
                // The Connection property becomes null once a transaction has been committed,
                // rolled back or disposed. This check therefore calls Rollback only when the
                // transaction is still open; a null tran means the failure came from Open or
                // BeginTransaction.
                if (tran != null && tran.Connection != null) {
                    tran.Rollback();
                }
                // After any rollback, the caller receives the exception from the failing step.
                throw ex;
            }
            finally {
                if (conn != null) {
                    // This runs on both success and failure, so the connection never outlives the
                    // call.
                    conn.Close();
                }
            }

            // A successful save returns null rather than the saved data, so callers learn the
            // outcome only from whether an exception was thrown.
            return null;
        }
        // 保存信息等操作只用三个对应的SQL语句

        private bool UpdateInfo(DataTable dt) {
            //取出Insert语句
            SqlCommand insertCommand = this.InitSqlSPCommand("P_Vedition_VisitCust_ADD", SqlCommandOptEnum.InsertOpt);
            //取出update语句
            SqlCommand updateCommand = this.InitSqlSPCommand("P_Vedition_VisitCust_Update", SqlCommandOptEnum.UpdateOpt);
            //取出Delete语句
            SqlCommand deleteCommand = this.InitSqlSPCommand("P_Vedition_VisitCust_Delete", SqlCommandOptEnum.DeleteOpt);
            // 更新到数据库中..
            return this.DBUpdate(dt, insertCommand, updateCommand, deleteCommand);

        }

        #endregion
        #region 存储过程.
        /// <summary>
        /// 添加SqlParamenterCollection
        /// </summary>
        /// <param name="objSqlCommand"></param>
        /// <param name="optType"></param>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType) {
            // Each enum value selects one parameter builder. Any other value adds nothing and
            // leaves the command with no parameters.
            switch (optType) {
                case SqlCommandOptEnum.InsertOpt:
                    this.AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    this.AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    this.AddParameter_Delete(objSqlCommand);
                    break;
            }
        }
        private void AddParameter_Insert(SqlCommand objSqlCommand) {
            // Each parameter's SourceColumn names the DataTable column it reads from, so a data
            // adapter fills the value from each row as it saves it. A parameter name must match
            // the one the stored procedure declares, and a column name must exist in
            // V_Cust_VisitCust.
            SqlParameterCollection param = objSqlCommand.Parameters;

            // No @RowID is sent on insert, so the ADD procedure receives every column except the
            // row identifier.
            param.Add(new SqlParameter("@SellManID", DbType.AnsiString));
            param["@SellManID"].SourceColumn = "SellManID";
            param.Add(new SqlParameter("@Cust_Code", DbType.AnsiString));
            param["@Cust_Code"].SourceColumn = "Cust_Code";
            param.Add(new SqlParameter("@Chat_Way", DbType.AnsiString));
            param["@Chat_Way"].SourceColumn = "Chat_Way";
            param.Add(new SqlParameter("@TEL", DbType.AnsiString));
            param["@TEL"].SourceColumn = "TEL";
            param.Add(new SqlParameter("@Cust_Email", DbType.AnsiString));
            param["@Cust_Email"].SourceColumn = "Cust_Email";
            param.Add(new SqlParameter("@VisitCourse", DbType.AnsiString));
            param["@VisitCourse"].SourceColumn = "VisitCourse";
            param.Add(new SqlParameter("@VisitResult", DbType.AnsiString));
            param["@VisitResult"].SourceColumn = "VisitResult";
            param.Add(new SqlParameter("@OperationAttentions", DbType.AnsiString));
            param["@OperationAttentions"].SourceColumn = "OperationAttentions";
            param.Add(new SqlParameter("@BalanceAttentions", DbType.AnsiString));
            param["@BalanceAttentions"].SourceColumn = "BalanceAttentions";
            param.Add(new SqlParameter("@AccompanyMan", DbType.AnsiString));
            param["@AccompanyMan"].SourceColumn = "AccompanyMan";
            param.Add(new SqlParameter("@VisitMan", DbType.AnsiString));
            param["@VisitMan"].SourceColumn = "VisitMan";
            param.Add(new SqlParameter("@VisitMan_Department", DbType.AnsiString));
            param["@VisitMan_Department"].SourceColumn = "VisitMan_Department";
            param.Add(new SqlParameter("@VisitMan_Headship", DbType.AnsiString));
            param["@VisitMan_Headship"].SourceColumn = "VisitMan_Headship";
            param.Add(new SqlParameter("@Company_Products_PPT", DbType.AnsiString));
            param["@Company_Products_PPT"].SourceColumn = "Company_Products_PPT";
            param.Add(new SqlParameter("@Prices_system", DbType.AnsiString));
            param["@Prices_system"].SourceColumn = "Prices_system";
            param.Add(new SqlParameter("@Company_Brochures", DbType.AnsiString));
            param["@Company_Brochures"].SourceColumn = "Company_Brochures";
            param.Add(new SqlParameter("@Company_Notebook", DbType.AnsiString));
            param["@Company_Notebook"].SourceColumn = "Company_Notebook";
            param.Add(new SqlParameter("@Desk_calendar", DbType.AnsiString));
            param["@Desk_calendar"].SourceColumn = "Desk_calendar";
            param.Add(new SqlParameter("@Other", DbType.AnsiString));
            param["@Other"].SourceColumn = "Other";
            param.Add(new SqlParameter("@Cust_Demand", DbType.AnsiString));
            param["@Cust_Demand"].SourceColumn = "Cust_Demand";
            param.Add(new SqlParameter("@CustAddress", DbType.AnsiString));
            param["@CustAddress"].SourceColumn = "CustAddress";
            param.Add(new SqlParameter("@VisitWhys", DbType.AnsiString));
            param["@VisitWhys"].SourceColumn = "VisitWhys";
            param.Add(new SqlParameter("@CustOpinion", DbType.AnsiString));
            param["@CustOpinion"].SourceColumn = "CustOpinion";
            // VisitDate, Track_Date, RecordDate and ModifyDate are the list's date columns; all
            // other parameters carry text.
            param.Add(new SqlParameter("@VisitDate", DbType.DateTime));
            param["@VisitDate"].SourceColumn = "VisitDate";
            param.Add(new SqlParameter("@Track_Date", DbType.DateTime));
            param["@Track_Date"].SourceColumn = "Track_Date";
            param.Add(new SqlParameter("@Track_Way", DbType.AnsiString));
            param["@Track_Way"].SourceColumn = "Track_Way";
            param.Add(new SqlParameter("@Track_Results", DbType.AnsiString));
            param["@Track_Results"].SourceColumn = "Track_Results";
            param.Add(new SqlParameter("@Remark", DbType.AnsiString));
            param["@Remark"].SourceColumn = "Remark";
            param.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            param["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            param.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            param["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            param.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            param["@Recorder"].SourceColumn = "Recorder";
            param.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            param["@RecordDate"].SourceColumn = "RecordDate";
            param.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            param["@Modifier"].SourceColumn = "Modifier";
            param.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            param["@ModifyDate"].SourceColumn = "ModifyDate";

            // The last three parameters also appear at the end of the update list. A column added
            // to one list has to be added to the other and to both stored procedures.
            param.Add(new SqlParameter("@CompanyWebsite", DbType.AnsiString));
            param["@CompanyWebsite"].SourceColumn = "CompanyWebsite";

            param.Add(new SqlParameter("@CompanyProfile", DbType.AnsiString));
            param["@CompanyProfile"].SourceColumn = "CompanyProfile";

            param.Add(new SqlParameter("@IsSuperaddition", DbType.AnsiString));
            param["@IsSuperaddition"].SourceColumn = "IsSuperaddition";

        }
        private void AddParameter_Update(SqlCommand objSqlCommand) {
            SqlParameterCollection param = objSqlCommand.Parameters;
            // RowID is the key the update and delete procedures use to locate the record, so the
            // table must carry it for any row that is not new.
            param.Add(new SqlParameter("@RowID", DbType.Decimal));
            param["@RowID"].SourceColumn = "RowID";

            param.Add(new SqlParameter("@SellManID", DbType.AnsiString));
            param["@SellManID"].SourceColumn = "SellManID";
            param.Add(new SqlParameter("@Cust_Code", DbType.AnsiString));
            param["@Cust_Code"].SourceColumn = "Cust_Code";
            param.Add(new SqlParameter("@Chat_Way", DbType.AnsiString));
            param["@Chat_Way"].SourceColumn = "Chat_Way";
            param.Add(new SqlParameter("@TEL", DbType.AnsiString));
            param["@TEL"].SourceColumn = "TEL";
            param.Add(new SqlParameter("@Cust_Email", DbType.AnsiString));
            param["@Cust_Email"].SourceColumn = "Cust_Email";
            param.Add(new SqlParameter("@VisitCourse", DbType.AnsiString));
            param["@VisitCourse"].SourceColumn = "VisitCourse";
            param.Add(new SqlParameter("@VisitResult", DbType.AnsiString));
            param["@VisitResult"].SourceColumn = "VisitResult";
            param.Add(new SqlParameter("@OperationAttentions", DbType.AnsiString));
            param["@OperationAttentions"].SourceColumn = "OperationAttentions";
            param.Add(new SqlParameter("@BalanceAttentions", DbType.AnsiString));
            param["@BalanceAttentions"].SourceColumn = "BalanceAttentions";
            param.Add(new SqlParameter("@AccompanyMan", DbType.AnsiString));
            param["@AccompanyMan"].SourceColumn = "AccompanyMan";
            param.Add(new SqlParameter("@VisitMan", DbType.AnsiString));
            param["@VisitMan"].SourceColumn = "VisitMan";
            param.Add(new SqlParameter("@VisitMan_Department", DbType.AnsiString));
            param["@VisitMan_Department"].SourceColumn = "VisitMan_Department";
            param.Add(new SqlParameter("@VisitMan_Headship", DbType.AnsiString));
            param["@VisitMan_Headship"].SourceColumn = "VisitMan_Headship";
            param.Add(new SqlParameter("@Company_Products_PPT", DbType.AnsiString));
            param["@Company_Products_PPT"].SourceColumn = "Company_Products_PPT";
            param.Add(new SqlParameter("@Prices_system", DbType.AnsiString));
            param["@Prices_system"].SourceColumn = "Prices_system";
            param.Add(new SqlParameter("@Company_Brochures", DbType.AnsiString));
            param["@Company_Brochures"].SourceColumn = "Company_Brochures";
            param.Add(new SqlParameter("@Company_Notebook", DbType.AnsiString));
            param["@Company_Notebook"].SourceColumn = "Company_Notebook";
            param.Add(new SqlParameter("@Desk_calendar", DbType.AnsiString));
            param["@Desk_calendar"].SourceColumn = "Desk_calendar";
            param.Add(new SqlParameter("@Other", DbType.AnsiString));
            param["@Other"].SourceColumn = "Other";
            param.Add(new SqlParameter("@Cust_Demand", DbType.AnsiString));
            param["@Cust_Demand"].SourceColumn = "Cust_Demand";
            param.Add(new SqlParameter("@CustAddress", DbType.AnsiString));
            param["@CustAddress"].SourceColumn = "CustAddress";
            param.Add(new SqlParameter("@VisitWhys", DbType.AnsiString));
            param["@VisitWhys"].SourceColumn = "VisitWhys";
            param.Add(new SqlParameter("@CustOpinion", DbType.AnsiString));
            param["@CustOpinion"].SourceColumn = "CustOpinion";
            param.Add(new SqlParameter("@VisitDate", DbType.DateTime));
            param["@VisitDate"].SourceColumn = "VisitDate";
            param.Add(new SqlParameter("@Track_Date", DbType.DateTime));
            param["@Track_Date"].SourceColumn = "Track_Date";
            param.Add(new SqlParameter("@Track_Way", DbType.AnsiString));
            param["@Track_Way"].SourceColumn = "Track_Way";
            param.Add(new SqlParameter("@Track_Results", DbType.AnsiString));
            param["@Track_Results"].SourceColumn = "Track_Results";
            param.Add(new SqlParameter("@Remark", DbType.AnsiString));
            param["@Remark"].SourceColumn = "Remark";
            param.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            param["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            param.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            param["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            param.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            param["@Recorder"].SourceColumn = "Recorder";
            param.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            param["@RecordDate"].SourceColumn = "RecordDate";
            param.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            param["@Modifier"].SourceColumn = "Modifier";
            param.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            param["@ModifyDate"].SourceColumn = "ModifyDate";

            param.Add(new SqlParameter("@CompanyWebsite", DbType.AnsiString));
            param["@CompanyWebsite"].SourceColumn = "CompanyWebsite";

            param.Add(new SqlParameter("@CompanyProfile", DbType.AnsiString));
            param["@CompanyProfile"].SourceColumn = "CompanyProfile";

            param.Add(new SqlParameter("@IsSuperaddition", DbType.AnsiString));
            param["@IsSuperaddition"].SourceColumn = "IsSuperaddition";

        }
        private void AddParameter_Delete(SqlCommand objSqlCommand) {
            // Deleting needs only the row identifier, so no other column is sent.
            SqlParameterCollection param = objSqlCommand.Parameters;
            param.Add(new SqlParameter("@RowID", DbType.Decimal));
            param["@RowID"].SourceColumn = "RowID";
        }
        #endregion
    }
}
#endregion
