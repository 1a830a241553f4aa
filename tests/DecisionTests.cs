/*
 * Checks the decision lookups of DALDecisionAccountsSum, BLaTentCustManager and
 * DALCargoVolumeAnaly by seeding rows with Exec and reading them back. Seeded keys come from
 * NewKey, so each query narrows to the rows this test inserted. The cases cover converting
 * receivables to RMB, paging over a view, choosing a base table by a mode number, and a cargo
 * total bounded by dates.
 */
using System;
using System.Data;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>Receivables in RMB, service types, employees, base data lookups, cargo volume.</summary>
    public class DecisionTests : DbTest
    {
        [Fact]
        public void Receivables_AreConvertedToRmbByTheRateOfTheirMonth()
        {
            string cust = NewKey("R"), currency = NewKey("美元");
            // Seeds one exchange rate for an invented currency, valid only for its own month. RMB
            // rows need no rate.
            Exec("INSERT INTO T_baseBalanceExchange_Rate (Contract_Currency, Balance_Currency, Exchange_Rate, Rate_Date) VALUES (@p0, '人民币', 6.12345, '2024-03')", currency);
            // Four receivables cover each case: one in RMB, one in the rate's month, one in the
            // next month and one with no month. They exercise the converted case and both
            // missing-rate cases.
            Exec(@"INSERT INTO T_BalanceReceivable (Cust_Code, Currency_Type_Name, TheirRange, AmountReceivable, ReceivedMoney)
                   VALUES (@p0, '人民币', '2024-03', 500, 200), (@p0, @p1, '2024-03', 10, 4), (@p0, @p1, '2024-04', 10, 4), (@p0, @p1, NULL, 10, 4)", cust, currency);
            DALDecisionAccountsSum dal = new DALDecisionAccountsSum();

            SelectPaginationParameter all = new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND Cust_Code = '" + cust + "' ORDER BY RowID" };
            DataTable rows = dal.SelectBalanceReceivableFollowInfo(all).Tables["V_BalanceReceivableFollowInfo"];
            // RMB rows are not converted: fee 500 and balance 500-200=300, both returned as
            // strings with two decimals.
            Assert.Equal(new object[] { "500.00", "300.00" }, new[] { rows.Rows[0]["RMB_Fee"], rows.Rows[0]["RMB_Balance"] });
            // Fee 10×6.12345=61.2345 shows as 61.23, and balance (10-4)×6.12345=36.7407 shows as
            // 36.74.
            Assert.Equal(new object[] { "61.23", "36.74" }, new[] { rows.Rows[1]["RMB_Fee"], rows.Rows[1]["RMB_Balance"] });
            // A month with no rate row, and a null month, both give the not-found text in place of
            // a number.
            Assert.Equal(new object[] { "未找到汇率", "未找到汇率" }, new[] { rows.Rows[2]["RMB_Fee"], rows.Rows[2]["RMB_Balance"] });
            Assert.Equal(new object[] { "未找到汇率", "未找到汇率" }, new[] { rows.Rows[3]["RMB_Fee"], rows.Rows[3]["RMB_Balance"] });

            // Page 1 of size 2, ordered by RowID, holds the RMB row and the converted row, so its
            // second row carries the 61.23 fee.
            SelectPaginationParameter page = new SelectPaginationParameter(false) { StrSqlSelectCondition = "AND Cust_Code = '" + cust + "'", StrOrderField = "RowID", IntPageSize = 2, IntPageIndex = 1 };
            rows = dal.SelectBalanceReceivableFollowInfo(page).Tables["V_BalanceReceivableFollowInfo"];
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("61.23", rows.Rows[1]["RMB_Fee"]);
        }

        [Fact]
        public void ServiceTypesAndEmployees()
        {
            string type = NewKey("T"), user = NewKey("u");
            Exec("INSERT INTO T_baseBalanceSevice_Type (Sevice_Type_Code, Sevice_Type_Name) VALUES (@p0, '报关')", type);
            Exec("INSERT INTO T_sysUserManage (User_Name, Employee_Name, IsSalesMan, OperationArea) VALUES (@p0, '孙八', 'Y', '华南')", user);
            DALDecisionAccountsSum dal = new DALDecisionAccountsSum();
            // Select picks the seeded type out of any others in the table and checks its code and
            // name together.
            Assert.Single(dal.SelectSeviceType().Tables["T_baseBalanceSevice_Type"].Select("Sevice_Type_Code = '" + type + "' AND Sevice_Type_Name = '报关'"));

            DataTable employees = dal.SelectEmployeeName(new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND User_Name = '" + user + "'" }).Tables["T_EmployeeName"];
            // Comparing ItemArray pins the employee query's columns to exactly these four, in this
            // order.
            Assert.Equal(new object[] { user, "Y", "华南", "孙八" }, employees.Rows[0].ItemArray);
            // A null parameter returns all employees, and the seeded one must appear exactly once.
            Assert.Single(dal.SelectEmployeeName(null).Tables["T_EmployeeName"].Select("User_Name = '" + user + "'"));
        }

        [Fact]
        public void BaseDataLookups_FilterEachMode()
        {
            string key = NewKey("k");
            Exec("INSERT INTO T_baseAttem_Area (Area_Code, Area_Name) VALUES (@p0, '香港')", key);
            // Two companies share a name that contains the key, one with state Y and one with N.
            // Mode 3 must return only the Y row, whose code equals the key.
            Exec("INSERT INTO T_transCompany_Info (Company_Code, Company_Name, System_State) VALUES (@p0, @p1, 'Y'), (@p2, @p1, 'N')", key, "顺达" + key + "物流", key + "n");
            Exec("INSERT INTO T_baseTrans_Type (Trans_Type_Code, Trans_Type_Name) VALUES (@p0, '陆运')", key);
            Exec("INSERT INTO T_baseTrans_VehicleKind (Kind_Code, Kind_Name) VALUES (@p0, @p1)", key, "厢式" + key);
            Exec("INSERT INTO T_transVehicle_Info (Vehicle_No, SystemState) VALUES (@p0, 'Y'), (@p1, 'N')", key, key + "n");
            BLaTentCustManager manager = new BLaTentCustManager();

            // The second argument picks the table: 2 area, 3 company, 4 transport type, 5 vehicle
            // kind, 6 vehicle. Modes 2, 4 and 6 take a SQL condition, while 3 and 5 take a bare
            // search word.
            Assert.Single(manager.SelectAreaName("AND Area_Code = '" + key + "'", 2).Tables["T_baseAttem_Area"].Rows);
            Assert.Equal(key, manager.SelectAreaName(key, 3).Tables["T_transCompany_Info"].Rows[0]["Company_Code"]);
            Assert.Single(manager.SelectAreaName(key, 3).Tables["T_transCompany_Info"].Rows);
            Assert.Single(manager.SelectAreaName("AND Trans_Type_Code = '" + key + "'", 4).Tables["T_baseTrans_Type"].Rows);
            Assert.Single(manager.SelectAreaName(key, 5).Tables["T_baseTrans_VehicleKind"].Rows);
            // The LIKE matches both vehicles, key and key+n, yet only one row comes back, so mode
            // 6 also filters out state N.
            Assert.Single(manager.SelectAreaName("AND Vehicle_No LIKE '" + key + "%'", 6).Tables["T_transVehicle_Info"].Rows);
            // A mode with no matching case gives a DataSet with no tables.
            Assert.Empty(manager.SelectAreaName(key, 7).Tables);
        }

        [Fact]
        public void CargoVolume_OfTheCustomerInThePeriod()
        {
            string cust = NewKey("C");
            // Rows on both period ends count. The row one day after the end and another customer's
            // row inside the period are left out.
            Exec(@"INSERT INTO T_CargoVolume (BlanceCustCode, Cargo_Date, Cargo_Weight, Cargo_Volume)
                   VALUES (@p0, '2024-02-01', 10.5, 2), (@p0, '2024-02-29', 4.5, 1), (@p0, '2024-03-01', 100, 100), ('other', '2024-02-10', 100, 100)", cust);
            DataTable volume = new DALCargoVolumeAnaly().SelectCargoVolumeAnalyInfo(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29), cust).Tables[0];
            // One grouped row: two shipments and weight 10.5+4.5=15.
            Assert.Single(volume.Rows);
            Assert.Equal(2, volume.Rows[0]["Cargo_Count"]);
            Assert.Equal(15m, volume.Rows[0]["Cargo_Weight"]);
        }
    }
}
