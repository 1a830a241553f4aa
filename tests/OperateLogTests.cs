/*
 * Checks that LogWriter.OprationLogWrite and Write insert operation-log rows that carry the
 * header's user and company codes. The writes go through a connection LogWriter opens itself,
 * through the caller's open connection, or inside the caller's transaction. Logged counts rows by
 * content plus all three header fields, so each count of one also proves the header values were
 * stored.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MODEL.PublicControl;
using Xunit;

namespace DAL.Tests
{
    /// <summary>Operation log.</summary>
    public class OperateLogTests : DbTest
    {
        /// <summary>
        /// UserName, OprationCompany and SysUseCompany must land in Operate_User,
        /// Operation_Company_Code and Sys_Company_Code, as Logged's query expects.
        /// </summary>
        private readonly HeaderAuthentication header = new HeaderAuthentication { UserName = "张三", OprationCompany = "OC01", SysUseCompany = "SC01" };

        private static int Logged(string text)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM T_sysOperateLog WHERE Log_Content = @p0 AND Operate_User = '张三' AND Operation_Company_Code = 'OC01' AND Sys_Company_Code = 'SC01'", text));
        }

        [Fact]
        public void OprationLogWrite_WritesOnItsOwnAndOnTheCallersConnection()
        {
            string own = NewKey("新增客户"), given = NewKey("删除客户");
            Assert.True(LogWriter.OprationLogWrite(own, header));
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                Assert.True(LogWriter.OprationLogWrite(given, header, conn));
            }
            Assert.Equal(1, Logged(own));
            Assert.Equal(1, Logged(given));
        }

        [Fact]
        public void OprationLogWrite_InATransactionGoesWithIt()
        {
            string undone = NewKey("回滚"), kept = NewKey("提交");
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                // After the rollback no row may remain, so the write must join the given
                // transaction instead of committing on its own.
                Assert.True(LogWriter.OprationLogWrite(undone, header, tran));
                tran.Rollback();
                tran = conn.BeginTransaction();
                Assert.True(LogWriter.OprationLogWrite(kept, header, tran));
                tran.Commit();
            }
            Assert.Equal(0, Logged(undone));
            Assert.Equal(1, Logged(kept));
        }

        [Fact]
        public void Write_GoesThroughTheCallersDatabaseWithTodaysDate()
        {
            string text = NewKey("写日志");
            // The instance is discarded and kept only for what its constructor sets: the database
            // and procedure that the static Write then uses.
            new LogWriter(new Database(ConnectionString), "P_sysOperateLog_Write");
            Assert.True(LogWriter.Write(text, header, null));
            Assert.Equal(1, Logged(text));
            DateTime date = (DateTime)Scalar("SELECT Operate_Date FROM T_sysOperateLog WHERE Log_Content = @p0", text);
            // Operate_Date must fall within five minutes of the test's clock, so the date is set
            // when the row is written.
            Assert.True(Math.Abs((DateTime.Now - date).TotalMinutes) < 5);
        }
    }
}
