/*
 * Writes the changes in a customer DataTable back to the database through three stored procedures,
 * one each for insert, update and delete. UpdateT_custExisting builds the three commands with
 * InitSqlSPCommand from CommonClass, pairing each procedure name with an operation value, and
 * hands them with the table to DBAdapterUpdate. AddCommandParam overrides the base hook and routes
 * an operation value to one of three methods, each adding one procedure's parameters. Each
 * parameter names a table column through SourceColumn, so its value is read from the row being
 * written rather than set in code.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
namespace Services.DAL
{
    /// <summary>
    /// Takes command creation and execution from CommonClass; this class only supplies the
    /// procedure names, in UpdateT_custExisting, and the parameter lists, through AddCommandParam.
    /// </summary>
    public class DALT_custExisting : CommonClass
    {
        
        #region AddCommandParam 通用命令生成块
        /// <summary>
        /// Chooses the parameter list from optType alone, and the procedure name the command was
        /// built for plays no part in that choice. A name paired with the wrong operation value
        /// therefore gets another operation's list. An operation value other than the three handled
        /// below leaves the command without any parameters, because the switch has no default
        /// branch.
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            switch ( optType )
            {
            // Insert is the only list that contains an output parameter, so it is the only branch
            // whose command is set up to return a value for a column.
            case SqlCommandOptEnum.InsertOpt:
                AddParameter_Insert(objSqlCommand);
                break;
            // Update sends the same columns as insert. The two differ only in how Cust_Code is
            // bound: as an output on insert, and as the row's original value on update.
            case SqlCommandOptEnum.UpdateOpt:
                AddParameter_Update(objSqlCommand);
                break;
            // Delete needs far fewer parameters than the other two operations, because its list
            // carries only the customer code.
            case SqlCommandOptEnum.DeleteOpt:
                AddParameter_Delete(objSqlCommand);
                break;
            }
            
        }
	#endregion

        
        #region Update 表数据方法块
        /// <summary>
        /// Returns whatever DBAdapterUpdate returns and adds no checks of its own, so a null or
        /// empty table reaches the base method unchanged.
        /// </summary>
        public bool UpdateT_custExisting( DataTable dt)
        {
            // Keep each procedure name next to its matching operation value, because
            // AddCommandParam looks only at the value. The arguments must also stay in insert,
            // update, delete order, which is the order DBAdapterUpdate takes them in.
            return DBAdapterUpdate(dt, InitSqlSPCommand("P_LatentCust_ADD_new", SqlCommandOptEnum.InsertOpt),
       InitSqlSPCommand("P_LatentCust_Update_new", SqlCommandOptEnum.UpdateOpt),
       InitSqlSPCommand("P_LatentCust_Delete_new", SqlCommandOptEnum.DeleteOpt));

        }
	#endregion

        #region 列指定生成参数块
        
        /// <summary>
        /// Adds the parameters for the insert procedure. Each name after the first must match a
        /// parameter the procedure declares, and each SourceColumn must name a column of the table
        /// given to UpdateT_custExisting. Every value is read from the row being written at the
        /// time of the write, and a DBNull in a column is sent as SQL NULL.
        /// </summary>
        public void  AddParameter_Insert(SqlCommand  commandInsert)
        {
        
            // @Cust_Code is output only. The procedure generates the customer code and passes it
            // back through this parameter into the row's Cust_Code column, so nothing from the row
            // is sent for it.
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Code",SqlDbType.VarChar));
            commandInsert.Parameters["@Cust_Code"].Direction=ParameterDirection.Output;
            commandInsert.Parameters["@Cust_Code"].SourceColumn="Cust_Code";
            // A variable-length output parameter needs a size so SqlClient can hold the returned
            // text. A code longer than 20 characters would come back cut to its first 20 before it
            // is copied into the row.
            commandInsert.Parameters["@Cust_Code"].Size=20;
            // The remaining parameters keep the default Input direction, so the procedure cannot
            // write anything back into these columns.
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Type",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Type"].SourceColumn="Cust_Type";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_BalanceType",DbType.AnsiString));
            commandInsert.Parameters["@Cust_BalanceType"].SourceColumn="Cust_BalanceType";
            // Cust_Name and the other text columns pass whatever string the row holds, including
            // an empty one, because this code does no trimming or validation.
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Name",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Name"].SourceColumn="Cust_Name";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Name_Eng",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Name_Eng"].SourceColumn="Cust_Name_Eng";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Name_Short",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Name_Short"].SourceColumn="Cust_Name_Short";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Name_Short_Eng",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Name_Short_Eng"].SourceColumn="Cust_Name_Short_Eng";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Address",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Address"].SourceColumn="Cust_Address";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Address_Eng",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Address_Eng"].SourceColumn="Cust_Address_Eng";
            commandInsert.Parameters.Add(new SqlParameter("@Legal_Person",DbType.AnsiString));
            commandInsert.Parameters["@Legal_Person"].SourceColumn="Legal_Person";
            commandInsert.Parameters.Add(new SqlParameter("@Link_Man",DbType.AnsiString));
            commandInsert.Parameters["@Link_Man"].SourceColumn="Link_Man";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Business_Enrol",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Business_Enrol"].SourceColumn="Cust_Business_Enrol";
            commandInsert.Parameters.Add(new SqlParameter("@Business_Check",DbType.AnsiString));
            commandInsert.Parameters["@Business_Check"].SourceColumn="Business_Check";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Bank",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Bank"].SourceColumn="Cust_Bank";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Bank_Eng",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Bank_Eng"].SourceColumn="Cust_Bank_Eng";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Bank_Address",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Bank_Address"].SourceColumn="Cust_Bank_Address";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Bank_Address_Eng",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Bank_Address_Eng"].SourceColumn="Cust_Bank_Address_Eng";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Bank_Code",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Bank_Code"].SourceColumn="Cust_Bank_Code";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Internet",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Internet"].SourceColumn="Cust_Internet";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Email",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Email"].SourceColumn="Cust_Email";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Phone",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Phone"].SourceColumn="Cust_Phone";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Fax",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Fax"].SourceColumn="Cust_Fax";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Post_Code",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Post_Code"].SourceColumn="Cust_Post_Code";
            
            // This list and the one in AddParameter_Update name the same columns in the same
            // order, apart from how Cust_Code is set up. A column added to one list is usually
            // needed in the other as well.
            commandInsert.Parameters.Add(new SqlParameter("@Cust_CIQ_Code",DbType.AnsiString));
            commandInsert.Parameters["@Cust_CIQ_Code"].SourceColumn="Cust_CIQ_Code";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_CIQ_Area",DbType.AnsiString));
            commandInsert.Parameters["@Cust_CIQ_Area"].SourceColumn="Cust_CIQ_Area";
            commandInsert.Parameters.Add(new SqlParameter("@CustCity",DbType.AnsiString));
            commandInsert.Parameters["@CustCity"].SourceColumn="CustCity";
            commandInsert.Parameters.Add(new SqlParameter("@CustState",DbType.AnsiString));
            commandInsert.Parameters["@CustState"].SourceColumn="CustState";
            commandInsert.Parameters.Add(new SqlParameter("@CustCountry",DbType.AnsiString));
            commandInsert.Parameters["@CustCountry"].SourceColumn="CustCountry";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Area",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Area"].SourceColumn="Cust_Area";
            // Cust_Area and Area_ID are both sent, but nothing here checks that the two agree.
            // Keeping them consistent is left to the row's contents or to the procedure.
            commandInsert.Parameters.Add(new SqlParameter("@Area_ID",DbType.Decimal));
            commandInsert.Parameters["@Area_ID"].SourceColumn="Area_ID";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_State",DbType.AnsiString));
            commandInsert.Parameters["@Cust_State"].SourceColumn="Cust_State";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Credit",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Credit"].SourceColumn="Cust_Credit";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Calling",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Calling"].SourceColumn="Cust_Calling";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Big",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Big"].SourceColumn="Cust_Big";
            commandInsert.Parameters.Add(new SqlParameter("@Cust_Kind",DbType.AnsiString));
            commandInsert.Parameters["@Cust_Kind"].SourceColumn="Cust_Kind";
            commandInsert.Parameters.Add(new SqlParameter("@System_State",DbType.AnsiString));
            commandInsert.Parameters["@System_State"].SourceColumn="System_State";
            commandInsert.Parameters.Add(new SqlParameter("@Relation_State",DbType.AnsiString));
            commandInsert.Parameters["@Relation_State"].SourceColumn="Relation_State";
            commandInsert.Parameters.Add(new SqlParameter("@Mostly_Product",DbType.AnsiString));
            commandInsert.Parameters["@Mostly_Product"].SourceColumn="Mostly_Product";
            commandInsert.Parameters.Add(new SqlParameter("@Operate_Condition",DbType.AnsiString));
            commandInsert.Parameters["@Operate_Condition"].SourceColumn="Operate_Condition";
            commandInsert.Parameters.Add(new SqlParameter("@Port_Condition",DbType.AnsiString));
            commandInsert.Parameters["@Port_Condition"].SourceColumn="Port_Condition";
            commandInsert.Parameters.Add(new SqlParameter("@Balance_Condition",DbType.AnsiString));
            commandInsert.Parameters["@Balance_Condition"].SourceColumn="Balance_Condition";
            commandInsert.Parameters.Add(new SqlParameter("@Main_Business_Man",DbType.AnsiString));
            commandInsert.Parameters["@Main_Business_Man"].SourceColumn="Main_Business_Man";
            commandInsert.Parameters.Add(new SqlParameter("@MainBusinessUserName",DbType.AnsiString));
            commandInsert.Parameters["@MainBusinessUserName"].SourceColumn="MainBusinessUserName";
            // Operation_Company_Code and Sys_Company_Code are read per row, like every other
            // column. One call can therefore write rows for different companies, each row with its
            // own codes.
            commandInsert.Parameters.Add(new SqlParameter("@Operation_Company_Code",DbType.AnsiString));
            commandInsert.Parameters["@Operation_Company_Code"].SourceColumn="Operation_Company_Code";
            commandInsert.Parameters.Add(new SqlParameter("@Sys_Company_Code",DbType.AnsiString));
            commandInsert.Parameters["@Sys_Company_Code"].SourceColumn="Sys_Company_Code";
            // Recorder, RecordDate, Modifier and ModifyDate are read from the row like any other
            // column, and nothing here sets a user or a time. The caller must fill them in before
            // the write if they are to carry values.
            commandInsert.Parameters.Add(new SqlParameter("@Recorder",DbType.AnsiString));
            commandInsert.Parameters["@Recorder"].SourceColumn="Recorder";
            commandInsert.Parameters.Add(new SqlParameter("@RecordDate",DbType.DateTime));
            commandInsert.Parameters["@RecordDate"].SourceColumn="RecordDate";
            commandInsert.Parameters.Add(new SqlParameter("@Modifier",DbType.AnsiString));
            commandInsert.Parameters["@Modifier"].SourceColumn="Modifier";
            commandInsert.Parameters.Add(new SqlParameter("@ModifyDate",DbType.DateTime));
            commandInsert.Parameters["@ModifyDate"].SourceColumn="ModifyDate";
            // IsCommission and CommissionDate are sent independently. A row with a flag but no
            // date sends NULL for the date without complaint here.
            commandInsert.Parameters.Add(new SqlParameter("@IsCommission",DbType.AnsiString));
            commandInsert.Parameters["@IsCommission"].SourceColumn="IsCommission";
            commandInsert.Parameters.Add(new SqlParameter("@CommissionDate",DbType.DateTime));
            commandInsert.Parameters["@CommissionDate"].SourceColumn="CommissionDate";
            // DeductScale is passed exactly as the row stores it, because this code does no
            // rounding or range check.
            commandInsert.Parameters.Add(new SqlParameter("@DeductScale",DbType.Decimal));
            commandInsert.Parameters["@DeductScale"].SourceColumn="DeductScale";
            commandInsert.Parameters.Add(new SqlParameter("@RepeatIsAuditing",DbType.AnsiString));
            commandInsert.Parameters["@RepeatIsAuditing"].SourceColumn="RepeatIsAuditing";
            commandInsert.Parameters.Add(new SqlParameter("@CurrencyType",DbType.AnsiString));
            commandInsert.Parameters["@CurrencyType"].SourceColumn="CurrencyType";
            // BalanceDays and AccountsDay close the list. A DBNull in either column is sent as
            // NULL, not as zero.
            commandInsert.Parameters.Add(new SqlParameter("@BalanceDays",DbType.Int32));
            commandInsert.Parameters["@BalanceDays"].SourceColumn="BalanceDays";
            commandInsert.Parameters.Add(new SqlParameter("@AccountsDay",DbType.Int32));
            commandInsert.Parameters["@AccountsDay"].SourceColumn="AccountsDay";
	}
        /// <summary>
        /// Builds the parameters for the update procedure. It uses the same columns as
        /// AddParameter_Insert, but here Cust_Code is an input. Every other column sends the row's
        /// current value, which is the default source version.
        /// </summary>
        public void  AddParameter_Update(SqlCommand  commandUpdate)
        {
        
            // The row's original Cust_Code is sent, so a row whose code was edited in the table is
            // matched by the code it was loaded with.
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Code",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Code"].SourceColumn="Cust_Code";
            // Example: for a row loaded with code A and then edited to code B, this parameter
            // sends A while the other columns send their edited values. B itself never reaches the
            // procedure through this parameter.
            commandUpdate.Parameters["@Cust_Code"].SourceVersion=DataRowVersion.Original;
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Type",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Type"].SourceColumn="Cust_Type";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_BalanceType",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_BalanceType"].SourceColumn="Cust_BalanceType";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Name",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Name"].SourceColumn="Cust_Name";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Name_Eng",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Name_Eng"].SourceColumn="Cust_Name_Eng";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Name_Short",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Name_Short"].SourceColumn="Cust_Name_Short";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Name_Short_Eng",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Name_Short_Eng"].SourceColumn="Cust_Name_Short_Eng";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Address",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Address"].SourceColumn="Cust_Address";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Address_Eng",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Address_Eng"].SourceColumn="Cust_Address_Eng";
            commandUpdate.Parameters.Add(new SqlParameter("@Legal_Person",DbType.AnsiString));
            commandUpdate.Parameters["@Legal_Person"].SourceColumn="Legal_Person";
            commandUpdate.Parameters.Add(new SqlParameter("@Link_Man",DbType.AnsiString));
            commandUpdate.Parameters["@Link_Man"].SourceColumn="Link_Man";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Business_Enrol",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Business_Enrol"].SourceColumn="Cust_Business_Enrol";
            commandUpdate.Parameters.Add(new SqlParameter("@Business_Check",DbType.AnsiString));
            commandUpdate.Parameters["@Business_Check"].SourceColumn="Business_Check";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Bank",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Bank"].SourceColumn="Cust_Bank";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Bank_Eng",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Bank_Eng"].SourceColumn="Cust_Bank_Eng";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Bank_Address",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Bank_Address"].SourceColumn="Cust_Bank_Address";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Bank_Address_Eng",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Bank_Address_Eng"].SourceColumn="Cust_Bank_Address_Eng";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Bank_Code",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Bank_Code"].SourceColumn="Cust_Bank_Code";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Internet",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Internet"].SourceColumn="Cust_Internet";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Email",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Email"].SourceColumn="Cust_Email";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Phone",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Phone"].SourceColumn="Cust_Phone";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Fax",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Fax"].SourceColumn="Cust_Fax";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Post_Code",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Post_Code"].SourceColumn="Cust_Post_Code";
            
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_CIQ_Code",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_CIQ_Code"].SourceColumn="Cust_CIQ_Code";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_CIQ_Area",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_CIQ_Area"].SourceColumn="Cust_CIQ_Area";
            commandUpdate.Parameters.Add(new SqlParameter("@CustCity",DbType.AnsiString));
            commandUpdate.Parameters["@CustCity"].SourceColumn="CustCity";
            commandUpdate.Parameters.Add(new SqlParameter("@CustState",DbType.AnsiString));
            commandUpdate.Parameters["@CustState"].SourceColumn="CustState";
            commandUpdate.Parameters.Add(new SqlParameter("@CustCountry",DbType.AnsiString));
            commandUpdate.Parameters["@CustCountry"].SourceColumn="CustCountry";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Area",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Area"].SourceColumn="Cust_Area";
            // Only columns named through SourceColumn are read from the row. An edited column
            // missing from this list would not reach the update procedure at all.
            commandUpdate.Parameters.Add(new SqlParameter("@Area_ID",DbType.Decimal));
            commandUpdate.Parameters["@Area_ID"].SourceColumn="Area_ID";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_State",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_State"].SourceColumn="Cust_State";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Credit",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Credit"].SourceColumn="Cust_Credit";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Calling",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Calling"].SourceColumn="Cust_Calling";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Big",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Big"].SourceColumn="Cust_Big";
            commandUpdate.Parameters.Add(new SqlParameter("@Cust_Kind",DbType.AnsiString));
            commandUpdate.Parameters["@Cust_Kind"].SourceColumn="Cust_Kind";
            commandUpdate.Parameters.Add(new SqlParameter("@System_State",DbType.AnsiString));
            commandUpdate.Parameters["@System_State"].SourceColumn="System_State";
            commandUpdate.Parameters.Add(new SqlParameter("@Relation_State",DbType.AnsiString));
            commandUpdate.Parameters["@Relation_State"].SourceColumn="Relation_State";
            commandUpdate.Parameters.Add(new SqlParameter("@Mostly_Product",DbType.AnsiString));
            commandUpdate.Parameters["@Mostly_Product"].SourceColumn="Mostly_Product";
            commandUpdate.Parameters.Add(new SqlParameter("@Operate_Condition",DbType.AnsiString));
            commandUpdate.Parameters["@Operate_Condition"].SourceColumn="Operate_Condition";
            commandUpdate.Parameters.Add(new SqlParameter("@Port_Condition",DbType.AnsiString));
            commandUpdate.Parameters["@Port_Condition"].SourceColumn="Port_Condition";
            commandUpdate.Parameters.Add(new SqlParameter("@Balance_Condition",DbType.AnsiString));
            commandUpdate.Parameters["@Balance_Condition"].SourceColumn="Balance_Condition";
            commandUpdate.Parameters.Add(new SqlParameter("@Main_Business_Man",DbType.AnsiString));
            commandUpdate.Parameters["@Main_Business_Man"].SourceColumn="Main_Business_Man";
            commandUpdate.Parameters.Add(new SqlParameter("@MainBusinessUserName",DbType.AnsiString));
            commandUpdate.Parameters["@MainBusinessUserName"].SourceColumn="MainBusinessUserName";
            commandUpdate.Parameters.Add(new SqlParameter("@Operation_Company_Code",DbType.AnsiString));
            commandUpdate.Parameters["@Operation_Company_Code"].SourceColumn="Operation_Company_Code";
            commandUpdate.Parameters.Add(new SqlParameter("@Sys_Company_Code",DbType.AnsiString));
            commandUpdate.Parameters["@Sys_Company_Code"].SourceColumn="Sys_Company_Code";
            commandUpdate.Parameters.Add(new SqlParameter("@Recorder",DbType.AnsiString));
            commandUpdate.Parameters["@Recorder"].SourceColumn="Recorder";
            // RecordDate is sent on update as well, so a changed RecordDate in the row is passed
            // on. Keeping it fixed after insert is left to the caller or to the procedure.
            commandUpdate.Parameters.Add(new SqlParameter("@RecordDate",DbType.DateTime));
            commandUpdate.Parameters["@RecordDate"].SourceColumn="RecordDate";
            commandUpdate.Parameters.Add(new SqlParameter("@Modifier",DbType.AnsiString));
            commandUpdate.Parameters["@Modifier"].SourceColumn="Modifier";
            commandUpdate.Parameters.Add(new SqlParameter("@ModifyDate",DbType.DateTime));
            commandUpdate.Parameters["@ModifyDate"].SourceColumn="ModifyDate";
            commandUpdate.Parameters.Add(new SqlParameter("@IsCommission",DbType.AnsiString));
            commandUpdate.Parameters["@IsCommission"].SourceColumn="IsCommission";
            commandUpdate.Parameters.Add(new SqlParameter("@CommissionDate",DbType.DateTime));
            commandUpdate.Parameters["@CommissionDate"].SourceColumn="CommissionDate";
            commandUpdate.Parameters.Add(new SqlParameter("@DeductScale",DbType.Decimal));
            commandUpdate.Parameters["@DeductScale"].SourceColumn="DeductScale";
            commandUpdate.Parameters.Add(new SqlParameter("@RepeatIsAuditing",DbType.AnsiString));
            commandUpdate.Parameters["@RepeatIsAuditing"].SourceColumn="RepeatIsAuditing";
            commandUpdate.Parameters.Add(new SqlParameter("@CurrencyType",DbType.AnsiString));
            commandUpdate.Parameters["@CurrencyType"].SourceColumn="CurrencyType";
            commandUpdate.Parameters.Add(new SqlParameter("@BalanceDays",DbType.Int32));
            commandUpdate.Parameters["@BalanceDays"].SourceColumn="BalanceDays";
            commandUpdate.Parameters.Add(new SqlParameter("@AccountsDay",DbType.Int32));
            commandUpdate.Parameters["@AccountsDay"].SourceColumn="AccountsDay";
	}
        /// <summary>
        /// Sends nothing but Cust_Code. Unlike the update list, no source version is set here, so
        /// this parameter keeps the default version.
        /// </summary>
        public void  AddParameter_Delete(SqlCommand  commandDelete)
        {
        
            // No other column of the row is sent, so the delete procedure has only this code to
            // identify the record.
            commandDelete.Parameters.Add(new SqlParameter("@Cust_Code",DbType.AnsiString));
            commandDelete.Parameters["@Cust_Code"].SourceColumn="Cust_Code";
	}
        #endregion
    }
}
