/*
 * Saves the added, changed and deleted rows of a customer contact DataTable back to the database,
 * using three stored procedures. UpdateT_custExisting_Linkma creates one command per procedure
 * with the inherited InitSqlSPCommand, tagging each with an operation kind. It passes them with
 * the table to the inherited DBAdapterUpdate. The AddCommandParam override maps each operation
 * kind to one of the three AddParameter methods, which bind procedure parameters to DataTable
 * columns through SourceColumn. The instance holds no state of its own, so one object can serve
 * repeated updates.
 */
using System;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using System.Data;

/// <summary>
/// DALT_custExisting_Linkman 创建存储过程所需的参数增加语句.
/// </summary>
namespace DAL
{
    /// <summary>
    /// Declares no constructor, so construction runs CommonClass's parameterless constructor.
    /// </summary>
    public class DALT_custExisting_Linkman : CommonClass
    {
        #region "抽象方法继承实现"

        /// <summary>
        /// Adds parameters to the command it is given rather than returning a new one. Values other
        /// than InsertOpt, UpdateOpt and DeleteOpt match no case and leave the command unchanged.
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

        #endregion

        #region"DataBase Operation"
        /// <summary>
        /// Returns the result of DBAdapterUpdate for the whole table. Each procedure, all named
        /// with the _new suffix, is paired with the operation kind whose parameter list it expects.
        /// Pairing a name with the wrong kind would send one procedure another's parameters. Column
        /// names in the table must match the SourceColumn strings set below.
        /// </summary>
        public bool UpdateT_custExisting_Linkma(DataTable dt)
        {
            return DBAdapterUpdate(dt, InitSqlSPCommand("P_custExisting_Linkman_ADD_new", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_custExisting_Linkman_Update_new", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_custExisting_Linkman_Delete_new", SqlCommandOptEnum.DeleteOpt));
        }
        #endregion

