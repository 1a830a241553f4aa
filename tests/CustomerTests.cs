/*
 * Exercises saving and reading customers, their sales-man rows and their contacts through the DAL
 * classes against a live database. DbTest helpers load DataSets, the test changes their rows, and
 * the DataSets are saved back. Each test makes its keys with NewKey, so its filters match only its
 * own rows. The save methods go by row state: added rows are inserted, edited rows are updated and
 * deleted rows are removed. Results are checked by reading them back, either through the same DAL
 * loaders or through the parameterized query in NameOf.
 */
using System;
using System.Data;
using MODEL.PublicControl;
using Services.DAL;
using Xunit;

namespace DAL.Tests
{
    /// <summary>Customers, their sales men and contacts.</summary>
    public class CustomerTests : DbTest
    {
        /// <summary>
        /// Reads the stored name by code with a parameterized query. ExecuteScalar returns null
        /// when no row matches, and the delete test relies on that.
        /// </summary>
        private static string NameOf(string code)
        {
            return (string)Scalar("SELECT Cust_Name FROM T_custExisting WHERE Cust_Code = @p0", code);
        }

        [Fact]
        public void SaveCustomers_EachGetsItsGeneratedCode()
        {
            string name = NewKey("客户");
            // SaveCustomer returns the Cust_Code that the save wrote back into the row. This code
            // must carry the generated prefix and lead back to the name just given.
            string code = SaveCustomer(name, "王五");
            Assert.StartsWith("KH", code);
            Assert.Equal(name, NameOf(code));

            // A filter of AND 1=0 loads the customer table's columns with no rows, so added rows
            // have the shape the save expects.
            DataSet ds = Customers("AND 1=0");
            DataTable table = ds.Tables["T_custExisting"];
            string[] names = { NewKey("客户"), NewKey("客户") };
            foreach (string each in names)
            {
                DataRow row = table.Rows.Add();
                row["Cust_Name"] = each;
                row["Main_Business_Man"] = "王五";
            }
            // Both added rows go in one save call. Each row must get its own code written back, so
            // the two codes differ and map to the names in the order they were added.
            Assert.True(new transT_custExisting().transupdateT_custExisting(ds));
            string first = (string)table.Rows[0]["Cust_Code"], second = (string)table.Rows[1]["Cust_Code"];
            Assert.NotEqual(first, second);
            Assert.Equal(names, new[] { NameOf(first), NameOf(second) });
        }

        [Fact]
        public void Update_FindsTheRowByTheCodeItWasLoadedWith_AndDeleteRemovesIt()
        {
            string code = SaveCustomer(NewKey("客户"), "王五");
            DataSet ds = Customers("AND Cust_Code = '" + code + "'");
            DataRow row = ds.Tables["T_custExisting"].Rows[0];
            // Cust_Code is changed only in memory. The update must still find the row by the code
            // it was loaded with, so the new name appears under the original code.
            row["Cust_Code"] = "edited";
            row["Cust_Name"] = "改名客户";
            Assert.True(new transT_custExisting().transupdateT_custExisting(ds));
            Assert.Equal("改名客户", NameOf(code));

            ds = Customers("AND Cust_Code = '" + code + "'");
            // The row is marked deleted and saved with the same method. NameOf then finds no row
            // and returns null.
            ds.Tables["T_custExisting"].Rows[0].Delete();
            Assert.True(new transT_custExisting().transupdateT_custExisting(ds));
            Assert.Null(NameOf(code));
        }

        [Fact]
        public void NoCustomerTable_Throws()
        {
            // A DataSet without a T_custExisting table must make the save throw rather than return
            // a result.
            Assert.ThrowsAny<Exception>(() => new transT_custExisting().transupdateT_custExisting(new DataSet()));
        }

