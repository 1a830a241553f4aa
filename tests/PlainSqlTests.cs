/*
 * Tests the raw SQL helpers of CommonClass and DataAccessBase against T_TestItem. The ItemTable
 * fixture creates that table, with the P_TestItem_ADD procedure, once for each test class that
 * uses it. Each test inserts rows under its own NewKey prefix, runs them through one helper and
 * reads the result back through another helper or through DbTest.Scalar.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>The table and procedure that the plain SQL and base save tests work on; made once.</summary>
    public class ItemTable : DbTest
    {
        /// <summary>
        /// Runs as a class fixture. Its DbTest base constructor sets the connection string before
        /// the DDL runs, and IF NOT EXISTS lets later runs reuse the objects.
        /// </summary>
        public ItemTable()
        {
            new CommonClass().ExeSql(@"CREATE TABLE IF NOT EXISTS T_TestItem (Item_ID int AUTO_INCREMENT PRIMARY KEY,
                Item_Code varchar(20) NOT NULL UNIQUE, Item_Name varchar(50), Amount decimal(10,2))");
            // The procedure inserts an item and returns the new identity through its OUT
            // parameter.
            new CommonClass().ExeSql(@"CREATE PROCEDURE IF NOT EXISTS P_TestItem_ADD(OUT Item_ID int, IN Item_Code varchar(20), IN Item_Name varchar(50))
                BEGIN
                    INSERT INTO T_TestItem (Item_Code, Item_Name) VALUES (Item_Code, Item_Name);
                    SET Item_ID = LAST_INSERT_ID();
                END");
        }
    }

    /// <summary>Plain SQL access.</summary>
    public class PlainSqlTests : DbTest, IClassFixture<ItemTable>
    {
        [Fact]
        public void CommonClass_RunsAndReadsPlainSql()
        {
            string key = NewKey("Sql");
            CommonClass common = new CommonClass();
            // ExeSql returns the affected row count, 2 for this two-row insert, and excsql returns
            // 1 for the single-row update.
            Assert.Equal(2, common.ExeSql("INSERT INTO T_TestItem (Item_Code, Item_Name) VALUES ('" + key + "a', '甲'), ('" + key + "b', '乙')"));
            Assert.Equal(1, common.excsql("UPDATE T_TestItem SET Item_Name = '丙' WHERE Item_Code = '" + key + "b'", CommandType.Text));

            string select = "SELECT Item_Code, Item_Name FROM T_TestItem WHERE Item_Code LIKE '" + key + "%' ORDER BY Item_Code";
            // GetDataSetbysql names the table after its second argument, while Getbysql uses the
            // fixed name table.
            DataTable named = common.GetDataSetbysql(select, "Items").Tables["Items"];
            Assert.Equal(new object[] { key + "a", "甲" }, named.Rows[0].ItemArray);
            Assert.Equal("丙", named.Rows[1]["Item_Name"]);
            Assert.Equal(2, common.Getbysql(select).Tables["table"].Rows.Count);
            Assert.Equal(2, common.ExecuteDataSet(select, "T_TestItem").Tables["T_TestItem"].Rows.Count);
        }

        [Fact]
        public void DataAccessBase_SelectsSeveralResultSetsScalarsAndCounts()
        {
            string key = NewKey("Sql");
            DataAccessBase data = new DataAccessBase();
            Assert.Equal(1, data.SelectNonQuery(new SqlCommand("INSERT INTO T_TestItem (Item_Code, Amount) VALUES ('" + key + "', 12.34)")));

            SqlCommand two = new SqlCommand("SELECT Item_Code, Amount FROM T_TestItem WHERE Item_Code = '" + key + "'; SELECT COUNT(*) AS Total FROM T_TestItem WHERE Item_Code = '" + key + "'");
            // Names are given to the result sets in order: the first SELECT fills Item and the
            // COUNT fills ItemCount.
            DataSet ds = data.SelectDataSet(two, new[] { "Item", "ItemCount" });
            Assert.Equal(12.34m, ds.Tables["Item"].Rows[0]["Amount"]);
            Assert.Equal(1, ds.Tables["ItemCount"].Rows[0]["Total"]);

            Assert.Equal(12.34m, data.SelectScalar(new SqlCommand("SELECT Amount FROM T_TestItem WHERE Item_Code = '" + key + "'")));
            Assert.Equal(key, data.ExecuteDataSetbysql("SELECT Item_Code FROM T_TestItem WHERE Item_Code = '" + key + "'", "Found").Tables["Found"].Rows[0][0]);
        }

        [Fact]
        public void ExecuteNonQuery_RollsBackTheWholeCommandWhenAStatementFails()
        {
            string key = NewKey("Sql");
            // The second insert repeats the unique Item_Code and fails. A count of 0 shows
            // ExecuteNonQuery also undid the first insert, so the whole command runs as one unit.
            SqlCommand cmd = new SqlCommand("INSERT INTO T_TestItem (Item_Code) VALUES ('" + key + "'); INSERT INTO T_TestItem (Item_Code) VALUES ('" + key + "')");
            Assert.ThrowsAny<Exception>(() => new DataAccessBase().ExecuteNonQuery(cmd));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM T_TestItem WHERE Item_Code = @p0", key)));
        }

        [Fact]
        public void ChineseTextRoundTripsThroughAVarcharParameter()
        {
            string key = NewKey("Sql");
            SqlCommand insert = new SqlCommand("INSERT INTO T_TestItem (Item_Code, Item_Name) VALUES (@Code, @Name)");
            // Both parameters are AnsiString, sent as non-Unicode. The lookup through a second
            // AnsiString parameter must still match the Chinese name exactly.
            insert.Parameters.Add(new SqlParameter("@Code", DbType.AnsiString) { Value = key });
            insert.Parameters.Add(new SqlParameter("@Name", DbType.AnsiString) { Value = "上海货运代理有限公司" + key });
            Assert.Equal(1, new DataAccessBase().ExecuteNonQuery(insert));

            SqlCommand select = new SqlCommand("SELECT Item_Code FROM T_TestItem WHERE Item_Name = @Name");
            select.Parameters.Add(new SqlParameter("@Name", DbType.AnsiString) { Value = "上海货运代理有限公司" + key });
            Assert.Equal(key, new DataAccessBase().SelectScalar(select));
        }
    }
}
