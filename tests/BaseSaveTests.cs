/*
 * Exercises the data-access base class's save paths against T_TestItem: adapter-style saves given
 * insert, update and delete commands, a stored-procedure call that returns an output parameter,
 * and UpdateData driven by a subclass that builds its commands by type. Tests run either on the
 * instance's own connection (autonomous) or on a connection and transaction the test opens itself,
 * and each checks the outcome by reading the table back through Scalar. Keys come from NewKey, and
 * every assertion looks only at rows with those keys. The rollback and Continue tests pre-insert
 * one code and then expect a second insert of that code to fail.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>A caller's subclass that fills the commands of UpdateData in OnGeneratingCommand.</summary>
    public class ItemAccess : DataAccessBase
    {
        public ItemAccess(bool isAutonomy, ConflictModel conflictModel, SqlConnection conn, SqlTransaction tran, DataTable dt)
            : base(isAutonomy, conflictModel, conn, tran, dt)
        {
        }

        /// <summary>
        /// Receives "Insert", "Update" or "Delete" for the command being built; any other value
        /// leaves the command as it is. The fourth argument of each Add is the source column, which
        /// a data adapter reads from each row.
        /// </summary>
        protected override void OnGeneratingCommand(string commandType, SqlCommand command)
        {
            switch (commandType)
            {
                case "Insert":
                    command.CommandText = "INSERT INTO T_TestItem (Item_Code, Item_Name) VALUES (@Item_Code, @Item_Name)";
                    command.Parameters.Add("@Item_Code", SqlDbType.VarChar, 20, "Item_Code");
                    command.Parameters.Add("@Item_Name", SqlDbType.VarChar, 50, "Item_Name");
                    break;
                case "Update":
                    command.CommandText = "UPDATE T_TestItem SET Item_Name = @Item_Name WHERE Item_Code = @Item_Code";
                    command.Parameters.Add("@Item_Code", SqlDbType.VarChar, 20, "Item_Code");
                    command.Parameters.Add("@Item_Name", SqlDbType.VarChar, 50, "Item_Name");
                    break;
                case "Delete":
                    // Unlike the Delete helper below, this parameter keeps the default source
                    // version.
                    command.CommandText = "DELETE FROM T_TestItem WHERE Item_Code = @Item_Code";
                    command.Parameters.Add("@Item_Code", SqlDbType.VarChar, 20, "Item_Code");
                    break;
            }
        }
    }

    /// <summary>Saves through the base.</summary>
    public class BaseSaveTests : DbTest, IClassFixture<ItemTable>
    {
        /// <summary>
        /// Rows.Add leaves each row in the Added state, so an adapter save of this table sends
        /// every row through the insert command; each name is "名称" followed by the code.
        /// </summary>
        private static DataTable Items(params string[] codes)
        {
            DataTable table = new DataTable("T_TestItem");
            table.Columns.Add("Item_Code", typeof(string));
            table.Columns.Add("Item_Name", typeof(string));
            foreach (string code in codes)
            {
                table.Rows.Add(code, "名称" + code);
            }
            return table;
        }

        private static SqlCommand Insert()
        {
            SqlCommand cmd = new SqlCommand("INSERT INTO T_TestItem (Item_Code, Item_Name) VALUES (@Item_Code, @Item_Name)");
            cmd.Parameters.Add("@Item_Code", SqlDbType.VarChar, 20, "Item_Code");
            cmd.Parameters.Add("@Item_Name", SqlDbType.VarChar, 50, "Item_Name");
            return cmd;
        }

        private static SqlCommand Update()
        {
            SqlCommand cmd = new SqlCommand("UPDATE T_TestItem SET Item_Name = @Item_Name WHERE Item_Code = @Item_Code");
            cmd.Parameters.Add("@Item_Code", SqlDbType.VarChar, 20, "Item_Code");
            cmd.Parameters.Add("@Item_Name", SqlDbType.VarChar, 50, "Item_Name");
            return cmd;
        }

        private static SqlCommand Delete()
        {
            SqlCommand cmd = new SqlCommand("DELETE FROM T_TestItem WHERE Item_Code = @Item_Code");
            // A deleted row has no current version to read, so the key has to come from the row's
            // original values.
            cmd.Parameters.Add("@Item_Code", SqlDbType.VarChar, 20, "Item_Code").SourceVersion = DataRowVersion.Original;
            return cmd;
        }

        /// <summary>
        /// The tests treat a null result as the row being absent, as at 470 after the delete.
        /// </summary>
        private static object NameOf(string code)
        {
            return Scalar("SELECT Item_Name FROM T_TestItem WHERE Item_Code = @p0", code);
        }

        [Fact]
        public void DBUpdate_InsertsUpdatesAndDeletesRows()
        {
            string a = NewKey("Save"), b = NewKey("Save");
            DataTable table = Items(a, b);
            Assert.True(new CommonClass().DBUpdate(table, Insert(), Update(), Delete()));
            Assert.Equal("名称" + b, NameOf(b));

            // AcceptChanges marks both inserted rows Unchanged, so the next save sends only the
            // rename as an update and the removal as a delete, not the two rows again as inserts.
            table.AcceptChanges();
            table.Rows[0]["Item_Name"] = "改名";
            table.Rows[1].Delete();
            Assert.True(new DataAccessBase().DBAdapterUpdate(table, Insert(), Update(), Delete()));
            Assert.Equal("改名", NameOf(a));
            Assert.Null(NameOf(b));
        }

        [Fact]
        public void DBUpdate_ReturnsTheOutputParameter()
        {
            string key = NewKey("Save");
            SqlCommand cmd = new SqlCommand("P_TestItem_ADD") { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.Add("@Item_ID", SqlDbType.Int).Direction = ParameterDirection.Output;
            cmd.Parameters.AddWithValue("@Item_Code", key);
            cmd.Parameters.AddWithValue("@Item_Name", "新");
            // The output value comes back as a string, so it is parsed to int before the row is
            // looked up by Item_ID.
            string id = new CommonClass().DBUpdate(cmd, "@Item_ID");
            Assert.Equal(key, Scalar("SELECT Item_Code FROM T_TestItem WHERE Item_ID = @p0", int.Parse(id)));
        }

        [Fact]
        public void UpdateData_SavesOnItsOwnConnectionAndInsideACallersTransaction()
        {
            string own = NewKey("Save"), kept = NewKey("Save"), undone = NewKey("Save");
            // An autonomous instance gets no connection or transaction, and the test expects it to
            // save by itself.
            Assert.True(new ItemAccess(true, ConflictModel.RollBack, null, null, Items(own)).UpdateData());
            Assert.Equal("名称" + own, NameOf(own));

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                Assert.True(new ItemAccess(false, ConflictModel.RollBack, conn, tran, Items(kept)).UpdateData());
                tran.Commit();
                // A committed transaction can't be reused, so a new one is begun on the same open
                // connection; only the rows saved under the committed one should remain.
                tran = conn.BeginTransaction();
                Assert.True(new ItemAccess(false, ConflictModel.RollBack, conn, tran, Items(undone)).UpdateData());
                tran.Rollback();
            }
            Assert.Equal("名称" + kept, NameOf(kept));
            Assert.Null(NameOf(undone));
        }

        [Fact]
        public void NonAutonomousInstance_WorksOnTheCallersOpenConnectionAndTransaction()
        {
            string byCommand = NewKey("Save"), byQuery = NewKey("Save"), byAdapter = NewKey("Save");
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                DataAccessBase data = new DataAccessBase(false, ConflictModel.RollBack, conn, tran, null);
                // This command already carries the caller's connection and transaction, while the
                // next one carries neither, and the test expects the instance to run it on the
                // caller's connection and transaction.
                Assert.Equal(1, data.SelectNonQuery(new SqlCommand("INSERT INTO T_TestItem (Item_Code) VALUES ('" + byCommand + "')", conn, tran)));
                Assert.Equal(1, data.ExecuteNonQuery(new SqlCommand("INSERT INTO T_TestItem (Item_Code) VALUES ('" + byQuery + "')")));
                Assert.True(data.DBAdapterUpdate(Items(byAdapter), Insert(), Update(), Delete()));
                // A non-autonomous instance must leave the caller's connection open after all
                // three saves.
                Assert.Equal(ConnectionState.Open, conn.State);
                tran.Rollback();

                SqlCommand named = new SqlCommand("SELECT @TableName AS Named");
                named.Parameters.AddWithValue("@TableName", "Found");
                // The test expects ConvertToDS to name the result table after the @TableName
                // parameter's value, here "Found".
                Assert.Equal("Found", new DataAccessBase(false, ConflictModel.RollBack, conn, null, null).ConvertToDS(named).Tables["Found"].Rows[0][0]);
            }
            // A count of 0 shows that all three inserts ran inside the transaction rolled back at
            // 519.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM T_TestItem WHERE Item_Code IN (@p0, @p1, @p2)", byCommand, byQuery, byAdapter)));
        }

        [Fact]
        public void Saves_RejectAMissingTableOrMissingCommands()
        {
            DataAccessBase data = new DataAccessBase();
            Assert.Throws<ArgumentNullException>(() => data.DBAdapterUpdate(null, Insert(), Update(), Delete()));
            Assert.Throws<ArgumentNullException>(() => data.DBAdapterUpdate(Items("x"), null, null, null));
            // UpdateData with a null table is expected to throw just as DBAdapterUpdate does.
            Assert.Throws<ArgumentNullException>(() => new ItemAccess(true, ConflictModel.RollBack, null, null, null).UpdateData());
        }

        [Fact]
        public void DBAdapterUpdate_RollsBackEverythingWhenARowFails()
        {
            string key = NewKey("Save"), taken = NewKey("Save");
            Exec("INSERT INTO T_TestItem (Item_Code) VALUES (@p0)", taken);
            // The row for key goes in first and would succeed alone; the failure of the taken code
            // must undo it as well, which the null check then confirms.
            Assert.ThrowsAny<Exception>(() => new DataAccessBase().DBAdapterUpdate(Items(key, taken), Insert(), Update(), Delete()));
            Assert.Null(NameOf(key));
            Assert.ThrowsAny<Exception>(() => new ItemAccess(true, ConflictModel.RollBack, null, null, Items(key, taken)).UpdateData());
            Assert.Null(NameOf(key));
        }

        [Fact]
        public void ContinueModel_MarksTheFailingRowAndReturnsFalse()
        {
            string key = NewKey("Save"), taken = NewKey("Save");
            Exec("INSERT INTO T_TestItem (Item_Code) VALUES (@p0)", taken);
            // The failing row comes first, so a saved key row shows that Continue carries on past
            // a failure. The failed row gets a RowError, and the other row keeps the default empty
            // string.
            DataTable table = Items(taken, key);
            DataAccessBase data = new DataAccessBase(true, ConflictModel.Continue, null, null, null);
            Assert.False(data.DBAdapterUpdate(table, Insert(), Update(), Delete()));
            Assert.NotEqual("", table.Rows[0].RowError);
            Assert.Equal("", table.Rows[1].RowError);
            Assert.Equal("名称" + key, NameOf(key));
        }
    }
}
