/*
 * Writes the changes held in a DataTable back through three stored procedures:
 * P_SalesPriceRefer_HK_ADD, _Update and _Delete. It hands the table and one command per operation
 * to the inherited DBAdapterUpdate. AddCommandParam overrides the base-class hook and maps each
 * SqlCommandOptEnum kind to a builder. Each builder adds parameters tied to DataTable columns
 * through SourceColumn. Insert sends area, town, the price columns and the remark; update adds
 * RowID to that set; delete sends RowID alone.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using MODEL.PublicControl;

namespace DAL
{
    public class DALSalesPriceReferHK : CommonClass
    {
        public DALSalesPriceReferHK()
        {
        }

        #region override 从CommonClass类中继承的方法

        /// <summary>
        /// 添加更新、插入命令参数
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Only the insert, update and delete kinds are handled; any other value adds no
            // parameters and leaves the command without any.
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

        /// <summary>
        /// 提供对数据表Pricing_ReferenceHK增、删、改操作
        /// </summary>
        public bool UpdateSalesPriceReferHK(DataTable dt)
        {
            // The three procedure names are fixed here, and the bool is DBAdapterUpdate's result,
            // returned unchanged. The SourceColumn names set below tie parameters to dt's columns
            // by name.
            return DBAdapterUpdate(dt, InitSqlSPCommand("P_SalesPriceRefer_HK_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_SalesPriceRefer_HK_Update", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_SalesPriceRefer_HK_Delete", SqlCommandOptEnum.DeleteOpt));
        }
        /// <summary>
        ///  报价参考 插入语句
        /// </summary>
        /// <param name="commandInsert"></param>
        public void AddParameter_Insert(SqlCommand commandInsert)
        {   
            // Each parameter is bound to the dt column named by its SourceColumn, which a data
            // adapter reads when it runs the command. Every name here is the column name with an @
            // prefix.
            SqlParameterCollection parameterCollection = commandInsert.Parameters;
            // Each parameter is fetched back by name right after Add. The string indexer returns
            // the first parameter with that name, which is the one just added as long as names are
            // not repeated.
            parameterCollection.Add(new SqlParameter("@OrigArea", DbType.AnsiString));
            parameterCollection["@OrigArea"].SourceColumn = "OrigArea";
            parameterCollection.Add(new SqlParameter("@DestArea", DbType.AnsiString));
            parameterCollection["@DestArea"].SourceColumn = "DestArea";
            parameterCollection.Add(new SqlParameter("@Town", DbType.AnsiString));
            parameterCollection["@Town"].SourceColumn = "Town";
            // The price parameters follow one pattern: @X reads column X, e.g. @40HQ reads 40HQ.
            // Names are used exactly as written, leading digits included.
            parameterCollection.Add(new SqlParameter("@3T", DbType.Decimal));
            parameterCollection["@3T"].SourceColumn = "3T";
            parameterCollection.Add(new SqlParameter("@5T", DbType.Decimal));
            parameterCollection["@5T"].SourceColumn = "5T";
            parameterCollection.Add(new SqlParameter("@8T", DbType.Decimal));
            parameterCollection["@8T"].SourceColumn = "8T";

            parameterCollection.Add(new SqlParameter("@10T", DbType.Decimal));
            parameterCollection["@10T"].SourceColumn = "10T";
            parameterCollection.Add(new SqlParameter("@12T", DbType.Decimal));
            parameterCollection["@12T"].SourceColumn = "12T";
            parameterCollection.Add(new SqlParameter("@40HQ", DbType.Decimal));
            parameterCollection["@40HQ"].SourceColumn = "40HQ";
            parameterCollection.Add(new SqlParameter("@20GP", DbType.Decimal));
            parameterCollection["@20GP"].SourceColumn = "20GP";

            parameterCollection.Add(new SqlParameter("@40GP", DbType.Decimal));
            parameterCollection["@40GP"].SourceColumn = "40GP";
            parameterCollection.Add(new SqlParameter("@45GP", DbType.Decimal));
            parameterCollection["@45GP"].SourceColumn = "45GP";
            // Remark comes last, after all price columns, in both insert and update.
            parameterCollection.Add(new SqlParameter("@Remark", DbType.AnsiString));
            parameterCollection["@Remark"].SourceColumn = "Remark";
        }
        /// <summary>
        ///  报价参考 更新语句
        /// </summary>
        /// <param name="commandUpdate"></param>
        public void AddParameter_Update(SqlCommand commandUpdate)
        {
            SqlParameterCollection parameterCollection = commandUpdate.Parameters;
            // Update carries RowID ahead of the same thirteen fields as insert. With the default
            // SourceVersion, each value, RowID included, is read from the row's current version.
            parameterCollection.Add(new SqlParameter("@RowID", DbType.Int32));
            parameterCollection["@RowID"].SourceColumn = "RowID";

            parameterCollection.Add(new SqlParameter("@OrigArea", DbType.AnsiString));
            parameterCollection["@OrigArea"].SourceColumn = "OrigArea";
            parameterCollection.Add(new SqlParameter("@DestArea", DbType.AnsiString));
            parameterCollection["@DestArea"].SourceColumn = "DestArea";
            parameterCollection.Add(new SqlParameter("@Town", DbType.AnsiString));
            parameterCollection["@Town"].SourceColumn = "Town";
            // The price fields and Remark repeat the insert list in the same order.
            parameterCollection.Add(new SqlParameter("@3T", DbType.Decimal));
            parameterCollection["@3T"].SourceColumn = "3T";
            parameterCollection.Add(new SqlParameter("@5T", DbType.Decimal));
            parameterCollection["@5T"].SourceColumn = "5T";
            parameterCollection.Add(new SqlParameter("@8T", DbType.Decimal));
            parameterCollection["@8T"].SourceColumn = "8T";

            parameterCollection.Add(new SqlParameter("@10T", DbType.Decimal));
            parameterCollection["@10T"].SourceColumn = "10T";
            parameterCollection.Add(new SqlParameter("@12T", DbType.Decimal));
            parameterCollection["@12T"].SourceColumn = "12T";
            parameterCollection.Add(new SqlParameter("@40HQ", DbType.Decimal));
            parameterCollection["@40HQ"].SourceColumn = "40HQ";
            parameterCollection.Add(new SqlParameter("@20GP", DbType.Decimal));
            parameterCollection["@20GP"].SourceColumn = "20GP";

            parameterCollection.Add(new SqlParameter("@40GP", DbType.Decimal));
            parameterCollection["@40GP"].SourceColumn = "40GP";
            parameterCollection.Add(new SqlParameter("@45GP", DbType.Decimal));
            parameterCollection["@45GP"].SourceColumn = "45GP";
            parameterCollection.Add(new SqlParameter("@Remark", DbType.AnsiString));
            parameterCollection["@Remark"].SourceColumn = "Remark";
        }
        /// <summary>
        ///  报价参考 删除语句
        /// </summary>
        /// <param name="commandDelete"></param>
        public void AddParameter_Delete(SqlCommand commandDelete)
        {
            SqlParameterCollection parameterCollection = commandDelete.Parameters;
            // Delete needs only RowID; no other field of the removed row is sent.
            parameterCollection.Add(new SqlParameter("@RowID", DbType.Int32));
            parameterCollection["@RowID"].SourceColumn = "RowID";
        }
       
    }

  
}
