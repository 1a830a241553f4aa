/*
 * Reads rows for two lookups: a customer trade report from T_custExisting sorted by
 * Main_Business_Man, and drop-down base data taken from one of five tables picked by a mode
 * number. Both build SQL text, run it through the inherited ExecuteDataSet under the source
 * table's name, and merge the result into the DataSet they return. Where the caller's text is
 * appended after "where 1=1" it is raw SQL, so it must begin with a connector such as " and ".
 */
using System;
using System.Data;
using SoftSales.DAL.PublicControl;
using MODEL.PublicControl;
using MODEL;

namespace DAL
{
    public class BLaTentCustManager : CommonClass
    {

        /// <summary>
        /// 查客户贸易情况报表
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DataSet SelectBusinessDeal(SelectPaginationParameter parameter)
        {
            DataSet objDs = new DataSet();
            try
            {
                // "1=1" lets an appended condition start with " and" whether or not one is
                // supplied; a null parameter simply yields every row.
                string sqlString = "select * from T_custExisting where 1=1 ";
                if (parameter != null)
                {
                    sqlString += parameter.StrSqlSelectCondition;
                }
                sqlString += " order by Main_Business_Man";

                // Merge is the last step, so an exception anywhere above leaves objDs empty, and
                // the catch below still returns it.
                objDs.Merge(ExecuteDataSet(sqlString, "T_custExisting"));
            }
            catch (Exception)
            { }
            return objDs;
        }

        /// <summary>
        /// 查询基础数据显示在下拉表格中
        /// </summary>
        /// <param name="Condition"></param>
        /// <param name="SelectMode">int型标志位 0:始发地(国外) 1:目的地(国外) 2:始发地(国内) 3:托运公司 4:运输方式 5:运输工具 6:车牌号</param>
        /// <returns>DataSeBaseAttem_Area类型</returns>
        public DataSeBaseAttem_Area SelectAreaName(string Condition, int SelectMode)
        {
            DataSeBaseAttem_Area mDataSet = new DataSeBaseAttem_Area();
            string Sql = "";
            DataSet mDs = null;
            // Modes 0, 1 and 2 run the same query. Any SelectMode outside 0 to 6 matches no case,
            // and an empty DataSeBaseAttem_Area is returned.
            switch (SelectMode)
            {
                case 0:
                case 1:
                case 2:
                    Sql = "select * from T_baseAttem_Area where 1=1 ";
                    Sql += Condition;
                    mDs = ExecuteDataSet(Sql, "T_baseAttem_Area");
                    mDataSet.Merge(mDs);
                    break;
                case 3:
                    Sql = "select * from T_transCompany_Info where ";
                    // In this mode Condition is search text, not SQL. Null becomes empty, giving
                    // the pattern '%%', which matches any non-null name. Each quote is doubled, so
                    // O'Neil becomes O''Neil and stays one literal.
                    Sql += "Company_Name like '%" + (Condition ?? "").Replace("'", "''") + "%' and System_State='Y'";
                    mDs = ExecuteDataSet(Sql, "T_transCompany_Info");
                    mDataSet.Merge(mDs);
                    break;
                case 4:
                    Sql = "select * from T_baseTrans_Type where 1=1 ";
                    Sql += Condition;
                    mDs = ExecuteDataSet(Sql, "T_baseTrans_Type");
                    mDataSet.Merge(mDs);
                    break;
                case 5:
                    Sql = "select * from T_baseTrans_VehicleKind where ";
                    // Condition is treated as in mode 3, but without the System_State filter.
                    Sql += "Kind_Name like '%" + (Condition ?? "").Replace("'", "''") + "%' ";
                    mDs = ExecuteDataSet(Sql, "T_baseTrans_VehicleKind");
                    mDataSet.Merge(mDs);
                    break;
                case 6:
                    // The base text ends right after 'Y' with no trailing space, so Condition must
                    // begin with a space, e.g. " and X = 1".
                    Sql = "select * from T_transVehicle_Info where 1=1 and SystemState='Y'";
                    Sql += Condition;
                    mDs = ExecuteDataSet(Sql, "T_transVehicle_Info");
                    mDataSet.Merge(mDs);
                    break;
            }
            return mDataSet;
        }
    }
}
