/*
 * Writes operation records to the database through stored procedures and writes exception details
 * to a rotating pair of text files, then rewrites exception messages into coded strings for the
 * client. Write uses a Database object and a procedure name held in static fields that the
 * constructor sets, so an instance must be created before Write can succeed. The OprationLogWrite
 * overloads instead build a SqlCommand themselves, on a new connection, a caller's connection or a
 * caller's transaction. Each database path catches its own exceptions, passes them to
 * ErrorLogWirte and returns false. CheckAndWriteError decides from a message's prefix whether to
 * log it and how to rewrite it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Configuration;
using System.Data.Common;
using System.Data;
using System.Web.Configuration;//用来对异常处理

namespace DAL
{
    public class LogWriter
    {
        //初始化数据控制类对象

        private static Database mDatabase;
        /// <summary>
        /// Both fields are static but are set by an instance constructor. Each new LogWriter
        /// therefore replaces the database and procedure used by every later Write call, from any
        /// caller.
        /// </summary>
        private static string mWritePro;
        //初始化后台存储过程
        public LogWriter(Database db, string writePro)
        {
            mDatabase = db;
            mWritePro = writePro;
        }
        //<summary>
        //日志写入方法
        //</summary>
        //<param name="content">需要记入的内容</param>
        //<returns>返回日志写入是否成功</returns>
        public static bool Write(string content, MODEL.PublicControl.HeaderAuthentication Header, DbTransaction tran)
        {
            try
            {
                // Before any LogWriter is constructed mDatabase is null; the resulting exception
                // is caught below, written to the error file and reported as false. A null Header
                // ends the same way.
                DbCommand command = mDatabase.GetStoredProcCommand(mWritePro);
                mDatabase.AddInParameter(command, "@Log_Content", DbType.AnsiString, content);
                mDatabase.AddInParameter(command, "@Operate_User", DbType.AnsiString, Header.UserName);
                mDatabase.AddInParameter(command, "@Operate_Date", DbType.DateTime, DateTime.Now);
                mDatabase.AddInParameter(command, "@OperationCompanyCode", DbType.AnsiString, Header.OprationCompany);
                mDatabase.AddInParameter(command, "@SysCompanyCode", DbType.AnsiString, Header.SysUseCompany);
                // A null transaction runs the command on its own; otherwise it runs inside the
                // caller's transaction. A row count below 1 returns false, and that includes -1.
                int result = tran == null ? mDatabase.ExecuteNonQuery(command) : mDatabase.ExecuteNonQuery(command, tran);
                if (result < 1)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogWirte(ex);
                return false;
            }
            return true;

        }
        //    /// <summary>
        //    /// 操作日志记录并入数据库
        //    /// </summary>
        //    /// <param name="content">日志内容</param>
        //    /// <returns></returns>
        public static bool OprationLogWrite(string oprationLog, MODEL.PublicControl.HeaderAuthentication header)
        {
            // Gets its own connection from Connecter.GetConnection and closes it in finally,
            // whether the insert succeeds, affects no rows or throws.
            SqlCommand objCommand = new SqlCommand();

            try
            {
                objCommand.Connection = Connecter.GetConnection();
                BuildOprationLogCommand(objCommand, oprationLog, header);
                objCommand.Connection.Open();
                int result = objCommand.ExecuteNonQuery();
                if (result < 1)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogWirte(ex);
                return false;
            }
            finally
            {
                // If GetConnection threw, Connection was never assigned and is still null; this
                // check keeps finally from throwing a second exception.
                if (objCommand.Connection != null)
                {
                    objCommand.Connection.Close();
                }
            }

            return true;
        }
        /// <summary>
        /// 日志记录重载
        /// </summary>
        /// <param name="oprationLog"></param>
        /// <param name="header"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool OprationLogWrite(string oprationLog, MODEL.PublicControl.HeaderAuthentication header, SqlConnection conn)
        {
            // Uses the caller's connection as given and neither opens nor closes it, so the caller
            // must pass an open connection and stays its owner. A closed connection makes
            // ExecuteNonQuery throw; that is caught and reported as false.
            SqlCommand objCommand = new SqlCommand();

            try
            {
                objCommand.Connection = conn;
                BuildOprationLogCommand(objCommand, oprationLog, header);
                int result = objCommand.ExecuteNonQuery();
                if (result < 1)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogWirte(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// reload日志记录文件（加入事务）
        /// </summary>
        /// <param name="oprationLog"></param>
        /// <param name="header"></param>
        /// <param name="strTrans"></param>
        /// <returns></returns>
        public static bool OprationLogWrite(string oprationLog, MODEL.PublicControl.HeaderAuthentication header,SqlTransaction trans)
        {
            // Runs on the transaction's connection and enlists in it, so the log row commits or
            // rolls back with the caller's work. A null trans throws on the first line; that is
            // caught, logged and reported as false.
            SqlCommand objCommand = new SqlCommand();

            try
            {
                objCommand.Connection = trans.Connection;
                objCommand.Transaction = trans;
                BuildOprationLogCommand(objCommand, oprationLog, header);
                int result = objCommand.ExecuteNonQuery();
                if (result < 1)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLogWirte(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 构造日志插入的SqlCommand
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="oprationLog">操作记录</param>
        /// <param name="header">用户信息</param>
        private static void BuildOprationLogCommand(SqlCommand cmd, string oprationLog, MODEL.PublicControl.HeaderAuthentication header)
        {
            // The procedure name is fixed here, unlike Write, which uses the name given to the
            // constructor, and the company parameters are spelled with underscores. Each
            // SqlParameter infers its type from the value passed in. Operate_Date is this
            // machine's local time at the moment of the call.
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "P_sysOperateLog_ADD";
            cmd.Parameters.Add(new SqlParameter("@Log_Content", oprationLog));
            cmd.Parameters.Add(new SqlParameter("@Operate_User", header.UserName));
            cmd.Parameters.Add(new SqlParameter("@Operate_Date", DateTime.Now));
            cmd.Parameters.Add(new SqlParameter("@Operation_Company_Code", header.OprationCompany));
            cmd.Parameters.Add(new SqlParameter("@Sys_Company_Code", header.SysUseCompany));
        }

       
        //<summary>
        //异常错误处理，错误内容输出到文本中
        //</summary>
        //<param name="ex"></param>
        public static void ErrorLogWirte(Exception ex)
        {
            // The folder path is stored in the connectionStrings section under this key and read
            // as a plain string. A missing folder is created first so the file operations below
            // have somewhere to write.
            string path = WebConfigurationManager.ConnectionStrings["ClientSystem.Properties.Settings.ErrorFilePath"].ConnectionString;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (File.Exists(Path.Combine(path, "ErrorA.txt")))
            {
                FileStream fs = new FileStream(path + "\\ErrorA.txt", FileMode.Open);
                // Size in whole kilobytes plus one. A 2,500-byte file gives 2 + 1 = 3 and is kept;
                // a 3,072-byte file gives 3 + 1 = 4 and is rotated. Rotation therefore starts once
                // the file reaches 3 KB.
                long length = fs.Length / 1024 + 1;
                fs.Close();
                if (length > 3)
                {
                    // On rotation a closing separator is appended, then ErrorA.txt is copied over
                    // any existing ErrorB.txt and deleted. At most two files exist, and only the
                    // latest full file survives as ErrorB.txt.
                    using (TextWriter tw = File.AppendText(path + "\\ErrorA.txt"))
                    {
                        tw.WriteLine("-------------------------------------------");
                    }
                    File.Copy(path + "\\ErrorA.txt", path + "\\ErrorB.txt", true);

                    File.Delete(Path.Combine(path, "ErrorA.txt"));
                }
            }
            // Runs on every call, rotated or not; File.AppendText creates ErrorA.txt again when it
            // was just deleted.
            Createlog(ex);
        }
        //创建log文件
        private static void Createlog(Exception e)
        {
            string path = WebConfigurationManager.ConnectionStrings["ClientSystem.Properties.Settings.ErrorFilePath"].ConnectionString;
            // Appends one block per exception: a separator line, the local time, the message, the
            // stack trace and a blank line. Inner exceptions are not written.
            using (TextWriter tw = File.AppendText(path + "\\ErrorA.txt"))
            {
                tw.WriteLine("\r\n-------------------------------------------------------------------------------------------------");
                tw.WriteLine("时间：" + DateTime.Now.ToString());
                tw.WriteLine("错误信息：" + e.Message);
                tw.WriteLine("详细信息： \r\n" + e.StackTrace);
                tw.WriteLine();
                tw.Close();
            }
        }
        /// <summary>
        /// 根据异常开头关键字，判断哪些异常信息不需要记录在log文件中
        /// 
        /// </summary>
        /// <param name="errorString">异常信息</param>
        /// <returns></returns>
        private static bool IsSealedError(string errorString)
        {
            // Messages starting with EX0_ or EX1_ return false, and the callers pass them through
            // untouched and unlogged. Anything else returns true and is logged and rewritten. A
            // message shorter than four characters makes Substring throw
            // ArgumentOutOfRangeException, which reaches the caller of CheckAndWriteError.
            if (errorString.Substring(0, 4) == "EX0_" || errorString.Substring(0, 4) == "EX1_")
            {
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// 判断是否需要封装异常信息（用于返回客户端）并记录异常日志
        /// </summary>
        /// <param name="erro">异常对象</param>
        /// <returns></returns>
        public static string CheckAndWriteError(Exception erro)
        {
            // Example: a message beginning with EX1_ comes back unchanged and is not logged.
            // Timeout expired is logged, then returned as EX2_WZ0000:Timeout expired when
            // IsThrowToClient reads true, or passed through SiftMessage when it reads false.
            string strError = erro.Message;
            if (IsSealedError(strError))
            {
                // Logging happens before the message is rewritten, so the file keeps the original
                // text even when the client sees a replacement.
                ErrorLogWirte(erro);
                //web.config中根据需要在“IsThrowToClient”节点配置异常信息抛出的类型
                if (Convert.ToBoolean(WebConfigurationManager.ConnectionStrings["ClientSystem.Properties.Settings.IsThrowToClient"].ConnectionString))
                {
                    // IsThrowToClient is parsed with Convert.ToBoolean, so a value other than true
                    // or false, in any letter case, throws FormatException out of this method.
                    strError = "EX2_WZ0000:" + strError;
                }
                else
                {
                    strError = SiftMessage(strError);
                }
            }
            return strError;
        }
        /// <summary>
        /// 判断是否需要封装异常信息（用于返回客户端）并记录异常日志
        /// </summary>
        /// <param name="erro">异常对象</param>
        /// <param name="ds">需要回传异常的DataSet(数据返回)</param>
        public static void CheckAndWriteError(Exception erro, DataSet ds)
        {
            // Applies the same prefix rules as the string overload but delivers the result through
            // the DataSet instead of a return value.
            string strError = erro.Message;
            if (IsSealedError(strError))
            {
                ErrorLogWirte(erro);
                if (Convert.ToBoolean(WebConfigurationManager.ConnectionStrings["ClientSystem.Properties.Settings.IsThrowToClient"].ConnectionString))
                {
                    strError = "EX2_WZ0000:" + strError;
                }
                else
                {
                    strError = SiftMessage(strError);
                }
            }


            // ExtendedProperties.Add throws on an existing key, so any earlier Error entry is
            // removed first and the DataSet ends up holding only the latest message. A null ds
            // throws here, after the error has already been logged.
            if (ds.ExtendedProperties["Error"] != null)
            {
                ds.ExtendedProperties.Remove("Error");
            }
            ds.ExtendedProperties.Add("Error", strError);
        }
        
        /// <summary>
        /// 对异常异常消息的粗略处理
        /// </summary>
        /// <param name="strError"></param>
        /// <returns></returns>
        private static string SiftMessage(string strError)
        {
            // Order matters: the duplicate-key phrase is checked before the connection word, so a
            // message containing both maps to EX0_WZ0001. Both replacements start with EX0_, so if
            // passed back into CheckAndWriteError, IsSealedError would let them through unlogged.
            if(strError.Contains("插入重复键"))
            {
                strError = "EX0_WZ0001:请不要输入重复值";
            }
            else if( strError.Contains("连接"))
            {
                strError = "EX0_WZ0002:服务器端连接异常";
            }else
            strError = "EX2_WZ0000:" + WebConfigurationManager.ConnectionStrings["ClientSystem.Properties.Settings.ServerErrorMessage"].ConnectionString;
            return strError;
        }

    }
}