        [Fact]
        public void CustomerQueries()
        {
            string man = NewKey("业务");
            // The b customer is saved before the a customer, so the later order check shows the
            // query's own ordering rather than insertion order.
            string second = SaveCustomer(NewKey("客户"), man + "b"), first = SaveCustomer(NewKey("客户"), man + "a");
            DataSet info = Customers("AND Cust_Code = '" + first + "'");
            Assert.Equal(man + "a", info.Tables["T_custExisting"].Rows[0]["Main_Business_Man"]);

            BLaTentCustManager manager = new BLaTentCustManager();
            // The LIKE prefix on the shared NewKey matches both sales men, man+a and man+b, and
            // nothing from other tests.
            DataTable deal = manager.SelectBusinessDeal(new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND Main_Business_Man LIKE '" + man + "%'" }).Tables["T_custExisting"];
            Assert.Equal(new object[] { first, second }, new[] { deal.Rows[0]["Cust_Code"], deal.Rows[1]["Cust_Code"] });
            // A null parameter is accepted and returns unfiltered rows, which include at least the
            // two saved here.
            Assert.True(manager.SelectBusinessDeal(null).Tables["T_custExisting"].Rows.Count >= 2);
            // A condition that names a column that does not exist gives a DataSet with no tables
            // instead of an exception.
            Assert.Empty(manager.SelectBusinessDeal(new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND no_such_column = 1" }).Tables);
        }

        [Fact]
        public void SalesMenOfCustomers_AreSavedAndRead()
        {
            string code = SaveCustomer(NewKey("客户"), "王五"), user = NewKey("sales");
            // NewBusinessInfo returns an added row in a table shaped like the view. Saving it
            // inserts the sales-man row that links this customer and user.
            Assert.True(new DALT_CustBusinessInfo().UpdateT_CustBusinessInfo(NewBusinessInfo(code, user)));

            DataTable loaded = BusinessInfo(user);
            Assert.Equal(code, loaded.Rows[0]["Cust_Code"]);
            // status 1 and the business name come from the positional values set in
            // NewBusinessInfo, which shows each value landed in its intended column.
            Assert.Equal(1, loaded.Rows[0]["status"]);
            Assert.Equal("出口", loaded.Rows[0]["Business_Name"]);
        }

        [Fact]
        public void UpdateAndDelete_ReachTheTable()
        {
            string code = SaveCustomer(NewKey("客户"), "王五"), user = NewKey("sales");
            new DALT_CustBusinessInfo().UpdateT_CustBusinessInfo(NewBusinessInfo(code, user));

            DataTable loaded = BusinessInfo(user);
            // Rows loaded from the view are edited in place and saved through the same update
            // method, so that method must map view rows back to T_CustBusinessInfo.
            loaded.Rows[0]["status"] = 2;
            loaded.Rows[0]["Business_Name"] = "进口";
            Assert.True(new DALT_CustBusinessInfo().UpdateT_CustBusinessInfo(loaded));
            DataRow saved = BusinessInfo(user).Rows[0];
            Assert.Equal(2, saved["status"]);
            Assert.Equal("进口", saved["Business_Name"]);

            loaded = BusinessInfo(user);
            // A fresh load is deleted and saved; an empty result by user proves the delete reached
            // the table.
            loaded.Rows[0].Delete();
            Assert.True(new DALT_CustBusinessInfo().UpdateT_CustBusinessInfo(loaded));
            Assert.Equal(0, BusinessInfo(user).Rows.Count);
        }

        [Fact]
        public void Contacts_AreInsertedUpdatedDeletedAndRead()
        {
            string code = SaveCustomer(NewKey("客户"), "王五");
            DALVeditionVisitCust_Sum sum = new DALVeditionVisitCust_Sum();
            // For a new customer SelectLinkMain returns an empty contacts table, whose columns are
            // used to add the first contact.
            DataTable contacts = sum.SelectLinkMain(code).Tables["T_custExisting_Linkman"];
            contacts.Rows.Add()["Linkman_Name"] = "李四";
            // Cust_Code ties the contact to this customer, so SelectLinkMain(code) finds it again.
            contacts.Rows[0]["Cust_Code"] = code;
            contacts.Rows[0]["Linkman_Age"] = 35m;
            DALT_custExisting_Linkman linkman = new DALT_custExisting_Linkman();
            // One update method handles the insert here, the update after the mobile edit and the
            // delete at the end, by row state.
            Assert.True(linkman.UpdateT_custExisting_Linkma(contacts));

            contacts = sum.SelectLinkMain(code).Tables["T_custExisting_Linkman"];
            Assert.Equal("李四", contacts.Rows[0]["Linkman_Name"]);
            contacts.Rows[0]["Linkman_Mobile"] = "13800000000";
            Assert.True(linkman.UpdateT_custExisting_Linkma(contacts));
            Assert.Equal("13800000000", sum.SelectLinkMain(code).Tables["T_custExisting_Linkman"].Rows[0]["Linkman_Mobile"]);

            contacts = sum.SelectLinkMain(code).Tables["T_custExisting_Linkman"];
            contacts.Rows[0].Delete();
            Assert.True(linkman.UpdateT_custExisting_Linkma(contacts));
            Assert.Equal(0, sum.SelectLinkMain(code).Tables["T_custExisting_Linkman"].Rows.Count);
        }
    }
}
