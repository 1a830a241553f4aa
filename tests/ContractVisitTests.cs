/*
 * Exercises the sales data-access classes for sign contracts, customer visits, business deals,
 * latent-customer contacts and monthly visit statistics by saving rows through them and reading
 * them back. Most tests first load with the condition "AND 1=0", which matches nothing, to get the
 * empty tables to fill. They add rows, save them, then query with a raw SQL condition string
 * scoped to a key from NewKey. Query sets a page size of 1, so page N holds the Nth row in the
 * given order, and Column flattens one column into strings for order-sensitive array asserts.
 */
using System;
using System.Data;
using MODEL.PublicControl;
using SoftSales.MODEL;
using Xunit;

namespace DAL.Tests
{
    /// <summary>Sign contracts, customer visits and visit statistics.</summary>
    public class ContractVisitTests : DbTest
    {
        private static string[] Column(DataTable table, string column)
        {
            string[] values = new string[table.Rows.Count];
            // Convert.ToString turns DBNull into an empty string, so null cells compare as "".
            for (int i = 0; i < values.Length; i++) values[i] = Convert.ToString(table.Rows[i][column]);
            return values;
        }

        private static SelectPaginationParameter Query(bool isNotPagination, string condition, string order = null, int pageIndex = 1)
        {
            // With isNotPagination true the tests expect every matching row. With false they
            // expect only the row on page pageIndex; for example, page 2 of two rows is the second
            // row in StrOrderField order.
            return new SelectPaginationParameter(isNotPagination) { StrSqlSelectCondition = condition, StrOrderField = order, IntPageSize = 1, IntPageIndex = pageIndex };
        }

        [Fact]
        public void Contracts_AreSavedAndQueriedPagedAndUnpaged()
        {
            string cust = NewKey("C"), condition = "AND CustCode = '" + cust + "'";
            DALCustSignContract dal = new DALCustSignContract();
            DataSet ds = dal.SelectCustSignContractInfo(new InputSelectParameter { StrSqlSelectCondition = "AND 1=0" });
            foreach (string version in new[] { "V1", "V2" })
            {
                DataRow row = ds.Tables["V_CustSignContract"].Rows.Add();
                row["CustCode"] = cust;
                row["ContractVer"] = version;
                row["StartDate"] = new DateTime(2024, 1, 1);
            }
            // The tests read a null return as a save without errors.
            Assert.Null(dal.UpdateCustSignContract(ds));

            Assert.Equal(new[] { "V1", "V2" }, Column(dal.SelectCustSignContract(Query(true, condition)).Tables["V_CustSignContract"], "ContractVer"));
            // Ordered by RowID with one row per page, page 2 holds the second row saved, V2, since
            // V1 was added first in the loop.
            Assert.Equal(new[] { "V2" }, Column(dal.SelectCustSignContract(Query(false, condition, "RowID", 2)).Tables["V_CustSignContract"], "ContractVer"));

            ds = dal.SelectCustSignContractInfo(new InputSelectParameter { StrSqlSelectCondition = condition });
            ds.Tables["V_CustSignContract"].Rows[0]["IsSign"] = "Y";
            ds.Tables["V_CustSignContract"].Rows[1].Delete();
            dal.UpdateCustSignContract(ds);
            DataTable saved = dal.SelectCustSignContractInfo(new InputSelectParameter { StrSqlSelectCondition = condition }).Tables["V_CustSignContract"];
            // Only one row should remain: V1 with IsSign set to "Y", after V2 was deleted.
            Assert.Equal(new[] { "Y" }, Column(saved, "IsSign"));
        }

        [Fact]
        public void SelectUseCompanyChild_ReadsTheChildCompanies()
        {
            string code = NewKey("CC");
            Exec("INSERT INTO T_sysUseCompany_Child (ChildCompanyCode, ChildCompanyName) VALUES (@p0, '深圳分公司')", code);
            DataTable companies = new DALCustSignContract().SelectUseCompanyChild().T_sysUseCompany_Child;
            Assert.Equal("深圳分公司", companies.Select("ChildCompanyCode = '" + code + "'")[0]["ChildCompanyName"]);
        }

        private static void SaveVisits(string seller, string custCode, params DateTime[] dates)
        {
            DALVeditionVisitCust dal = new DALVeditionVisitCust();
            DataSetCustVisitCust ds = dal.SelectVisitCustInfo(new InputSelectParameter { StrSqlSelectCondition = "AND 1=0" });
            foreach (DateTime date in dates)
            {
                DataRow row = ds.V_Cust_VisitCust.Rows.Add();
                row["SellManID"] = seller;
                row["Cust_Code"] = custCode;
                row["VisitDate"] = date;
                row["VisitResult"] = "洽谈";
            }
            Assert.Null(dal.UpdateVisitCust(ds));
        }

