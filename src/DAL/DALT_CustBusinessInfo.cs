using System;

using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    using System;
    using System.Data.SqlClient;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;  //企业库
    using SortOrd = System.String;
    using MODEL;
    using System.Reflection.Emit;
    using System.Data;

    /// <summary>
    /// Data access for customer business records. Row changes are written through stored procedures
    /// rather than direct SQL.
    /// </summary>
    public class DALT_CustBusinessInfo : CommonClass
    {

        /// <summary>
        /// Called for each command that InitSqlSPCommand builds. The option decides which parameter
        /// set goes on it. Any other option leaves the command with no parameters.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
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
        /// Saves the pending changes in the table and returns the result of DBAdapterUpdate. The
        /// table must hold the columns named as SourceColumn below, or the adapter cannot fill
        /// those parameters.
        /// </summary>
        public bool UpdateT_CustBusinessInfo(DataTable dt)
        {
            bool isupdate = false;

            // One adapter pass sends each row by its state: added rows to the insert procedure,
            // modified rows to the update procedure, deleted rows to the delete procedure. Rows
            // left unchanged are not sent.
            isupdate = DBAdapterUpdate(
                dt,
                InitSqlSPCommand("P_CustBusinessInfo_ADD_new ", SqlCommandOptEnum.InsertOpt),
                InitSqlSPCommand("P_CustBusinessInfo_Update_new ", SqlCommandOptEnum.UpdateOpt),
                InitSqlSPCommand("P_CustBusinessInfo_Delete_new", SqlCommandOptEnum.DeleteOpt));

            return isupdate;
        }

        //Insert
        public void AddParameter_Insert(System.Data.SqlClient.SqlCommand commandInsert)
        {
            System.Data.SqlClient.SqlParameterCollection sqlParameters1 = commandInsert.Parameters;


            //设置参数值
            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Cust_Code", System.Data.DbType.AnsiString));
            sqlParameters1["@Cust_Code"].SourceColumn = "Cust_Code";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@BusinessUserName", System.Data.DbType.AnsiString));
            sqlParameters1["@BusinessUserName"].SourceColumn = "BusinessUserName";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Business_Name", System.Data.DbType.AnsiString));
            sqlParameters1["@Business_Name"].SourceColumn = "Business_Name";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Business_Type", System.Data.DbType.AnsiString));
            sqlParameters1["@Business_Type"].SourceColumn = "Business_Type";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@OperationArea", System.Data.DbType.AnsiString));
            sqlParameters1["@OperationArea"].SourceColumn = "OperationArea";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@enddate", System.Data.DbType.DateTime));
            sqlParameters1["@enddate"].SourceColumn = "enddate";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Startdate", System.Data.DbType.DateTime));
            sqlParameters1["@Startdate"].SourceColumn = "Startdate";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@status", System.Data.DbType.Int32));
            sqlParameters1["@status"].SourceColumn = "status";
        }

        //Update
        public void AddParameter_Update(System.Data.SqlClient.SqlCommand commandUpdate)
        {
            System.Data.SqlClient.SqlParameterCollection sqlParameters1 = commandUpdate.Parameters;

            //设置参数值
            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@RowID", System.Data.DbType.Int32));
            sqlParameters1["@RowID"].SourceColumn = "RowID";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Cust_Code", System.Data.DbType.AnsiString));
            sqlParameters1["@Cust_Code"].SourceColumn = "Cust_Code";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@BusinessUserName", System.Data.DbType.AnsiString));
            sqlParameters1["@BusinessUserName"].SourceColumn = "BusinessUserName";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Business_Name", System.Data.DbType.AnsiString));
            sqlParameters1["@Business_Name"].SourceColumn = "Business_Name";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Business_Type", System.Data.DbType.AnsiString));
            sqlParameters1["@Business_Type"].SourceColumn = "Business_Type";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@OperationArea", System.Data.DbType.AnsiString));
            sqlParameters1["@OperationArea"].SourceColumn = "OperationArea";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@enddate", System.Data.DbType.DateTime));
            sqlParameters1["@enddate"].SourceColumn = "enddate";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@Startdate", System.Data.DbType.DateTime));
            sqlParameters1["@Startdate"].SourceColumn = "Startdate";

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@status", System.Data.DbType.Int32));
            sqlParameters1["@status"].SourceColumn = "status";
        }

        /// <summary>
        /// A delete only needs the row key. It is bound to RowID, and the adapter reads it from the
        /// deleted row's original values.
        /// </summary>
        public void AddParameter_Delete(SqlCommand commandDelete)
        {
            System.Data.SqlClient.SqlParameterCollection sqlParameters1 = commandDelete.Parameters;

            sqlParameters1.Add(new System.Data.SqlClient.SqlParameter("@RowID", System.Data.DbType.Int32));
            sqlParameters1["@RowID"].SourceColumn = "RowID";
        }
    }
}
