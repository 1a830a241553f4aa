/*
 * Saves customer business-info rows from a DataTable to SQL Server through three stored
 * procedures, one each for insert, update and delete. UpdateT_CustBusinessInfo builds the three
 * commands with the base class and passes them with the table to DBAdapterUpdate. AddCommandParam
 * picks which parameter set a command gets, and each AddParameter method binds stored-procedure
 * parameters to DataTable columns by name.
 */
using System;

using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    using System;
    using System.Data.SqlClient;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;  //企业库
    using MODEL;
    using System.Data;

    /// <summary>
    /// Data access for customer business-info records, built on CommonClass helpers for command
    /// setup and adapter updates.
    /// </summary>
    public class DALT_CustBusinessInfo : CommonClass
    {

        /// <summary>
        /// Adds the parameter set that matches the operation type; any other value of optType
        /// leaves the command with no parameters.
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
        /// Returns the bool that DBAdapterUpdate gives back for persisting the table's pending row
        /// changes.
        /// </summary>
        public bool UpdateT_CustBusinessInfo(DataTable dt)
        {
            // Each command is tagged with its operation type so that it can receive the matching
            // parameters from AddCommandParam.
            return DBAdapterUpdate(
                dt,
                InitSqlSPCommand("P_CustBusinessInfo_ADD_new ", SqlCommandOptEnum.InsertOpt),
                InitSqlSPCommand("P_CustBusinessInfo_Update_new ", SqlCommandOptEnum.UpdateOpt),
                InitSqlSPCommand("P_CustBusinessInfo_Delete_new", SqlCommandOptEnum.DeleteOpt));
        }

        //Insert
        public void AddParameter_Insert(System.Data.SqlClient.SqlCommand commandInsert)
        {
            // Insert has no @RowID parameter, so the row identifier is never sent when a row is
            // added.
            System.Data.SqlClient.SqlParameterCollection sqlParameters = commandInsert.Parameters;


            //设置参数值
            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Cust_Code", System.Data.DbType.AnsiString));
            // SourceColumn ties the parameter to the row column of that name, so during an adapter
            // update each row's value fills the parameter; renaming a table column breaks this
            // binding.
            sqlParameters["@Cust_Code"].SourceColumn = "Cust_Code";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@BusinessUserName", System.Data.DbType.AnsiString));
            sqlParameters["@BusinessUserName"].SourceColumn = "BusinessUserName";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Business_Name", System.Data.DbType.AnsiString));
            sqlParameters["@Business_Name"].SourceColumn = "Business_Name";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Business_Type", System.Data.DbType.AnsiString));
            sqlParameters["@Business_Type"].SourceColumn = "Business_Type";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@OperationArea", System.Data.DbType.AnsiString));
            sqlParameters["@OperationArea"].SourceColumn = "OperationArea";

            // The date parameters bind to the lowercase "enddate" and the mixed-case "Startdate"
            // columns, and these names must match the table's column names.
            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@enddate", System.Data.DbType.DateTime));
            sqlParameters["@enddate"].SourceColumn = "enddate";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Startdate", System.Data.DbType.DateTime));
            sqlParameters["@Startdate"].SourceColumn = "Startdate";

            // @status is the last parameter added in both the insert and update sets.
            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@status", System.Data.DbType.Int32));
            sqlParameters["@status"].SourceColumn = "status";
        }

        //Update
        public void AddParameter_Update(System.Data.SqlClient.SqlCommand commandUpdate)
        {
            // Update uses the same bindings as insert, plus @RowID, which tells the procedure
            // which existing row to change.
            System.Data.SqlClient.SqlParameterCollection sqlParameters = commandUpdate.Parameters;

            //设置参数值
            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@RowID", System.Data.DbType.Int32));
            // RowID is bound by SourceColumn like the other fields, so it is read from each
            // changed row that is sent to the update procedure.
            sqlParameters["@RowID"].SourceColumn = "RowID";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Cust_Code", System.Data.DbType.AnsiString));
            sqlParameters["@Cust_Code"].SourceColumn = "Cust_Code";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@BusinessUserName", System.Data.DbType.AnsiString));
            sqlParameters["@BusinessUserName"].SourceColumn = "BusinessUserName";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Business_Name", System.Data.DbType.AnsiString));
            sqlParameters["@Business_Name"].SourceColumn = "Business_Name";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Business_Type", System.Data.DbType.AnsiString));
            sqlParameters["@Business_Type"].SourceColumn = "Business_Type";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@OperationArea", System.Data.DbType.AnsiString));
            sqlParameters["@OperationArea"].SourceColumn = "OperationArea";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@enddate", System.Data.DbType.DateTime));
            sqlParameters["@enddate"].SourceColumn = "enddate";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@Startdate", System.Data.DbType.DateTime));
            sqlParameters["@Startdate"].SourceColumn = "Startdate";

            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@status", System.Data.DbType.Int32));
            sqlParameters["@status"].SourceColumn = "status";
        }

        /// <summary>
        /// Delete sends only the row key, since the procedure needs nothing else to find the row.
        /// </summary>
        public void AddParameter_Delete(SqlCommand commandDelete)
        {
            System.Data.SqlClient.SqlParameterCollection sqlParameters = commandDelete.Parameters;

            // For a deleted row, the adapter reads RowID from the row as it was before deletion,
            // because a deleted row has no current values.
            sqlParameters.Add(new System.Data.SqlClient.SqlParameter("@RowID", System.Data.DbType.Int32));
            sqlParameters["@RowID"].SourceColumn = "RowID";
        }
    }
}