        [Fact]
        public void Visits_AreSavedAndQueried()
        {
            string seller = NewKey("S"), condition = "AND SellManID = '" + seller + "'";
            SaveVisits(seller, "KH1", new DateTime(2024, 3, 1), new DateTime(2024, 3, 2));
            DALVeditionVisitCust dal = new DALVeditionVisitCust();
            // Ordered by VisitDate, page 2 holds the later visit, 2024-03-02.
            DataSetCustVisitCust page = dal.SelectVisitCust(Query(false, condition, "VisitDate", 2));
            Assert.Equal(new DateTime(2024, 3, 2), page.V_Cust_VisitCust.Rows[0]["VisitDate"]);

            DataSetCustVisitCust ds = dal.SelectVisitCustInfo(new InputSelectParameter { StrSqlSelectCondition = condition });
            ds.V_Cust_VisitCust.Rows[0]["VisitResult"] = "签约";
            ds.V_Cust_VisitCust.Rows[1].Delete();
            dal.UpdateVisitCust(ds);
            // The saved rows are read back through the summary class with the same condition, so
            // both classes are expected to see the one remaining visit.
            DataTable saved = new DALVeditionVisitCust_Sum().SelectVisitCustInfo_Sum(Query(true, condition)).V_Cust_VisitCust;
            Assert.Equal(new[] { "签约" }, Column(saved, "VisitResult"));
        }

        [Fact]
        public void BusinessDealsAndSalesMensCustomers()
        {
            string man = NewKey("业务"), condition = "AND Main_Business_Man LIKE '" + man + "%'";
            // The customer saved second gets the suffix "a", so the expected order at 660-663
            // can't come from insert order alone. Sorted by Main_Business_Man, page 1 holds first
            // and page 2 holds second.
            string second = SaveCustomer(NewKey("客户"), man + "b"), first = SaveCustomer(NewKey("客户"), man + "a");
            DALVeditionVisitCust dal = new DALVeditionVisitCust();
            DALVeditionVisitCust_Sum sum = new DALVeditionVisitCust_Sum();
            Assert.Equal(new[] { first, second }, Column(dal.SelectBusinessDeal_Visit(Query(true, condition)).Tables["T_custExisting"], "Cust_Code"));
            Assert.Equal(new[] { second }, Column(dal.SelectBusinessDeal_Visit(Query(false, condition, "Main_Business_Man", 2)).Tables["T_custExisting"], "Cust_Code"));
            Assert.Equal(new[] { first, second }, Column(sum.SelectBusinessDeal_Sum(Query(true, condition)).Tables["T_custExisting"], "Cust_Code"));
            Assert.Equal(new[] { first }, Column(sum.SelectBusinessDeal_Sum(Query(false, condition, "Main_Business_Man")).Tables["T_custExisting"], "Cust_Code"));

            string user = NewKey("sales");
            // This links only first to a new business user name, so the lookup by that name should
            // return just that customer.
            new DALT_CustBusinessInfo().UpdateT_CustBusinessInfo(NewBusinessInfo(first, user));
            DataTable customers = dal.SelectCustExistingBySaleCode("AND BusinessUserName = '" + user + "'").Tables["V_baseSale_CustManInfo"];
            Assert.Equal(new[] { first }, Column(customers, "Cust_Code"));
        }

        [Fact]
        public void ContactsOfLatentCustomers_AreGroupedByCustomerName()
        {
            string name = NewKey("客户"), code = SaveCustomer(name, "王五");
            DataTable contacts = new DALVeditionVisitCust_Sum().SelectLinkMain(code).Tables["T_custExisting_Linkman"];
            contacts.Rows.Add()["Linkman_Name"] = "甲";
            contacts.Rows.Add()["Linkman_Name"] = "乙";
            // Every row gets the customer's code, including any row SelectLinkMain already
            // returned.
            foreach (DataRow row in contacts.Rows) row["Cust_Code"] = code;
            new DALT_custExisting_Linkman().UpdateT_custExisting_Linkma(contacts);
            DataTable names = new DALVeditionVisitCust_Sum().SelectCustLinkMan(Query(true, "AND cust_name = '" + name + "'")).Tables["V_Vedition_LatentCustLinkMan"];
            // Two contacts exist, yet one row is expected for the customer name, as the contacts
            // are grouped by name.
            Assert.Equal(new[] { name }, Column(names, "cust_name"));
        }

        [Fact]
        public void VisitStatistics_CountTheMonthsVisitsOfEachSalesMan()
        {
            string seller = NewKey("S");
            // Of these three visits, the statistics for May 2023 should count the May 1 visit and
            // the May 31 evening visit but not the June 1 visit, giving 2 in the main table and 2
            // detail rows.
            SaveVisits(seller, "KH1", new DateTime(2023, 5, 1), new DateTime(2023, 5, 31, 18, 0, 0), new DateTime(2023, 6, 1));
            DataSet ds = new DALDecisionSaleManVisit().SelectSalesManVisitStat(new DateTime(2023, 5, 15));
            Assert.Equal(2, Convert.ToInt32(ds.Tables["T_SaleManVisit_Main"].Select("SellManID = '" + seller + "'")[0]["VisitCount"]));
            Assert.Equal(2, ds.Tables["T_SaleManVisit_Details"].Select("SellManID = '" + seller + "'").Length);
        }
    }
}
