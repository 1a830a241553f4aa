/*
 * Tests LogWriter's error file and its mapping of exception messages to client error codes,
 * without a database. The log folder comes from a connection-string entry in the test config. Each
 * test deletes that folder first, so file checks see only that test's writes. The assembly
 * attribute turns off parallel runs, because all these tests share the folder.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using DAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAL.Tests
{
    /// <summary>Error log and client error text (no database).</summary>
    public class ErrorLogTests
    {
        /// <summary>
        /// The folder path is stored under connectionStrings, so it is read with
        /// ConfigurationManager like a connection string.
        /// </summary>
        private readonly string folder = ConfigurationManager.ConnectionStrings["ClientSystem.Properties.Settings.ErrorFilePath"].ConnectionString;
        private string FileA { get { return Path.Combine(folder, "ErrorA.txt"); } }
        private string FileB { get { return Path.Combine(folder, "ErrorB.txt"); } }

        public ErrorLogTests()
        {
            // Deletes the whole folder recursively. The first test then shows that ErrorLogWirte
            // creates it again on demand.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private static void CheckInOtherDomain()
        {
            // Runs inside the second AppDomain, so LogWriter reads that domain's config. The
            // result goes back through SetData because a DoCallBack delegate returns nothing.
            AppDomain.CurrentDomain.SetData("result", LogWriter.CheckAndWriteError(new Exception("不能在对象中插入重复键。")));
        }

        [Fact]
        public void ErrorLogWirte_AppendsTheEntryToErrorA()
        {
            LogWriter.ErrorLogWirte(new Exception("磁盘已满 first"));
            LogWriter.ErrorLogWirte(new Exception("second failure"));

            string text = File.ReadAllText(FileA);
            Assert.Contains("错误信息：磁盘已满 first", text);
            Assert.Contains("错误信息：second failure", text);
            // Small entries are only appended to ErrorA. ErrorB appears only on rollover.
            Assert.False(File.Exists(FileB));
        }

        [Fact]
        public void ErrorLogWirte_MovesErrorAToErrorBFromThreeKilobytes()
        {
            Directory.CreateDirectory(folder);
            // 3071 ASCII characters, one under 3072, do not trigger rollover. At exactly 3072 the
            // next write moves the file, so the rule is size ≥ 3072.
            File.WriteAllText(FileA, new string('a', 3071));
            LogWriter.ErrorLogWirte(new Exception("below the limit"));
            Assert.False(File.Exists(FileB));

            File.WriteAllText(FileA, new string('b', 3072));
            LogWriter.ErrorLogWirte(new Exception("at the limit"));

            // After rollover ErrorB starts with the full old content followed by a separator line,
            // and ErrorA keeps the new entry without any old content.
            string archived = File.ReadAllText(FileB);
            Assert.StartsWith(new string('b', 3072), archived);
            Assert.Contains("-------------------------------------------", archived.Substring(3072));
            string current = File.ReadAllText(FileA);
            Assert.DoesNotContain("b", current.Replace("错误信息：at the limit", ""));
            Assert.Contains("at the limit", current);
        }

        [Fact]
        public void CheckAndWriteError_PassesOwnMessagesUnchangedAndUnlogged()
        {
            // Messages that already carry an EX code prefix are returned as they are and write no
            // log file.
            Assert.Equal("EX0_WZ0001:重复", LogWriter.CheckAndWriteError(new Exception("EX0_WZ0001:重复")));
            Assert.Equal("EX1_AB:业务规则", LogWriter.CheckAndWriteError(new Exception("EX1_AB:业务规则")));
            Assert.False(File.Exists(FileA));
        }

        [Fact]
        public void CheckAndWriteError_SiftsServerMessagesAndLogsThem()
        {
            // Known server messages map to fixed codes. Anything unrecognised gets the generic EX2
            // text, and its original message is written to ErrorA.
            Assert.Equal("EX0_WZ0001:请不要输入重复值", LogWriter.CheckAndWriteError(new Exception("不能在对象中插入重复键。")));
            Assert.Equal("EX0_WZ0002:服务器端连接异常", LogWriter.CheckAndWriteError(new Exception("无法打开数据库连接")));
            Assert.Equal("EX2_WZ0000:服务器端处理异常，请与管理员联系", LogWriter.CheckAndWriteError(new Exception("Invalid column name 'X'")));
            Assert.Contains("Invalid column name 'X'", File.ReadAllText(FileA));
        }

        [Fact]
        public void CheckAndWriteError_ThrowsTheMessageThroughWhenConfigured()
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            string config = Path.GetFullPath("throw.config");
            // Copies the running config with IsThrowToClient switched from false to true. Replace
            // matches the exact attribute text, so a config written differently would leave the
            // flag unchanged.
            File.WriteAllText(config, File.ReadAllText(setup.ConfigurationFile).Replace("IsThrowToClient\" connectionString=\"false", "IsThrowToClient\" connectionString=\"true"));
            setup.ConfigurationFile = config;
            // A new AppDomain built from the edited setup reads the edited config. With the flag
            // on, the raw message comes back under the EX2 prefix instead of the duplicate-value
            // text.
            AppDomain domain = AppDomain.CreateDomain("IsThrowToClient", null, setup);
            domain.DoCallBack(CheckInOtherDomain);
            Assert.Equal("EX2_WZ0000:不能在对象中插入重复键。", domain.GetData("result"));
            AppDomain.Unload(domain);
        }

        [Fact]
        public void CheckAndWriteError_DataSetFormKeepsOnlyTheLatestError()
        {
            DataSet ds = new DataSet();
            // The DataSet form stores the client text in ExtendedProperties["Error"]. The second
            // call overwrites the first, and server messages are still logged to ErrorA.
            LogWriter.CheckAndWriteError(new Exception("EX1_first"), ds);
            LogWriter.CheckAndWriteError(new Exception("无法连接到服务器"), ds);
            Assert.Equal("EX0_WZ0002:服务器端连接异常", ds.ExtendedProperties["Error"]);
            Assert.Contains("无法连接到服务器", File.ReadAllText(FileA));
        }
    }
}