        #region "Comomand Param"
        /// <summary>
        /// Binds twenty-one parameters, one per column of the same name, so the adapter fills them
        /// from each added row. RowID is absent. Recorder, RecordDate, Modifier and ModifyDate are
        /// read from the row like any other column, so nothing here stamps a user or a time: the
        /// procedure gets whatever the caller put in the DataTable.
        /// </summary>
        public void AddParameter_Insert(SqlCommand command)
        {
            SqlParameterCollection paramsInsert = command.Parameters;
            paramsInsert.Add(new SqlParameter("@Cust_Code", DbType.AnsiString));
            paramsInsert["@Cust_Code"].SourceColumn = "Cust_Code";
            paramsInsert.Add(new SqlParameter("@Linkman_Name", DbType.AnsiString));
            paramsInsert["@Linkman_Name"].SourceColumn = "Linkman_Name";
            paramsInsert.Add(new SqlParameter("@Linkman_Age", DbType.Decimal));
            paramsInsert["@Linkman_Age"].SourceColumn = "Linkman_Age";
            paramsInsert.Add(new SqlParameter("@Linkman_Gender", DbType.AnsiString));
            paramsInsert["@Linkman_Gender"].SourceColumn = "Linkman_Gender";
            paramsInsert.Add(new SqlParameter("@Native_Place", DbType.AnsiString));
            paramsInsert["@Native_Place"].SourceColumn = "Native_Place";
            paramsInsert.Add(new SqlParameter("@Linkman_Mobile", DbType.AnsiString));
            paramsInsert["@Linkman_Mobile"].SourceColumn = "Linkman_Mobile";
            paramsInsert.Add(new SqlParameter("@Education", DbType.AnsiString));
            paramsInsert["@Education"].SourceColumn = "Education";
            paramsInsert.Add(new SqlParameter("@Linkman_Department", DbType.AnsiString));
            paramsInsert["@Linkman_Department"].SourceColumn = "Linkman_Department";
            paramsInsert.Add(new SqlParameter("@Linkman_Headship", DbType.AnsiString));
            paramsInsert["@Linkman_Headship"].SourceColumn = "Linkman_Headship";
            paramsInsert.Add(new SqlParameter("@Link_Phone", DbType.AnsiString));
            paramsInsert["@Link_Phone"].SourceColumn = "Link_Phone";
            paramsInsert.Add(new SqlParameter("@Link_Fax", DbType.AnsiString));
            paramsInsert["@Link_Fax"].SourceColumn = "Link_Fax";
            paramsInsert.Add(new SqlParameter("@Link_Address", DbType.AnsiString));
            paramsInsert["@Link_Address"].SourceColumn = "Link_Address";
            paramsInsert.Add(new SqlParameter("@Link_Email", DbType.AnsiString));
            paramsInsert["@Link_Email"].SourceColumn = "Link_Email";
            paramsInsert.Add(new SqlParameter("@Marriaged", DbType.AnsiString));
            paramsInsert["@Marriaged"].SourceColumn = "Marriaged";
            paramsInsert.Add(new SqlParameter("@Remark", DbType.AnsiString));
            paramsInsert["@Remark"].SourceColumn = "Remark";
            // Both company codes come from the row itself here, whereas LogWriter takes its
            // company codes from the request header.
            paramsInsert.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            paramsInsert["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            paramsInsert.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            paramsInsert["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            paramsInsert.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            paramsInsert["@Recorder"].SourceColumn = "Recorder";
            paramsInsert.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            paramsInsert["@RecordDate"].SourceColumn = "RecordDate";
            paramsInsert.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            paramsInsert["@Modifier"].SourceColumn = "Modifier";
            paramsInsert.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            paramsInsert["@ModifyDate"].SourceColumn = "ModifyDate";
        }
        /// <summary>
        /// Repeats the twenty-one insert bindings and adds RowID first, so the update procedure
        /// gets the row's RowID together with every other column value.
        /// </summary>
        public void AddParameter_Update(SqlCommand command)
        {
            SqlParameterCollection paramsUpdate = command.Parameters;
            paramsUpdate.Add(new SqlParameter("@RowID", DbType.Decimal));
            paramsUpdate["@RowID"].SourceColumn = "RowID";
            paramsUpdate.Add(new SqlParameter("@Cust_Code", DbType.AnsiString));
            paramsUpdate["@Cust_Code"].SourceColumn = "Cust_Code";
            paramsUpdate.Add(new SqlParameter("@Linkman_Name", DbType.AnsiString));
            paramsUpdate["@Linkman_Name"].SourceColumn = "Linkman_Name";
            paramsUpdate.Add(new SqlParameter("@Linkman_Age", DbType.Decimal));
            paramsUpdate["@Linkman_Age"].SourceColumn = "Linkman_Age";
            paramsUpdate.Add(new SqlParameter("@Linkman_Gender", DbType.AnsiString));
            paramsUpdate["@Linkman_Gender"].SourceColumn = "Linkman_Gender";
            paramsUpdate.Add(new SqlParameter("@Native_Place", DbType.AnsiString));
            paramsUpdate["@Native_Place"].SourceColumn = "Native_Place";
            paramsUpdate.Add(new SqlParameter("@Linkman_Mobile", DbType.AnsiString));
            paramsUpdate["@Linkman_Mobile"].SourceColumn = "Linkman_Mobile";
            paramsUpdate.Add(new SqlParameter("@Education", DbType.AnsiString));
            paramsUpdate["@Education"].SourceColumn = "Education";
            paramsUpdate.Add(new SqlParameter("@Linkman_Department", DbType.AnsiString));
            paramsUpdate["@Linkman_Department"].SourceColumn = "Linkman_Department";
            paramsUpdate.Add(new SqlParameter("@Linkman_Headship", DbType.AnsiString));
            paramsUpdate["@Linkman_Headship"].SourceColumn = "Linkman_Headship";
            paramsUpdate.Add(new SqlParameter("@Link_Phone", DbType.AnsiString));
            paramsUpdate["@Link_Phone"].SourceColumn = "Link_Phone";
            paramsUpdate.Add(new SqlParameter("@Link_Fax", DbType.AnsiString));
            paramsUpdate["@Link_Fax"].SourceColumn = "Link_Fax";
            paramsUpdate.Add(new SqlParameter("@Link_Address", DbType.AnsiString));
            paramsUpdate["@Link_Address"].SourceColumn = "Link_Address";
            paramsUpdate.Add(new SqlParameter("@Link_Email", DbType.AnsiString));
            paramsUpdate["@Link_Email"].SourceColumn = "Link_Email";
            paramsUpdate.Add(new SqlParameter("@Marriaged", DbType.AnsiString));
            paramsUpdate["@Marriaged"].SourceColumn = "Marriaged";
            paramsUpdate.Add(new SqlParameter("@Remark", DbType.AnsiString));
            paramsUpdate["@Remark"].SourceColumn = "Remark";
            paramsUpdate.Add(new SqlParameter("@Operation_Company_Code", DbType.AnsiString));
            paramsUpdate["@Operation_Company_Code"].SourceColumn = "Operation_Company_Code";
            paramsUpdate.Add(new SqlParameter("@Sys_Company_Code", DbType.AnsiString));
            paramsUpdate["@Sys_Company_Code"].SourceColumn = "Sys_Company_Code";
            paramsUpdate.Add(new SqlParameter("@Recorder", DbType.AnsiString));
            paramsUpdate["@Recorder"].SourceColumn = "Recorder";
            paramsUpdate.Add(new SqlParameter("@RecordDate", DbType.DateTime));
            paramsUpdate["@RecordDate"].SourceColumn = "RecordDate";
            paramsUpdate.Add(new SqlParameter("@Modifier", DbType.AnsiString));
            paramsUpdate["@Modifier"].SourceColumn = "Modifier";
            paramsUpdate.Add(new SqlParameter("@ModifyDate", DbType.DateTime));
            paramsUpdate["@ModifyDate"].SourceColumn = "ModifyDate";
        }
        /// <summary>
        /// Only RowID is bound, so a deleted row needs nothing but that column's value.
        /// </summary>
        public void AddParameter_Delete(SqlCommand command)
        {
            SqlParameterCollection paramsDelete = command.Parameters;

            paramsDelete.Add(new SqlParameter("@RowID", DbType.Decimal));
            paramsDelete["@RowID"].SourceColumn = "RowID";
        }

        #endregion
    }
}
