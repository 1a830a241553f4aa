/*
 * Writes the sales year-plan rows held in a DataTable back through three stored procedures,
 * P_T_Sales_YearPlan_ADD, _UPDATE and _DELETE. It hands the table and one command per operation to
 * the inherited DBAdapterUpdate. AddCommandParam overrides the base-class hook and maps each
 * operation kind to a builder. Each builder adds parameters tied to DataTable columns by
 * SourceColumn. Insert and update send the same fifteen fields: area code, plan year, area name
 * and twelve monthly values. Delete sends only area code, plan year and area name.
 */
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using MODEL.PublicControl;

namespace DAL
{
    /// <summary>
    /// 标题: 销售部门年度计划(表头T_Sales_YearPlan) DAL
    /// 功能: 年度计划
    /// </summary>
    public class DALSalesYearPlan : CommonClass
    {
        #region override 从CommonClass类中继承的方法

        /// <summary>
        /// 添加更新、插入命令参数
        /// </summary>
        public override void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
            // Only the insert, update and delete kinds are handled; any other operation kind falls
            // through, and no parameters are added.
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
        /// 提供对数据表T_Sales_YearPlan增、删、改操作
        /// </summary>
        public bool UpdateSalesYearPlan(DataTable dt)
        {
            // The procedure names are fixed here, and the bool is DBAdapterUpdate's result,
            // returned unchanged. The columns of dt are what the SourceColumn bindings below read
            // from.
            return DBAdapterUpdate(dt, InitSqlSPCommand("P_T_Sales_YearPlan_ADD", SqlCommandOptEnum.InsertOpt), InitSqlSPCommand("P_T_Sales_YearPlan_UPDATE", SqlCommandOptEnum.UpdateOpt), InitSqlSPCommand("P_T_Sales_YearPlan_DELETE", SqlCommandOptEnum.DeleteOpt));
        }
        /// <summary>
        ///  年度计划 插入语句
        /// </summary>
        /// <param name="commandInsert"></param>
        public void AddParameter_Insert(SqlCommand commandInsert)
        {   
            // Each parameter is fetched back by name right after Add. SqlParameterCollection's
            // string indexer returns the first parameter with that name, which is the one just
            // added because no name repeats within a builder.
            SqlParameterCollection parameterCollection = commandInsert.Parameters;

            // Area code and plan year lead every builder, followed by area name. The delete
            // builder ends after these three.
            parameterCollection.Add(new SqlParameter("@SALES_AREA_CODE", DbType.AnsiString));
            parameterCollection["@SALES_AREA_CODE"].SourceColumn = "SALES_AREA_CODE";
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_YEAR", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_YEAR"].SourceColumn = "SALES_PLAN_YEAR";

            // Area name is sent along with code and year in all three operations, so the DataTable
            // needs this column for deletes as well.
            parameterCollection.Add(new SqlParameter("@SALES_AREA_NAME", DbType.AnsiString));
            parameterCollection["@SALES_AREA_NAME"].SourceColumn = "SALES_AREA_NAME";

            // The twelve monthly values map one to one: @SALES_PLAN_MON_n reads column
            // SALES_PLAN_MON_n for n from 1 to 12. A plan table is therefore expected to carry all
            // twelve columns.
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_1", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_1"].SourceColumn = "SALES_PLAN_MON_1";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_2", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_2"].SourceColumn = "SALES_PLAN_MON_2";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_3", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_3"].SourceColumn = "SALES_PLAN_MON_3";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_4", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_4"].SourceColumn = "SALES_PLAN_MON_4";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_5", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_5"].SourceColumn = "SALES_PLAN_MON_5";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_6", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_6"].SourceColumn = "SALES_PLAN_MON_6";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_7", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_7"].SourceColumn = "SALES_PLAN_MON_7";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_8", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_8"].SourceColumn = "SALES_PLAN_MON_8";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_9", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_9"].SourceColumn = "SALES_PLAN_MON_9";
         
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_10", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_10"].SourceColumn = "SALES_PLAN_MON_10";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_11", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_11"].SourceColumn = "SALES_PLAN_MON_11";

            // December closes the insert list, giving fifteen parameters in all: three identifying
            // fields plus twelve months.
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_12", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_12"].SourceColumn = "SALES_PLAN_MON_12";
           
        }
        /// <summary>
        ///  年度计划 更新语句
        /// </summary>
        /// <param name="commandUpdate"></param>
        public void AddParameter_Update(SqlCommand commandUpdate)
        {
            // Update repeats the insert list exactly, in the same order and with no separate key
            // parameter.
            SqlParameterCollection parameterCollection = commandUpdate.Parameters;

            // With the default SourceVersion (Current), editing the area code or year in a row
            // sends the edited value, not the one the row was loaded with.
            parameterCollection.Add(new SqlParameter("@SALES_AREA_CODE", DbType.AnsiString));
            parameterCollection["@SALES_AREA_CODE"].SourceColumn = "SALES_AREA_CODE";
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_YEAR", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_YEAR"].SourceColumn = "SALES_PLAN_YEAR";

            parameterCollection.Add(new SqlParameter("@SALES_AREA_NAME", DbType.AnsiString));
            parameterCollection["@SALES_AREA_NAME"].SourceColumn = "SALES_AREA_NAME";

            // The monthly values are again bound to their same-named columns, so an update resends
            // all twelve months even if only one changed.
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_1", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_1"].SourceColumn = "SALES_PLAN_MON_1";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_2", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_2"].SourceColumn = "SALES_PLAN_MON_2";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_3", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_3"].SourceColumn = "SALES_PLAN_MON_3";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_4", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_4"].SourceColumn = "SALES_PLAN_MON_4";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_5", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_5"].SourceColumn = "SALES_PLAN_MON_5";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_6", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_6"].SourceColumn = "SALES_PLAN_MON_6";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_7", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_7"].SourceColumn = "SALES_PLAN_MON_7";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_8", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_8"].SourceColumn = "SALES_PLAN_MON_8";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_9", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_9"].SourceColumn = "SALES_PLAN_MON_9";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_10", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_10"].SourceColumn = "SALES_PLAN_MON_10";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_11", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_11"].SourceColumn = "SALES_PLAN_MON_11";

            parameterCollection.Add(new SqlParameter("@SALES_PLAN_MON_12", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_MON_12"].SourceColumn = "SALES_PLAN_MON_12";
        }
        /// <summary>
        ///  年度计划 删除语句
        /// </summary>
        /// <param name="commandDelete"></param>
        public void AddParameter_Delete(SqlCommand commandDelete)
        {
            // Delete passes the same three leading fields as insert and update, but none of the
            // monthly values.
            SqlParameterCollection parameterCollection = commandDelete.Parameters;
            parameterCollection.Add(new SqlParameter("@SALES_AREA_CODE", DbType.AnsiString));
            parameterCollection["@SALES_AREA_CODE"].SourceColumn = "SALES_AREA_CODE";
            parameterCollection.Add(new SqlParameter("@SALES_PLAN_YEAR", DbType.AnsiString));
            parameterCollection["@SALES_PLAN_YEAR"].SourceColumn = "SALES_PLAN_YEAR";

            parameterCollection.Add(new SqlParameter("@SALES_AREA_NAME", DbType.AnsiString));
            parameterCollection["@SALES_AREA_NAME"].SourceColumn = "SALES_AREA_NAME";


        }
       
       
    }

  
}
