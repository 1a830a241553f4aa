/*
 * Saves the added, changed and deleted rows of a DataTable of rows keyed by origin and destination
 * city codes back to the database, using three stored procedures. UpdateSalesPriceRefer builds one
 * command per procedure with the inherited InitSqlSPCommand and tags each with an operation kind.
 * It then hands the three commands and the table to the inherited DBAdapterUpdate. AddCommandParam
 * is the override that turns an operation kind into a parameter list. The three AddParameter
 * methods state which DataTable column feeds each parameter. Nothing is kept on the instance
 * between calls.
 */
using System;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Takes the command builders and the adapter update from CommonClass and supplies
    /// AddCommandParam as an override.
    /// </summary>
    public class DALSalesPriceRefer: CommonClass
    {
        public DALSalesPriceRefer()
            : base()
        {
        }

        #region "抽象方法继承实现"


        /// <summary>
        /// Adds parameters to the command passed in rather than building a new one. A
        /// SqlCommandOptEnum value other than the three handled here matches no case and leaves the
        /// command without parameters.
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
        /// Returns whatever DBAdapterUpdate reports for the whole table. Each procedure is paired
        /// with the operation kind that AddCommandParam switches on, so the add procedure gets the
        /// insert list, the update procedure the update list and the delete procedure the delete
        /// list. Swapping a name or a kind here would send one procedure another's parameters. The
        /// DataTable must carry columns spelled exactly as the SourceColumn values below.
        /// </summary>
        public bool UpdateSalesPriceRefer(DataTable dt)
        {
            return DBAdapterUpdate(dt, InitSqlSPCommand("P_SalesPriceRefer_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_SalesPriceRefer_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_SalesPriceRefer_Delete", SqlCommandOptEnum.DeleteOpt));
        }

        #endregion

        #region "Comomand Param"
        /// <summary>
        /// Binds eighteen parameters, each to the column with the same name minus the @, so a data
        /// adapter can copy each added row's values into them. RowID is not among them, unlike the
        /// update and delete lists, so the add procedure receives no RowID from the row.
        /// </summary>
        public void AddParameter_Insert(SqlCommand commandInsert)
        {
            SqlParameterCollection paramsInsert = commandInsert.Parameters;
            paramsInsert.Add(new SqlParameter("@OrigCityCode", DbType.AnsiString));
            paramsInsert["@OrigCityCode"].SourceColumn = "OrigCityCode";
            paramsInsert.Add(new SqlParameter("@OrigCity", DbType.AnsiString));
            paramsInsert["@OrigCity"].SourceColumn = "OrigCity";
            paramsInsert.Add(new SqlParameter("@DestCityCode", DbType.AnsiString));
            paramsInsert["@DestCityCode"].SourceColumn = "DestCityCode";
            paramsInsert.Add(new SqlParameter("@DestCity", DbType.AnsiString));
            paramsInsert["@DestCity"].SourceColumn = "DestCity";
            paramsInsert.Add(new SqlParameter("@Mileage", DbType.Int32));
            paramsInsert["@Mileage"].SourceColumn = "Mileage";
            paramsInsert.Add(new SqlParameter("@Limitation", DbType.Int32));
            paramsInsert["@Limitation"].SourceColumn = "Limitation";
            paramsInsert.Add(new SqlParameter("@limitation_Highspeed", DbType.Int32));
            paramsInsert["@limitation_Highspeed"].SourceColumn = "limitation_Highspeed";
            // Names that begin with a digit, such as 5T and 40HQ, are spelled the same on the
            // parameter and the column side. Renaming only one side breaks that binding.
            paramsInsert.Add(new SqlParameter("@5T", DbType.Decimal));
            paramsInsert["@5T"].SourceColumn = "5T";
            paramsInsert.Add(new SqlParameter("@8T", DbType.Decimal));
            paramsInsert["@8T"].SourceColumn = "8T";
            paramsInsert.Add(new SqlParameter("@10T", DbType.Decimal));
            paramsInsert["@10T"].SourceColumn = "10T";
            paramsInsert.Add(new SqlParameter("@40HQ", DbType.Decimal));
            paramsInsert["@40HQ"].SourceColumn = "40HQ";
            paramsInsert.Add(new SqlParameter("@53HQ", DbType.Decimal));
            paramsInsert["@53HQ"].SourceColumn = "53HQ";
            paramsInsert.Add(new SqlParameter("@Highspeed_Ton", DbType.Decimal));
            paramsInsert["@Highspeed_Ton"].SourceColumn = "Highspeed_Ton";
            paramsInsert.Add(new SqlParameter("@Highspeed_HQ", DbType.Decimal));
            paramsInsert["@Highspeed_HQ"].SourceColumn = "Highspeed_HQ";
            paramsInsert.Add(new SqlParameter("@Oil_L", DbType.Decimal));
            paramsInsert["@Oil_L"].SourceColumn = "Oil_L";
            paramsInsert.Add(new SqlParameter("@Oil_Ton", DbType.Decimal));
            paramsInsert["@Oil_Ton"].SourceColumn = "Oil_Ton";
            paramsInsert.Add(new SqlParameter("@Oil_HQ", DbType.Decimal));
            paramsInsert["@Oil_HQ"].SourceColumn = "Oil_HQ";
            paramsInsert.Add(new SqlParameter("@Remark", DbType.AnsiString));
            paramsInsert["@Remark"].SourceColumn = "Remark";

        }
        /// <summary>
        /// Repeats the eighteen insert bindings and adds RowID first, so the update procedure
        /// receives the row's RowID together with every other column value.
        /// </summary>
        public void AddParameter_Update(SqlCommand commandUpdate)
        {
            SqlParameterCollection paramsUpdate = commandUpdate.Parameters;
            paramsUpdate.Add(new SqlParameter("@RowID", DbType.Int32));
            paramsUpdate["@RowID"].SourceColumn = "RowID";
            paramsUpdate.Add(new SqlParameter("@OrigCityCode", DbType.AnsiString));
            paramsUpdate["@OrigCityCode"].SourceColumn = "OrigCityCode";
            paramsUpdate.Add(new SqlParameter("@OrigCity", DbType.AnsiString));
            paramsUpdate["@OrigCity"].SourceColumn = "OrigCity";
            paramsUpdate.Add(new SqlParameter("@DestCityCode", DbType.AnsiString));
            paramsUpdate["@DestCityCode"].SourceColumn = "DestCityCode";
            paramsUpdate.Add(new SqlParameter("@DestCity", DbType.AnsiString));
            paramsUpdate["@DestCity"].SourceColumn = "DestCity";
            paramsUpdate.Add(new SqlParameter("@Mileage", DbType.Int32));
            paramsUpdate["@Mileage"].SourceColumn = "Mileage";
            paramsUpdate.Add(new SqlParameter("@Limitation", DbType.Int32));
            paramsUpdate["@Limitation"].SourceColumn = "Limitation";
            paramsUpdate.Add(new SqlParameter("@limitation_Highspeed", DbType.Int32));
            paramsUpdate["@limitation_Highspeed"].SourceColumn = "limitation_Highspeed";
            paramsUpdate.Add(new SqlParameter("@5T", DbType.Decimal));
            paramsUpdate["@5T"].SourceColumn = "5T";
            paramsUpdate.Add(new SqlParameter("@8T", DbType.Decimal));
            paramsUpdate["@8T"].SourceColumn = "8T";
            paramsUpdate.Add(new SqlParameter("@10T", DbType.Decimal));
            paramsUpdate["@10T"].SourceColumn = "10T";
            paramsUpdate.Add(new SqlParameter("@40HQ", DbType.Decimal));
            paramsUpdate["@40HQ"].SourceColumn = "40HQ";
            paramsUpdate.Add(new SqlParameter("@53HQ", DbType.Decimal));
            paramsUpdate["@53HQ"].SourceColumn = "53HQ";
            paramsUpdate.Add(new SqlParameter("@Highspeed_Ton", DbType.Decimal));
            paramsUpdate["@Highspeed_Ton"].SourceColumn = "Highspeed_Ton";
            paramsUpdate.Add(new SqlParameter("@Highspeed_HQ", DbType.Decimal));
            paramsUpdate["@Highspeed_HQ"].SourceColumn = "Highspeed_HQ";
            paramsUpdate.Add(new SqlParameter("@Oil_L", DbType.Decimal));
            paramsUpdate["@Oil_L"].SourceColumn = "Oil_L";
            paramsUpdate.Add(new SqlParameter("@Oil_Ton", DbType.Decimal));
            paramsUpdate["@Oil_Ton"].SourceColumn = "Oil_Ton";
            paramsUpdate.Add(new SqlParameter("@Oil_HQ", DbType.Decimal));
            paramsUpdate["@Oil_HQ"].SourceColumn = "Oil_HQ";
            paramsUpdate.Add(new SqlParameter("@Remark", DbType.AnsiString));
            paramsUpdate["@Remark"].SourceColumn = "Remark";

        }
        /// <summary>
        /// Binds only RowID, so the delete procedure gets nothing from a deleted row except that
        /// column's value.
        /// </summary>
        public void AddParameter_Delete(SqlCommand commandDelete)
        {
            SqlParameterCollection paramsDelete = commandDelete.Parameters;

            paramsDelete.Add(new SqlParameter("@RowID", DbType.Int32));
            paramsDelete["@RowID"].SourceColumn = "RowID";
        }

        #endregion
    }
}
