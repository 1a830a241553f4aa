/*
 * Reads and writes customer signing contract records. Reads query the V_CustSignContract view,
 * either as one full query built from a caller-supplied condition or through the shared pagination
 * helper; a separate query loads the child company list. Writes merge a changed DataSet into the
 * typed contract dataset inside a transaction. They then pass its table to the inherited DBUpdate
 * with three stored procedure commands, one per operation value: insert, update and delete.
 * AddCommandParam overrides a base class member and adds, per operation type, the parameter set
 * that matches those three procedures.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using MODEL.PublicControl;
using SoftSales.DAL.PublicControl;

namespace DAL
{
    /// <summary>
    /// DBUpdate and InitSqlSPCommand are called unqualified below and come from CommonClass.
    /// </summary>
    public class DALCustSignContract:CommonClass
    {
        /// <summary>
        /// Returns contract rows either as one full set or as one page, as chosen by
        /// parameter.IsNotPagination. parameter must not be null, because IsNotPagination is read
        /// before anything else.
        /// </summary>
        public DataSet SelectCustSignContract(SelectPaginationParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {

                if (parameter.IsNotPagination)
                {
                    DataAccessBase dataAccesses = new DataAccessBase();
                    SqlCommand sqlCommand = new SqlCommand();
                    // The fixed WHERE 1=1 lets StrSqlSelectCondition be appended as is, so the
                    // condition must start with a space and a conjunction. For " AND
                    // CustCode='C01'" the command becomes SELECT * FROM V_CustSignContract WHERE
                    // 1=1  AND CustCode='C01' ORDER BY RowID.
                    String backDeliverySql = "SELECT * FROM V_CustSignContract WHERE 1=1 ";
                    if (parameter != null)
                    {
                        backDeliverySql += parameter.StrSqlSelectCondition;
                    }
                    // Ordering by RowID gives the unpaged result a fixed row order.
                    sqlCommand.CommandText = backDeliverySql+" ORDER BY RowID";  
                    sqlCommand.CommandType = CommandType.Text;
                    String[] backDeliveryTables = { "V_CustSignContract" };

                    //查询
                    ds.Merge(dataAccesses.SelectDataSet(sqlCommand, backDeliveryTables));
                }
                else
                {
                    // Both table names are written onto the caller's own parameter object before
                    // paging, so the caller sees the change afterwards.
                    parameter.StrTableName = "V_CustSignContract";
                    parameter.StrDsTablename = "V_CustSignContract";
                    ds.Merge(DataAccessBase.SelectPagination(parameter));
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;

           
        }

        /// <summary>
        /// 查询客户签约信息
        /// </summary>
        /// <param name="parameter">查询条件参数</param>
        /// <returns></returns>
        public DataSet SelectCustSignContractInfo(InputSelectParameter parameter)
        {
            DataSet ds = new DataSet();
            try
            {
                DataAccessBase dataAccesses = new DataAccessBase();
                SqlCommand sqlCommand = new SqlCommand();
                //设置SQL语句
                String selectText = "select * from V_CustSignContract where 1=1 ";
                // Unlike SelectCustSignContract, the condition is appended only when it is
                // non-null and not blank. No ORDER BY is added, so row order is whatever the
                // database returns.
                if (parameter.StrSqlSelectCondition != null && !parameter.StrSqlSelectCondition.Trim().Equals(""))
                    selectText += parameter.StrSqlSelectCondition;
                sqlCommand.CommandText = selectText;
                sqlCommand.CommandType = CommandType.Text;
                String[] tables = { "V_CustSignContract" };

                //查询
                ds.Merge(dataAccesses.SelectDataSet(sqlCommand, tables));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }


        /// <summary>
        /// 查询子订公司（营运系统中的我方公司）
        /// </summary>
        /// <returns></returns>
        public DataSetUseCompanyChild SelectUseCompanyChild()
        {
            try
            {
                DataSetUseCompanyChild ds = new DataSetUseCompanyChild();
                DataAccessBase dataBase = new DataAccessBase();
                string strSQL = "select * from T_sysUseCompany_Child";
                // The typed table's own name is passed so that Merge, which matches tables by
                // name, puts the rows into T_sysUseCompany_Child.
                ds.Merge(dataBase.ExecuteDataSet(strSQL, ds.T_sysUseCompany_Child.TableName));
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 更新客户签约信息
        /// </summary>
        /// <param name="dataSet">客户签约信息更新数据集</param>
        /// <returns>更新成功返回null，失败抛出异常</returns>
        public DataSetCustSignContract UpdateCustSignContract(DataSet dataSet)
        {

            //数据集转换
            MODEL.DataSetCustSignContract returnDataSet = new DataSetCustSignContract();
            // Merge copies the caller's tables into the typed dataset by table name and keeps each
            // row's state. Only the table named V_CustSignContract is handed to UpdateInfo; any
            // other merged table is not written.
            returnDataSet.Merge(dataSet);
            
            //启动事务
            SqlTransaction tran= null ;
            SqlConnection conn= new SqlConnection ();
            try
            {
                conn.ConnectionString = Connecter.connectString ;
                if (conn.State != System .Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                // The transaction starts only after the connection is open. If Open throws, tran
                // stays null and the catch block skips the rollback.
                tran = conn.BeginTransaction();

                //客户签约信息更新
                using (tran)
                {
                    // A false result from UpdateInfo is turned into an exception, so it follows
                    // the same rollback path as any other failure.
                    if (!UpdateInfo(returnDataSet.V_CustSignContract))
                    {
                        throw (new Exception("客户签约信息更新失败！"));
                    }

                    //操作成功，提交事务
                    tran.Commit();

                    // Success is signalled by a null return; every failure surfaces as an
                    // exception instead.
                    return null;
                }
            }
            catch (Exception e)
            {
                // After Commit, or after the using block has disposed the transaction (which rolls
                // back uncommitted work), its Connection is null. This check therefore skips
                // Rollback on a transaction that has already ended.
                if (tran != null && tran.Connection != null)
                {
                    tran.Rollback();
                }
                throw e;
            }
            finally
            {
                if (conn != null)
                {
                    // Runs on both success and failure, after the commit or rollback has finished.
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 根据不同的操作执行不同的操作
        /// </summary>
        /// <param name="dt">传入的修改后的数据集</param>
        /// <returns>操作成功返回true并更新数据集</returns>
        private bool UpdateInfo(DataTable dt)
        {
            // Three stored procedure commands are built fresh on each call, each tagged with its
            // insert, update or delete operation value. DBUpdate's boolean result is returned
            // unchanged to UpdateCustSignContract.
            return DBUpdate(dt
              , InitSqlSPCommand("P_custSignContract_ADD", SqlCommandOptEnum.InsertOpt)
              , InitSqlSPCommand("P_custSignContract_Update", SqlCommandOptEnum.UpdateOpt)
              , InitSqlSPCommand("P_custSignContract_Delete", SqlCommandOptEnum.DeleteOpt));
        }
        /// <summary>
        /// 添加命令参数
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand对象</param>
        /// <param name="optType">SqlCommand对象作用</param>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Any operation value other than insert, update or delete matches no case and leaves
            // the command without parameters.
            switch (optType)
            {
                case SqlCommandOptEnum.InsertOpt:
                    AddParameter_Insert(objSqlCommand);
                    break;
                case SqlCommandOptEnum.UpdateOpt:
                    AddParameter_Update(objSqlCommand);
                    break;
                case SqlCommandOptEnum.DeleteOpt:
                    AddParameter_Delete(objSqlCommand);
                    break;
            }
        }

        
        /// <summary>
        /// 增加Insert命令参数
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand对象</param>
        private void AddParameter_Insert(SqlCommand objSqlCommand)
        {
            // Each parameter's SourceColumn names the DataTable column whose value is read from
            // the row being written. Parameter and column names here must therefore match the
            // stored procedure and the V_CustSignContract table exactly, including spellings such
            // as EndDatge and Remrk.
            SqlParameterCollection objSqlParameters = objSqlCommand.Parameters;
            // Insert sends no RowID; apart from that, its list is the same as the update list
            // below.
            objSqlParameters.Add(new SqlParameter("@CustCode", DbType.AnsiString));
            objSqlParameters["@CustCode"].SourceColumn = "CustCode";

            objSqlParameters.Add(new SqlParameter("@ContractVer", DbType.AnsiString));
            objSqlParameters["@ContractVer"].SourceColumn = "ContractVer";

            objSqlParameters.Add(new SqlParameter("@ChildCompanyCode", DbType.AnsiString));
            objSqlParameters["@ChildCompanyCode"].SourceColumn = "ChildCompanyCode";

            objSqlParameters.Add(new SqlParameter("@IsSign", DbType.AnsiString));
            objSqlParameters["@IsSign"].SourceColumn = "IsSign";

            objSqlParameters.Add(new SqlParameter("@PayLimit", DbType.AnsiString));
            objSqlParameters["@PayLimit"].SourceColumn = "PayLimit";

            objSqlParameters.Add(new SqlParameter("@StartDate", DbType.DateTime));
            objSqlParameters["@StartDate"].SourceColumn = "StartDate";

            objSqlParameters.Add(new SqlParameter("@EndDatge", DbType.DateTime));
            objSqlParameters["@EndDatge"].SourceColumn = "EndDatge";

            objSqlParameters.Add(new SqlParameter("@DelayReason", DbType.AnsiString));
            objSqlParameters["@DelayReason"].SourceColumn = "DelayReason";

            objSqlParameters.Add(new SqlParameter("@Remrk", DbType.AnsiString));
            objSqlParameters["@Remrk"].SourceColumn = "Remrk";

            objSqlParameters.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            objSqlParameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";

            objSqlParameters.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            objSqlParameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";

            objSqlParameters.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            objSqlParameters["@RecordDate"].SourceColumn = "RecordDate";

            objSqlParameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            objSqlParameters["@Recorder"].SourceColumn = "Recorder";

            objSqlParameters.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            objSqlParameters["@Modifier"].SourceColumn = "Modifier";

            objSqlParameters.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            objSqlParameters["@ModifyDate"].SourceColumn = "ModifyDate";

        }

      
        /// <summary>
        /// 增加Update命令参数
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand对象</param>
        private void AddParameter_Update(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objSqlParameters = objSqlCommand.Parameters;
            // RowID, sent as Decimal, comes first on update and is also the only parameter the
            // delete command carries; the remaining parameters repeat the insert list.
            objSqlParameters.Add(new SqlParameter("@RowID", DbType.Decimal));
            objSqlParameters["@RowID"].SourceColumn = "RowID";

            objSqlParameters.Add(new SqlParameter("@CustCode", DbType.AnsiString));
            objSqlParameters["@CustCode"].SourceColumn = "CustCode";

            objSqlParameters.Add(new SqlParameter("@ContractVer", DbType.AnsiString));
            objSqlParameters["@ContractVer"].SourceColumn = "ContractVer";

            objSqlParameters.Add(new SqlParameter("@ChildCompanyCode", DbType.AnsiString));
            objSqlParameters["@ChildCompanyCode"].SourceColumn = "ChildCompanyCode";

            objSqlParameters.Add(new SqlParameter("@IsSign", DbType.AnsiString));
            objSqlParameters["@IsSign"].SourceColumn = "IsSign";

            objSqlParameters.Add(new SqlParameter("@PayLimit", DbType.AnsiString));
            objSqlParameters["@PayLimit"].SourceColumn = "PayLimit";

            objSqlParameters.Add(new SqlParameter("@StartDate", DbType.DateTime));
            objSqlParameters["@StartDate"].SourceColumn = "StartDate";

            objSqlParameters.Add(new SqlParameter("@EndDatge", DbType.DateTime));
            objSqlParameters["@EndDatge"].SourceColumn = "EndDatge";

            objSqlParameters.Add(new SqlParameter("@DelayReason", DbType.AnsiString));
            objSqlParameters["@DelayReason"].SourceColumn = "DelayReason";

            objSqlParameters.Add(new SqlParameter("@Remrk", DbType.AnsiString));
            objSqlParameters["@Remrk"].SourceColumn = "Remrk";

            objSqlParameters.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            objSqlParameters["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";

            objSqlParameters.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            objSqlParameters["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";

            objSqlParameters.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            objSqlParameters["@RecordDate"].SourceColumn = "RecordDate";

            objSqlParameters.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            objSqlParameters["@Recorder"].SourceColumn = "Recorder";

            objSqlParameters.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            objSqlParameters["@Modifier"].SourceColumn = "Modifier";

            objSqlParameters.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            objSqlParameters["@ModifyDate"].SourceColumn = "ModifyDate";

        }

       
        /// <summary>
        /// 增加Delete操作命令参数
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand对象</param>
        private void AddParameter_Delete(SqlCommand objSqlCommand)
        {
            SqlParameterCollection objSqlParameters = objSqlCommand.Parameters;
            // Delete sends only RowID, so the procedure has nothing but that key to find the row.
            objSqlParameters.Add(new SqlParameter("@RowID", DbType.Decimal));
            objSqlParameters["@RowID"].SourceColumn = "RowID";
        }




    }
}
