/*
 * Covers paged and unpaged reads through DataAccessBase.SelectDataSet, the eight-argument
 * SelectPagination and CommonClass.Pagedivide over T_TestItem. The ItemTable fixture is built once
 * for the class. The constructor runs for every test and inserts key+1 to key+5 with amounts 1 to
 * 5 under a fresh key, and every condition filters on that key. Page builds a request for two rows
 * ordered by Item_Code, which tests adjust before calling.
 */
using System.Data;
using MODEL.PublicControl;
using SoftSales.DAL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>Paging.</summary>
    public class PagingTests : DbTest, IClassFixture<ItemTable>
    {
        private readonly string key = NewKey("Page");

        public PagingTests()
        {
            for (int i = 1; i <= 5; i++)
            {
                Exec("INSERT INTO T_TestItem (Item_Code, Amount) VALUES (@p0, @p1)", key + i, i);
            }
        }

        private SelectPaginationParameter Page(int index, string condition)
        {
            return new SelectPaginationParameter(false)
            {
                StrTableName = "T_TestItem",
                StrSelectField = "Item_Code, Amount",
                StrOrderField = "Item_Code",
                StrSqlSelectCondition = condition,
                IntPageSize = 2,
                IntPageIndex = index,
            };
        }

        private static string[] Codes(DataTable table)
        {
            string[] codes = new string[table.Rows.Count];
            for (int i = 0; i < codes.Length; i++) codes[i] = (string)table.Rows[i]["Item_Code"];
            return codes;
        }

        [Fact]
        public void SelectDataSet_ReadsOnePageOrAllRows()
        {
            SelectPaginationParameter paged = Page(2, "AND Item_Code LIKE '" + key + "%'");
            // StrDsTablename names the returned table. Page 2 of size 2 holds rows 3 and 4, and
            // SelectRowCount reports all 5 matches as a string.
            paged.StrDsTablename = "Page";
            DataSet page = DataAccessBase.SelectDataSet(paged);
            Assert.Equal(new[] { key + "3", key + "4" }, Codes(page.Tables["Page"]));
            Assert.Equal("5", page.ExtendedProperties["SelectRowCount"]);

            // An unpaged request with no field list reads every column, and the table is named
            // after StrTableName.
            SelectPaginationParameter all = new SelectPaginationParameter(true)
            {
                StrTableName = "T_TestItem",
                StrSqlSelectCondition = "AND Item_Code LIKE '" + key + "%'",
                StrOrderField = "Item_Code",
            };
            Assert.Equal(5, DataAccessBase.SelectDataSet(all).Tables["T_TestItem"].Rows.Count);
        }

        [Fact]
        public void Conditions_WithWhereOrWithoutAndWork()
        {
            // The condition may start with WHERE, with AND as elsewhere, or with neither, and all
            // three forms must filter the same way.
            foreach (string condition in new[] { "WHERE Item_Code LIKE '" + key + "%'", "Item_Code LIKE '" + key + "%'" })
            {
                Assert.Equal(2, DataAccessBase.SelectDataSet(Page(1, condition)).Tables["T_TestItem"].Rows.Count);
                SelectPaginationParameter all = Page(1, condition);
                // IsNotPagination ignores the page size and index and returns all five rows.
                all.IsNotPagination = true;
                Assert.Equal(5, DataAccessBase.SelectDataSet(all).Tables["T_TestItem"].Rows.Count);
            }
        }

        [Fact]
        public void PagePastTheEnd_GivesTheLastPage_InEitherOrder()
        {
            // Five rows in pages of two make three pages. Page 9 returns page 3, which holds only
            // key+5, and the corrected index is written back into the parameter.
            SelectPaginationParameter past = Page(9, "AND Item_Code LIKE '" + key + "%'");
            Assert.Equal(new[] { key + "5" }, Codes(DataAccessBase.SelectDataSet(past).Tables["T_TestItem"]));
            Assert.Equal(3, past.IntPageIndex);

            SelectPaginationParameter descending = Page(1, "AND Item_Code LIKE '" + key + "%'");
            // IntOrderType 1 reverses the order, so page 1 holds key+5 and key+4.
            descending.IntOrderType = 1;
            Assert.Equal(new[] { key + "5", key + "4" }, Codes(DataAccessBase.SelectDataSet(descending).Tables["T_TestItem"]));
        }

        [Fact]
        public void NoRows_GiveAnEmptyTableOfTheAskedName()
        {
            SelectPaginationParameter none = Page(1, "AND Item_Code = 'none'");
            none.StrDsTablename = "Empty";
            // With no match the DataSet still holds an empty table under the requested name, and
            // SelectRowCount is not set.
            DataSet ds = DataAccessBase.SelectDataSet(none);
            Assert.Equal(0, ds.Tables["Empty"].Rows.Count);
            Assert.Null(ds.ExtendedProperties["SelectRowCount"]);
        }

        [Fact]
        public void SelectPagination_EightArguments_ReadsThePageInTheGivenOrder()
        {
            // The result, key+5 then key+4, shows these arguments ask for a first page of two rows
            // in descending Item_Code order.
            DataSet ds = DataAccessBase.SelectPagination("T_TestItem", 2, 1, 1, "Item_Code", "Item_Code", "Item_Code LIKE '" + key + "%'", 0);
            Assert.Equal(new[] { key + "5", key + "4" }, Codes(ds.Tables["T_TestItem"]));
        }

        [Fact]
        public void Pagedivide_LeavesPageCountAndRowTotal()
        {
            // Pagedivide writes pagenum, ceil(5/2)=3, and totalnum, 5, back onto the PageClass it
            // is given, next to page 2's rows.
            PageClass page = new PageClass { TableName = "T_TestItem", sqlwhere = "Item_Code LIKE '" + key + "%'", OrderColumns = "Item_Code", pageSize = 2, PageNo = 2 };
            DataSet ds = new CommonClass().Pagedivide(page);
            Assert.Equal(new[] { key + "3", key + "4" }, Codes(ds.Tables["T_TestItem"]));
            Assert.Equal(3, page.pagenum);
            Assert.Equal(5, page.totalnum);
        }
    }
}
