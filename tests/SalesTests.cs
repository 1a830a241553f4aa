/*
 * Checks the sales DAL classes that save whole DataTables of price references and yearly plans,
 * and those that run SQL given by the caller for sales users and their relations. Load reads any
 * table by a WHERE fragment through CommonClass.ExecuteDataSet and names the result after the
 * table. With a 1=0 condition it gives an empty table with the right columns to add rows to. Each
 * test inserts, reads back, edits and deletes, filtering only on a NewKey value.
 */
using System;
using System.Data;
using Xunit;

namespace DAL.Tests
{
    /// <summary>Price references, yearly sales plan, sales users and their relations.</summary>
    public class SalesTests : DbTest
    {
        private static DataTable Load(string table, string condition)
        {
            return new CommonClass().ExecuteDataSet("SELECT * FROM " + table + " WHERE " + condition, table).Tables[table];
        }

        [Fact]
        public void FreightPriceReference_IsInsertedUpdatedAndDeleted()
        {
            string code = NewKey("SZ"), condition = "OrigCityCode = '" + code + "'";
            DataTable prices = Load("Pricing_Reference", "1=0");
            DataRow row = prices.Rows.Add();
            row["OrigCityCode"] = code;
            row["OrigCity"] = "深圳";
            // Only some price columns are filled and the rest stay DBNull; the later edit sets
            // 40HQ on the same row to show the update changes a column left empty on insert.
            row["5T"] = 1200.5m;
            row["53HQ"] = 3000m;
            DALSalesPriceRefer dal = new DALSalesPriceRefer();
            // One update method inserts here, updates after the 40HQ edit and deletes at the end,
            // by row state.
            Assert.True(dal.UpdateSalesPriceRefer(prices));

            prices = Load("Pricing_Reference", condition);
            Assert.Equal(1200.5m, prices.Rows[0]["5T"]);
            prices.Rows[0]["40HQ"] = 2500m;
            Assert.True(dal.UpdateSalesPriceRefer(prices));
            Assert.Equal(2500m, Load("Pricing_Reference", condition).Rows[0]["40HQ"]);

            prices = Load("Pricing_Reference", condition);
            prices.Rows[0].Delete();
            Assert.True(dal.UpdateSalesPriceRefer(prices));
            Assert.Empty(Load("Pricing_Reference", condition).Rows);
        }

        [Fact]
        public void HongKongPriceReference_IsInsertedUpdatedAndDeleted()
        {
            string town = NewKey("元朗"), condition = "Town = '" + town + "'";
            DataTable prices = Load("Pricing_ReferenceHK", "1=0");
            DataRow row = prices.Rows.Add();
            row["Town"] = town;
            row["3T"] = 800m;
            row["45GP"] = 4500m;
            DALSalesPriceReferHK dal = new DALSalesPriceReferHK();
            Assert.True(dal.UpdateSalesPriceReferHK(prices));

            prices = Load("Pricing_ReferenceHK", condition);
            Assert.Equal(4500m, prices.Rows[0]["45GP"]);
            // The Hong Kong table follows the same pattern: an update of one container column on
            // the row found by Town.
            prices.Rows[0]["20GP"] = 2000m;
            Assert.True(dal.UpdateSalesPriceReferHK(prices));
            Assert.Equal(2000m, Load("Pricing_ReferenceHK", condition).Rows[0]["20GP"]);

            prices = Load("Pricing_ReferenceHK", condition);
            prices.Rows[0].Delete();
            Assert.True(dal.UpdateSalesPriceReferHK(prices));
            Assert.Empty(Load("Pricing_ReferenceHK", condition).Rows);
        }

        [Fact]
        public void YearPlan_IsKeyedByAreaAndYear()
        {
            string area = NewKey("A"), condition = "SALES_AREA_CODE = '" + area + "'";
            DataTable plans = Load("T_Sales_YearPlan", "1=0");
            // Two plans for the same area in different years. The area and year together identify
            // a plan.
            plans.Rows.Add()["SALES_PLAN_YEAR"] = "2024";
            plans.Rows.Add()["SALES_PLAN_YEAR"] = "2025";
            foreach (DataRow row in plans.Rows)
            {
                row["SALES_AREA_CODE"] = area;
                row["SALES_PLAN_MON_1"] = "100";
            }
            DALSalesYearPlan dal = new DALSalesYearPlan();
            Assert.True(dal.UpdateSalesYearPlan(plans));

            plans = Load("T_Sales_YearPlan", condition + " ORDER BY SALES_PLAN_YEAR");
            plans.Rows[0]["SALES_PLAN_MON_12"] = "900";
            plans.Rows[1].Delete();
            // An edit and a delete go in one save. The remaining row keeps its month 1 value while
            // month 12 changes.
            Assert.True(dal.UpdateSalesYearPlan(plans));
            plans = Load("T_Sales_YearPlan", condition);
            Assert.Single(plans.Rows);
            Assert.Equal("900", plans.Rows[0]["SALES_PLAN_MON_12"]);
            Assert.Equal("100", plans.Rows[0]["SALES_PLAN_MON_1"]);

            // Rows.Add fills the first two columns in order with the area and a year that already
            // exists. The save must fail, and CheckAndWriteError turns that exception into the
            // duplicate-value code.
            plans.Rows.Add(area, "2024");
            Exception duplicate = Assert.ThrowsAny<Exception>(() => dal.UpdateSalesYearPlan(plans));
            Assert.Equal("EX0_WZ0001:请不要输入重复值", LogWriter.CheckAndWriteError(duplicate));
        }

        [Fact]
        public void SalesUsersAndTheirRelations()
        {
            string sales = NewKey("s"), business = NewKey("b");
            // Seeds a sales user, flagged Y, and a non-sales user, flagged N, plus a relation row
            // that so far names only the sales user.
            Exec("INSERT INTO T_sysUserManage (User_Name, Employee_Name, IsSalesMan) VALUES (@p0, '赵六', 'Y'), (@p1, '钱七', 'N')", sales, business);
            Exec("INSERT INTO T_sysUserRelation (SalesMan_User_Name) VALUES (@p0)", sales);
            DALSalesUserRelation dal = new DALSalesUserRelation();
            // SelectSalesUser runs the given SQL and names the result table V_sysUserManage.
            Assert.Equal("赵六", dal.SelectSalesUser("SELECT * FROM V_sysUserManage WHERE User_Name = '" + sales + "'").Tables["V_sysUserManage"].Rows[0]["Employee_Name"]);

            // UpdateUserRelation returns true when the statement changes a row and false when it
            // changes none, as the nobody case shows.
            Assert.True(dal.UpdateUserRelation("UPDATE T_sysUserRelation SET BusinessMan_User_Name = '" + business + "' WHERE SalesMan_User_Name = '" + sales + "'"));
            Assert.False(dal.UpdateUserRelation("UPDATE T_sysUserRelation SET BusinessMan_User_Name = 'x' WHERE SalesMan_User_Name = 'nobody'"));
            // The relation view must resolve the linked business user to that user's employee
            // name.
            DataTable relation = dal.SelectUserRelation_New("SELECT * FROM V_sysUserRelation_New WHERE SalesMan_User_Name = '" + sales + "'").Tables["V_sysUserRelation_New"];
            Assert.Equal("钱七", relation.Rows[0]["BusinessMan_Name"]);
        }
    }
}
