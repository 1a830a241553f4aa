/*
 * Wraps SqlClient access around one connection, an optional caller-supplied transaction, a shared
 * SqlDataAdapter and a DataTable to write back. mIsAutonomy decides ownership: when it is true,
 * most instance methods open and close mConn themselves and begin, commit or roll back their own
 * transaction; when it is false, they use the caller's connection and mTran and leave them open.
 * Instance methods run queries, non-queries, scalars and adapter updates, while the static methods
 * build SELECT and COUNT text from a SelectPaginationParameter and page through P_SelectPagination
 * on a connection of their own. Row events from the adapters pass through handlers that set
 * mHasException and, in Continue mode, keep the update going before re-raising the event to
 * subscribers. Subclasses plug in through AddCommandParam, OnGeneratingCommand and the virtual row
 * handlers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL.PublicControl;
using DAL;
namespace SoftSales.DAL.PublicControl
{
    /// <summary>
    /// 说明：数据访问层基类，用于访问数据库
    ///     注：新建模块DataAccess类继承此类
    /// </summary>
    public class DataAccessBase
    {
        #region 委托事件定义
        /// <summary>
        /// Sql数据库操作更新数据时ROW更行触发前的事件
        /// </summary>
        public event SqlRowUpdatingEventHandler RowUpdating;
        /// <summary>
        /// Sql数据库操作更新数据时ROW更行触发后的事件
        /// </summary>
        public event SqlRowUpdatedEventHandler RowUpdated;
        #endregion

        #region 字段定义
        #region 事件触发
        /// <summary>
        /// Sql数据库操作更新数据时ROW更行触发前的事件触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void sqlDbAdapater_RowUpdating(object sender, SqlRowUpdatingEventArgs e)
        {
            // With no subscribers the event delegate is null, so it is invoked only when someone
            // has attached.
            if (this.RowUpdating != null)
            {
                //事件委托触发
                RowUpdating(this, e);
            }
        }
        /// <summary>
        /// Sql数据库操作更新数据时ROW更行触发后的事件触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void sqlDbAdapater_RowUpdated(object sender, SqlRowUpdatedEventArgs e)
        {
            // Any failed row sets the flag. Only Continue mode changes the status so the adapter
            // skips the throw, records the message on the row and moves on. In RollBack mode the
            // status stays, the adapter throws, and the caller rolls back.
            if (e.Status == UpdateStatus.ErrorsOccurred)
            {
                mHasException = true; //非空验证限制

                if (this.mConflictModel == ConflictModel.Continue) //数据链接出错采用处理模式
                {
                    e.Status = UpdateStatus.Continue; //继续接下的事情
                    e.Row.RowError = e.Errors.Message;
                }
            }
            // Subscribers are notified after the status has been changed, so they see Continue and
            // may set it back.
            if (RowUpdated != null)
            {
                //事件委托出发
                RowUpdated(this, e);
            }
        }
        #endregion
        #endregion

        #region 字段变量
        /// <summary>
        /// 是否自主连接is create connection and open connection ; autonomy ? is true : false;
        /// </summary>
        protected bool mIsAutonomy = true;

        /// <summary>
        /// 数据库连接出错处理模式 RollBack ; Continue;
        /// </summary>
        protected ConflictModel mConflictModel = ConflictModel.RollBack; //数据链接出错采用处理模式

        /// <summary>
        /// SqlConnection sql连接
        /// </summary>
        protected SqlConnection mConn = null;

        /// <summary>
        /// SqlConnection sql事物
        /// </summary>
        protected SqlTransaction mTran = null;

        /// <summary>
        /// SqlDataAdapter 
        /// </summary>
        protected SqlDataAdapter mAdapter = new SqlDataAdapter();

        /// <summary>
        /// 操作数据表
        /// </summary>
        protected DataTable mOprationData = null;

        /// <summary>
        /// 操作数据表是否存在异常
        /// </summary>
        protected bool mHasException = false;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public DataAccessBase()
        {
            // The connection is only created here, not opened; each method opens it when needed.
            mConn = Connecter.CreateConnection(); //创建连接
            mTran = null;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isAutonomy">isAutonomy</param>
        /// <param name="conflictModel">conflictModel</param>
        /// <param name="conn">conn</param>
        /// <param name="tran">tran</param>
        /// <param name="dt">dt</param>
        public DataAccessBase(bool isAutonomy, ConflictModel conflictModel, SqlConnection conn, SqlTransaction tran, DataTable dt)
        {
            // The caller's connection and transaction are kept only when isAutonomy is false; the
            // block below replaces them with a new connection and no transaction.
            this.mIsAutonomy = isAutonomy;
            this.mConflictModel = conflictModel;
            this.mConn = conn;
            this.mTran = tran;
            this.mOprationData = dt;

            if (isAutonomy)
            {
                mConn = Connecter.CreateConnection(); //创建连接
                mTran = null;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 操作数据表是否存在异常
        /// </summary>
        public bool HasException
        {
            // Set by the row-updated handlers and by a failed UpdateData, and cleared only at the
            // start of DBAdapterUpdate.
            get { return mHasException; }
        }

        /// <summary>
        /// 操作数据表
        /// </summary>
        public DataTable OprationData
        {
            // UpdateData writes this table back, so it must be set before that call.
            get { return this.mOprationData; }
            set { this.mOprationData = value; }
        }
        #endregion


        #region 对外接口

        /// <summary>
        /// 从数据库中查询一个DataSet,适用于数据量小时查询 DB select
        /// </summary>
        /// <param name="selectCommand">selectCommand</param>
        /// <param name="tableNames">tableNames</param>
        /// <returns>返回一个新的DataSet</returns>
        public virtual DataSet SelectDataSet(SqlCommand selectCommand, string[] tableNames)
        {
            try
            {
                // The shared adapter is replaced on every select, so mappings from an earlier call
                // do not carry over.
                mAdapter = new SqlDataAdapter();
                DataSet DataSetSelected = new DataSet();

                // Gives slow queries three minutes instead of the SqlCommand default of 30
                // seconds.
                selectCommand.CommandTimeout = 180;
                // A connection already on the command is kept; otherwise mConn is reused, and a
                // new one is fetched only when mConn is null.
                if (selectCommand.Connection == null)
                {
                    if (mConn == null)
                    {
                        mConn = Connecter.GetConnection(); //创建连接
                    }
                    selectCommand.Connection = mConn;
                }

                mAdapter.SelectCommand = selectCommand;

                // The adapter names result sets "Table", "Table1", "Table2"; so {"A","B"} maps the
                // first to "A" and the second to "B". An empty array adds no mappings, and the
                // tables keep the default names.
                for (int i = 0; i < tableNames.Length; i++)
                {
                    if (i == 0)
                    {
                        mAdapter.TableMappings.Add("Table", tableNames[i]);
                    }
                    else
                    {
                        mAdapter.TableMappings.Add("Table" + i.ToString(), tableNames[i]);
                    }
                }

                // Because the connection is opened here, Fill leaves it open, and the finally
                // block alone decides whether it is closed.
                if (mAdapter.SelectCommand.Connection.State != ConnectionState.Open)
                {
                    mAdapter.SelectCommand.Connection.Open();
                }

                mAdapter.Fill(DataSetSelected);

                return DataSetSelected;
            }
            finally
            {
                // A non-autonomous caller gets its connection back open, even if this method was
                // the one that opened it.
                if (mIsAutonomy)
                {
                    if (mAdapter.SelectCommand.Connection != null)
                    {
                        mAdapter.SelectCommand.Connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 查询数据库记录
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <returns>缓存数据集</returns>
        public static DataSet SelectDataSet(SelectPaginationParameter parameter)
        {
            // IsNotPagination selects a single plain SELECT; otherwise the count-then-procedure
            // paging path runs.
            if (parameter.IsNotPagination)  //非分页实现
            {
                return DataAccessBase.SelectData(parameter);
            }
            else  //分页实现
            {
                return DataAccessBase.SelectPagination(parameter);
            }
        }

        /// <summary>
        /// 在数据库中执行语句无返回值 DB SqlCommand
        /// </summary>
        /// <param name="selectCommand">selectCommand</param>
        /// <returns>bool add != -1</returns>
        public virtual int SelectNonQuery(SqlCommand selectCommand)
        {
            try
            {
                // Unlike SelectDataSet, a command with no connection always gets a newly fetched
                // one, which also replaces mConn.
                if (selectCommand.Connection == null)
                {
                    mConn = Connecter.GetConnection(); //创建连接
                    selectCommand.Connection = mConn;
                }

                if (selectCommand.Connection.State != ConnectionState.Open)
                {
                    selectCommand.Connection.Open();
                }
                // No transaction is started here, so each statement commits on its own unless the
                // caller set a transaction on the command.
                return selectCommand.ExecuteNonQuery();
            }
            finally
            {
                if (mIsAutonomy)
                {
                    if (selectCommand.Connection != null)
                    {
                        selectCommand.Connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 在数据库中执行语句有返回值
        /// </summary>
        /// <param name="selectCommand">selectCommand</param>
        /// <returns>返回一个标量</returns>
        public virtual object SelectScalar(SqlCommand selectCommand)
        {
            try
            {
                if (selectCommand.Connection == null)
                {
                    mConn = Connecter.GetConnection(); //创建连接
                    selectCommand.Connection = mConn;
                }
                if (selectCommand.Connection.State != ConnectionState.Open)
                {
                    selectCommand.Connection.Open();
                }
                // ExecuteScalar yields the first column of the first row, or null when the query
                // returns no rows.
                return selectCommand.ExecuteScalar();
            }
            finally
            {
                if (mIsAutonomy)
                {
                    if (selectCommand.Connection != null)
                    {
                        selectCommand.Connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// DB Adapter Util More Parameter
        /// </summary>
        /// <param name="updataTable">updataTable</param>
        /// <param name="commandInsert">commandInsert</param>
        /// <param name="commandUpdate">commandUpdate</param>
        /// <param name="commandDelete">commandDelete</param>
        /// <returns>bool</returns>
        public bool DBAdapterUpdate(DataTable updataTable, SqlCommand commandInsert, SqlCommand commandUpdate, SqlCommand commandDelete)
        {
            //null it
            if (updataTable == null)
            {
                // The message text is passed as the parameter name of the exception.
                throw new ArgumentNullException("数据不能为空");
            }
            //commm it all null error
            if (commandInsert == null && commandUpdate == null && commandDelete == null)
            {
                // At least one of the three commands is required; a row whose state needs a
                // missing command makes the adapter throw during Update.
                throw new ArgumentNullException("数据库对象不能为空");
            }

            // Reset so the returned value reflects only the rows of this call.
            mHasException = false;
            // A fresh adapter per call keeps the handlers from piling up on the shared mAdapter.
            SqlDataAdapter dbAdapter = new SqlDataAdapter();

            dbAdapter.RowUpdating += new SqlRowUpdatingEventHandler(sqlDbAdapater_RowUpdating);

            dbAdapter.RowUpdated += new SqlRowUpdatedEventHandler(sqlDbAdapater_RowUpdated);

            if (mConn != null && mConn.State != ConnectionState.Open) //为false
            {
                mConn.Open(); //打开连接
            }
            // In autonomous mode a new transaction is started on mConn; otherwise the caller's
            // mTran is used, and it must belong to mConn.
            SqlTransaction mtx = mIsAutonomy ? mConn.BeginTransaction() : mTran; //开始事务链接，非自主时用调用者的事务
            int iRow;

            try
            {
                // using ignores a null value, so only a transaction begun here is disposed; the
                // caller's transaction is left alone.
                using (mIsAutonomy ? mtx : null)
                {
                    //存在插入，直接赋值
                    if (commandInsert != null)
                    {
                        // Each command is bound to mConn and the same transaction, since SqlClient
                        // refuses to run a command without it while a local transaction is pending
                        // on the connection.
                        dbAdapter.InsertCommand = commandInsert;
                        dbAdapter.InsertCommand.Connection = mConn;
                        dbAdapter.InsertCommand.Transaction = mtx;
                    }
                    //存在删除，直接赋值
                    if (commandDelete != null)
                    {
                        dbAdapter.DeleteCommand = commandDelete;
                        dbAdapter.DeleteCommand.Connection = mConn;
                        dbAdapter.DeleteCommand.Transaction = mtx;
                    }
                    //存在更新，直接赋值
                    if (commandUpdate != null)
                    {
                        dbAdapter.UpdateCommand = commandUpdate;
                        dbAdapter.UpdateCommand.Connection = mConn;
                        dbAdapter.UpdateCommand.Transaction = mtx;
                    }


                    // Update runs the insert, update or delete command for each Added, Modified or
                    // Deleted row and accepts each row that succeeds.
                    iRow = dbAdapter.Update(updataTable);
                    // Only a transaction begun here is committed; with a caller's transaction,
                    // committing is left to the caller.
                    if (mIsAutonomy) mtx.Commit(); //提交源数据到数据库 

                    //清空执行load参数                             
                    if (dbAdapter.UpdateCommand != null) dbAdapter.UpdateCommand.Parameters.Clear();
                    // The parameters are cleared only after success, so the command objects come
                    // back empty and need their parameters added again before reuse.
                    if (dbAdapter.InsertCommand != null) dbAdapter.InsertCommand.Parameters.Clear();
                    if (dbAdapter.DeleteCommand != null) dbAdapter.DeleteCommand.Parameters.Clear();
                }//end using

            }
            catch (Exception ex)
            {
                // By the time this runs, the using block has disposed the transaction, which rolls
                // it back; a failing Rollback here is ignored so the original error is the one
                // that surfaces.
                try
                {
                    if (mIsAutonomy) mtx.Rollback(); //返回事务
                }
                catch
                {
                    //do not hide exception
                }
                // The error is rethrown as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Only an autonomous instance closes the connection; a caller's connection stays
                // open for the rest of its transaction.
                if (mIsAutonomy && mConn != null && mConn.State == ConnectionState.Open)
                {
                    mConn.Close();
                }
            }

            // True means no row reported an error. False can appear only in Continue mode, because
            // in RollBack mode a row error throws instead.
            if (mHasException)
            {
                return false;
            }
            else //无异常
            {
                return true;
            }
        }


        /// <summary>
        /// 执行插入、更新、删除的存储过程
        /// 如插入时有自动产生的标识列的值，通过SqlParameter类型的输出参数得到
        /// add update del stored procedure
        /// </summary>
        /// <param name="sqlCmd">sqlCmd</param>
        /// <param name="OutParameterName">OutParameterName</param>
        /// <returns>返回结果</returns>
        public string ExecuteNonQuery(SqlCommand sqlCmd, string OutParameterName)
        {
            int iRow = 0;
            string rtString = "";
            // The command's own connection is always replaced by mConn.
            sqlCmd.Connection = mConn;

            if (mConn != null && mConn.State != ConnectionState.Open)
            {
                mConn.Open(); //false
            }

            // A transaction is begun only in autonomous mode; otherwise the caller's mTran is
            // attached below.
            using (SqlTransaction mtx = mIsAutonomy ? mConn.BeginTransaction() : null)
            {
                try
                {
                    sqlCmd.Transaction = mIsAutonomy ? mtx : mTran;
                    iRow = sqlCmd.ExecuteNonQuery();
                    // The value is read after execution, so the parameter must already be in the
                    // collection with an output direction. A DBNull value becomes an empty string,
                    // and an unknown name throws, which rolls the transaction back.
                    if (!String.IsNullOrEmpty(OutParameterName))
                    {
                        rtString = sqlCmd.Parameters[OutParameterName].Value.ToString();
                    }

                    if (mIsAutonomy) mtx.Commit(); //提交源数据到数据库 

                    // The parameters are cleared only when the call succeeds.
                    sqlCmd.Parameters.Clear();
                }
                catch (Exception ex)
                {
                    // Here the rollback runs inside the using block, before the transaction is
                    // disposed.
                    if (mIsAutonomy) mtx.Rollback();
                    throw new Exception(ex.Message);
                }
                finally
                {
                    if (mIsAutonomy && mConn != null && mConn.State == ConnectionState.Open)
                    {
                        mConn.Close();
                    }
                }
            }
            return rtString;
        }

        /// <summary>
        /// 返回DataSet
        /// return Dataset 
        /// </summary>
        /// <param name="cmdSqlQuerySentence">cmdSqlQuerySentence</param>
        /// <param name="tableName">tableName</param>
        /// <returns>返回DataSet</returns>
        public DataSet ExecuteDataSetbysql(string cmdSqlQuerySentence, string tableName)
        {
            // An empty query or table name returns null; a null argument throws on Length.
            if (cmdSqlQuerySentence.Length > 0 && tableName.Length > 0)
            {
                SqlCommand myCmd = new SqlCommand();
                myCmd.CommandType = CommandType.Text;
                myCmd.CommandText = cmdSqlQuerySentence;
                // The query always runs on mConn, whatever the autonomy mode.
                myCmd.Connection = mConn;
                DataSet myDataSet = new DataSet();
                using (SqlDataAdapter myAdapter = new SqlDataAdapter())
                {
                    myAdapter.SelectCommand = myCmd;
                    try
                    {
                        if (mConn != null && mConn.State != ConnectionState.Open) //mConn.State=Close
                        {
                            mConn.Open();
                        }
                        myAdapter.Fill(myDataSet, tableName);  //数据填充至DataSet
                        // The connection is closed after the fill even when it belongs to a
                        // non-autonomous caller.
                        if (mConn != null && mConn.State != ConnectionState.Closed)
                        {
                            mConn.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (mConn != null && mConn.State != ConnectionState.Closed)
                        {
                            mConn.Close();
                        }
                        throw new Exception(ex.Message);
                    }
                }
                return myDataSet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// executeNonQuery more parameter
        /// </summary>
        /// <param name="sqlCmd">sqlCmd</param>
        /// <returns>返回结果</returns>
        public int ExecuteNonQuery(SqlCommand sqlCmd)
        {
            // Same transaction pattern as the output-parameter overload, but it returns the
            // affected-row count and leaves the command's parameters in place.
            int iRow = 0;
            if (mConn != null && mConn.State != ConnectionState.Open)
            {
                mConn.Open(); //false
            }


            using (SqlTransaction mtx = mIsAutonomy ? mConn.BeginTransaction() : null)
            {
                try
                {
                    sqlCmd.Connection = mConn;
                    sqlCmd.Transaction = mIsAutonomy ? mtx : mTran;
                    iRow = sqlCmd.ExecuteNonQuery();
                    if (mIsAutonomy) mtx.Commit(); //提交源数据到数据库                      
                }
                catch (Exception ex)
                {
                    if (mIsAutonomy) mtx.Rollback(); //返回事务
                    throw new Exception(ex.Message);
                }
                finally
                {
                    if (mIsAutonomy && mConn != null && mConn.State == ConnectionState.Open)
                    {
                        mConn.Close();
                    }
                }
            }
            return iRow;
        }

        /// <summary>
        /// 执行Select语句返回DataSet
        /// Select return  ataSet
        /// </summary>
        /// <param name="cmdSqlQuerySentence">cmdSqlQuerySentence</param>
        /// <param name="tableName">tableName</param>
        /// <returns>返回一个DataSet</returns>
        public DataSet ExecuteDataSet(string cmdSqlQuerySentence, string tableName)
        {
            // Behaves exactly like ExecuteDataSetbysql: the table is named tableName, mConn is
            // closed afterwards, and null is returned for empty input.
            if (cmdSqlQuerySentence.Length > 0 && tableName.Length > 0)
            {
                SqlCommand myCmd = new SqlCommand();
                myCmd.CommandType = CommandType.Text;
                myCmd.CommandText = cmdSqlQuerySentence;
                myCmd.Connection = mConn;
                DataSet myDataSet = new DataSet();
                using (SqlDataAdapter myAdapter = new SqlDataAdapter())
                {
                    myAdapter.SelectCommand = myCmd;
                    try
                    {
                        if (mConn != null && mConn.State != ConnectionState.Open) //mConn.State=Close
                        {
                            mConn.Open();
                        }
                        myAdapter.Fill(myDataSet, tableName);  //数据填充至DataSet
                        if (mConn != null && mConn.State != ConnectionState.Closed)
                        {
                            mConn.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (mConn != null && mConn.State != ConnectionState.Closed)
                        {
                            mConn.Close();
                        }
                        throw new Exception(ex.Message);
                    }
                }
                return myDataSet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 增加参数集合
        /// </summary>
        /// <param name="objSqlCommand">objSqlCommand</param>
        /// <param name="optType">optType</param>
        public virtual void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
        }

        /// <summary>
        /// 增加参数集合
        /// </summary>
        /// <param name="sqlCommandText">SqlCommand SQL 查询语句或者表名 </param>
        /// <param name="OptType">OptType 操作类型</param>
        /// <returns>update id</returns>
        public virtual SqlCommand InitSqlSPCommand(string sqlCommandText, SqlCommandOptEnum OptType)
        {
            // Only insert, update and delete produce a stored-procedure command; other types
            // return null. AddCommandParam then fills the parameters and does nothing in this
            // class.
            if (OptType != SqlCommandOptEnum.InsertOpt
                && OptType != SqlCommandOptEnum.UpdateOpt
                && OptType != SqlCommandOptEnum.DeleteOpt)
            {
                return null;
            }

            SqlCommand objSqlCommand = new SqlCommand();
            objSqlCommand.CommandText = sqlCommandText;

            objSqlCommand.CommandType = CommandType.StoredProcedure;

            AddCommandParam(objSqlCommand, OptType);
            return objSqlCommand;
        }

        /// <summary>
        /// 关系型数据库进行数据更新 单表更新
        /// 注：误改动！！！
        /// </summary>
        /// <returns>bool</returns>
        public bool UpdateData()
        {
            #region
            // OprationData must be set before this call.
            if (mOprationData == null)
                throw new ArgumentNullException("DataTable");
            // Removing before adding keeps exactly one subscription each on the shared adapter
            // across repeated calls, since a new delegate with the same target and method compares
            // equal.
            mAdapter.RowUpdating -= new SqlRowUpdatingEventHandler(mAdapter_RowUpdating);
            mAdapter.RowUpdated -= new SqlRowUpdatedEventHandler(mAdapter_RowUpdated);
            mAdapter.RowUpdating += new SqlRowUpdatingEventHandler(mAdapter_RowUpdating);
            mAdapter.RowUpdated += new SqlRowUpdatedEventHandler(mAdapter_RowUpdated);

            try
            {
                // The commands start empty; the base OnGeneratingCommand leaves them so, and a
                // subclass must override it to give text and parameters for each row state the
                // table holds.
                mAdapter.UpdateCommand = new SqlCommand();
                mAdapter.InsertCommand = new SqlCommand();
                mAdapter.DeleteCommand = new SqlCommand();


                mAdapter.UpdateCommand.Connection = mConn;
                mAdapter.InsertCommand.Connection = mConn;
                mAdapter.DeleteCommand.Connection = mConn;
                if (mIsAutonomy)
                {
                    if (mConn.State != ConnectionState.Open)
                    {
                        mConn.Open();
                    }

                    // The new transaction is stored in mTran and disposed when the using block
                    // ends.
                    mTran = mConn.BeginTransaction();

                    using (mTran)
                    {
                        mAdapter.UpdateCommand.Transaction = mTran;
                        mAdapter.InsertCommand.Transaction = mTran;
                        mAdapter.DeleteCommand.Transaction = mTran;


                        OnGeneratingCommand("Insert", mAdapter.InsertCommand);
                        OnGeneratingCommand("Update", mAdapter.UpdateCommand);
                        OnGeneratingCommand("Delete", mAdapter.DeleteCommand);

                        mAdapter.Update(mOprationData);
                        mTran.Commit();
                    }
                }
                else
                {
                    // In non-autonomous mode the caller's connection and transaction are used and
                    // nothing is committed here.
                    mAdapter.UpdateCommand.Transaction = mTran;
                    mAdapter.InsertCommand.Transaction = mTran;
                    mAdapter.DeleteCommand.Transaction = mTran;

                    OnGeneratingCommand("Insert", mAdapter.InsertCommand);
                    OnGeneratingCommand("Update", mAdapter.UpdateCommand);
                    OnGeneratingCommand("Delete", mAdapter.DeleteCommand);

                    mAdapter.Update(mOprationData);
                }
            }
            catch (Exception ex)
            {
                // Only a transaction begun here is rolled back; using has already disposed it, so
                // a failing Rollback is ignored.
                if (mIsAutonomy)
                {
                    try
                    {
                        mTran.Rollback();
                    }
                    catch
                    {
                        //do not hide exception
                    }
                }

                // Set before rethrowing so HasException reports the failure to anyone who catches
                // the exception.
                mHasException = true;
                throw ex;
            }
            finally
            {
                // Only an autonomous instance closes the connection.
                if (mConn != null)
                {
                    if (mIsAutonomy)
                    {
                        mConn.Close();
                    }
                }
            }
            // False when a row error was recorded in Continue mode, or when the flag was still set
            // from an earlier call.
            return !mHasException;
            #endregion
        }

        #endregion

        #region helper/library functions

        /// <summary>
        /// 按指定条件，返回查询的结果集
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <returns>返回结果集</returns>  
        public static DataSet SelectData(SelectPaginationParameter parameter)
        {
            SqlConnection conn = null;
            SqlDataAdapter dataAdapter = null;
            DataSet ds = null;
            try
            {
                // A null condition counts as empty, and the surrounding whitespace is trimmed.
                string strSqlSelectCondition = parameter.StrSqlSelectCondition == null ? "" : parameter.StrSqlSelectCondition.Trim();

                if (strSqlSelectCondition != "") //The string is WHERE 条件和返回条件
                {
                    // A leading WHERE is dropped so the condition can follow the fixed "Where
                    // 1=1".
                    if (strSqlSelectCondition.Length >= 5 && strSqlSelectCondition.Substring(0, 5).ToUpper() == "WHERE")
                    {
                        strSqlSelectCondition = strSqlSelectCondition.Substring(5);
                    }

                    // Anything not already starting with "AND " or "AND(" gets "AND " in front, so
                    // "a=1" becomes "AND a=1" and "WHERE a=1" becomes "AND  a=1".
                    if (strSqlSelectCondition.Length < 4 || (strSqlSelectCondition.Substring(0, 4).ToUpper() != "AND " && strSqlSelectCondition.Substring(0, 4).ToUpper() != "AND("))
                    {
                        strSqlSelectCondition = "AND " + strSqlSelectCondition;
                    }
                }

                // "1=1" lets every condition start with AND; for example field "*", table "T" and
                // condition "a=1" give "SELECT * FROM T Where 1=1 AND a=1".
                string strSql = "SELECT " + parameter.StrSelectField + " FROM " + parameter.StrTableName + " Where 1=1 " + strSqlSelectCondition;  //构造SQL语句

                // Null means no ORDER BY clause is appended.
                if (parameter.StrOrderField != null) //排序的列不为空
                {
                    strSql += " ORDER BY " + parameter.StrOrderField;
                }
                conn = Connecter.GetConnection(); //得到数据库连接

                dataAdapter = new SqlDataAdapter(strSql, conn);

                // The DataSet table takes StrDsTablename when it is given, and otherwise the
                // source table name.
                if (parameter.StrDsTablename == null)
                {
                    dataAdapter.TableMappings.Add("Table", parameter.StrTableName); //对应
                }
                else
                {
                    dataAdapter.TableMappings.Add("Table", parameter.StrDsTablename);  //数据库对应
                }
                ds = new DataSet();
                // Fill opens the connection itself when it is closed, and the finally block closes
                // it either way.
                dataAdapter.Fill(ds);

                return ds;  //返回数据集
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <returns>分页的结果集</returns>  
        public static DataSet SelectPagination(SelectPaginationParameter parameter)
        {
            SqlConnection conn = null;
            try
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand command = new SqlCommand();

                // The condition is normalised exactly as in SelectData: trimmed, any leading WHERE
                // removed and "AND " added.
                string strSqlSelectCondition = parameter.StrSqlSelectCondition == null ? "" : parameter.StrSqlSelectCondition.Trim();
                //WHERE
                if (strSqlSelectCondition != "")
                {
                    if (strSqlSelectCondition.Length >= 5 && strSqlSelectCondition.Substring(0, 5).ToUpper() == "WHERE")
                    {
                        strSqlSelectCondition = strSqlSelectCondition.Substring(5);
                    }

                    if (strSqlSelectCondition.Length < 4 || (strSqlSelectCondition.Substring(0, 4).ToUpper() != "AND " && strSqlSelectCondition.Substring(0, 4).ToUpper() != "AND("))
                    {
                        strSqlSelectCondition = "AND " + strSqlSelectCondition;
                    }
                }

                // Checked before any database work, because the table name goes into both the
                // count query and the procedure call.
                if (parameter.StrTableName == null)
                {
                    throw new Exception("表名不能为空");
                }
                //查询分页的List
                command.CommandText = "SELECT COUNT(*) FROM " + parameter.StrTableName + " WHERE 1=1 " + strSqlSelectCondition;
                command.CommandType = CommandType.Text;

                // A freshly created command has no connection, so a new one is always created and
                // opened here and closed in finally.
                if (command.Connection == null)
                {
                    conn = Connecter.CreateConnection(); //得到数据库连接
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    command.Connection = conn;
                }
                //获取连接
                object obj = command.ExecuteScalar();

                // COUNT(*) comes back as an int, so it is unboxed directly.
                if (obj != null)
                {
                    int rowCount = (int)obj;

                    if (rowCount > 0)
                    {
                        // A page beyond the end is moved back to the last page, and the caller's
                        // parameter is changed. With 25 rows, size 10 and page 5: 25 <= 40, so
                        // DivRem gives 2 with remainder 5, and the page becomes 3. With 20 rows
                        // and page 4, it becomes 2.
                        if (rowCount <= ((parameter.IntPageIndex - 1) * parameter.IntPageSize)) //创建分页
                        {
                            int modinum;
                            parameter.IntPageIndex = Math.DivRem(rowCount, parameter.IntPageSize, out modinum);
                            parameter.IntPageIndex = (modinum == 0) ? parameter.IntPageIndex : parameter.IntPageIndex + 1;
                        }

                        // The same command and open connection are reused for the paging procedure
                        // after the count.
                        command.CommandText = "P_SelectPagination";
                        command.CommandType = CommandType.StoredProcedure;

                        command.Parameters.AddWithValue("@TableName", parameter.StrTableName);
                        command.Parameters.AddWithValue("@PageSize", parameter.IntPageSize);
                        command.Parameters.AddWithValue("@PageIndex", parameter.IntPageIndex);
                        command.Parameters.AddWithValue("@OrderType", parameter.IntOrderType);
                        command.Parameters.AddWithValue("@OrderField", parameter.StrOrderField);
                        command.Parameters.AddWithValue("@SelectField", parameter.StrSelectField);
                        command.Parameters.AddWithValue("@strWhere", strSqlSelectCondition);
                        command.Parameters.AddWithValue("@SelectType", 0);
                        //ceck paramter
                        dataAdapter.SelectCommand = command;

                        // The caller's parameter object is given the table name when none was set.
                        if (parameter.StrDsTablename == null)
                        {
                            parameter.StrDsTablename = parameter.StrTableName;
                        }

                        dataAdapter.TableMappings.Add("Table", parameter.StrDsTablename);  //配置数据库相关列表                                               
                        dataAdapter.Fill(ds); //最终结果集


                        // The total count travels back as a string in two places: the first row's
                        // RowError, which makes that row report errors, and
                        // ExtendedProperties["SelectRowCount"].
                        if (ds.Tables[parameter.StrDsTablename].Rows.Count > 0)
                        {
                            ds.Tables[parameter.StrDsTablename].Rows[0].RowError = rowCount.ToString();
                            ds.ExtendedProperties["SelectRowCount"] = rowCount.ToString();
                        }
                    }
                    else if (rowCount == 0) //结果集为空
                    {
                        // With no matching rows the procedure is not called; an empty table with
                        // no columns is added so callers can still look it up by name.
                        string tableName = parameter.StrDsTablename;

                        if (tableName == null)
                        {
                            tableName = parameter.StrTableName;
                        }

                        DataTable dt = new DataTable(tableName);
                        ds.Tables.Add(dt);
                        ds.AcceptChanges();
                    }
                }
                // Holds no tables only when the count query returned null.
                return ds;
            }
            finally
            {
                if (conn != null) //关闭连接
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="tableName">tableName</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="pageIndex">pageIndex</param>
        /// <param name="orderType">orderType</param>
        /// <param name="orderField">orderField</param>
        /// <param name="selectField">selectField</param>
        /// <param name="sqlCondition">sqlCondition</param>
        /// <param name="selectType">selectType</param>
        /// <returns>DataSet</returns>  
        public static DataSet SelectPagination(string tableName, int pageSize, int pageIndex, int orderType, string orderField, string selectField, string sqlCondition, int selectType)
        {
            SqlConnection conn = null;
            try
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand command = new SqlCommand();

                // Only a leading "AND " is recognised, so any other condition, such as "a=1",
                // becomes "AND a=1".
                string strSqlSelectCondition = sqlCondition == null ? "" : sqlCondition.Trim();
                //WHERE
                if (strSqlSelectCondition != "")
                {
                    if (strSqlSelectCondition.Length < 4 || strSqlSelectCondition.Substring(0, 4).ToUpper() != "AND ")
                    {
                        strSqlSelectCondition = "AND " + strSqlSelectCondition;
                    }
                }

                command.CommandText = "P_SelectPagination";
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.AddWithValue("@TableName", tableName);
                command.Parameters.AddWithValue("@PageSize", pageSize);
                command.Parameters.AddWithValue("@PageIndex", pageIndex);
                command.Parameters.AddWithValue("@OrderType", orderType);
                command.Parameters.AddWithValue("@OrderField", orderField);
                command.Parameters.AddWithValue("@SelectField", selectField);
                command.Parameters.AddWithValue("@strWhere", strSqlSelectCondition);
                command.Parameters.AddWithValue("@SelectType", selectType);


                // The connection is always created and opened here, since the command was just
                // built without one.
                if (command.Connection == null)
                {
                    conn = Connecter.CreateConnection(); //得到数据库连接
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    command.Connection = conn;
                }
                dataAdapter.SelectCommand = command;
                // The result table is always named after tableName; no row count is attached and
                // the page index is not clamped.
                dataAdapter.TableMappings.Add("Table", tableName);  //配置数据库相关列表                                               
                dataAdapter.Fill(ds); //最终结果集
                return ds;
            }
            finally
            {
                if (conn != null) //关闭连接
                {
                    conn.Close();
                }
            }
        }
        #endregion

        #region private chondition

        /// <summary>
        /// virtual 驱动器
        /// </summary>
        /// <param name="commandType">commandType</param>
        /// <param name="command">command</param>
        protected virtual void OnGeneratingCommand(string commandType, SqlCommand command)
        { }

        /// <summary>
        /// mAdapter_RowUpdated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void mAdapter_RowUpdated(object sender, SqlRowUpdatedEventArgs e)
        {
            // The same rule as sqlDbAdapater_RowUpdated, but attached to the shared mAdapter by
            // UpdateData and overridable by subclasses.
            if (e.Status == UpdateStatus.ErrorsOccurred)
            {
                mHasException = true; //非空限制

                if (mConflictModel == ConflictModel.Continue) //数据库连接出错采用这种处理模式
                {
                    e.Status = UpdateStatus.Continue;
                    e.Row.RowError = e.Errors.Message;
                }
            }

            if (RowUpdated != null)
            {
                //DB事件触发
                RowUpdated(this, e);
            }
        }

        #endregion

        #region 转化为数据集

        /// <summary>
        /// convert to DataSet
        /// </summary>
        /// <param name="comm">comm</param>
        /// <returns>DataSet</returns>
        public DataSet ConvertToDS(SqlCommand comm)
        {
            // mConn must not be null. It is opened first so the adapter finds it open, and it is
            // closed explicitly below.
            if (mConn.State != ConnectionState.Open)
            {
                mConn.Open();
            }
            comm.Connection = mConn;

            DataSet ds = new DataSet();
            try
            {

                SqlDataAdapter ap = new SqlDataAdapter(comm); //提价后数据Datatable不修改

                // The table is named from the command's @TableName parameter; if that parameter is
                // missing or not a string, the error is caught, the connection closed and the
                // message rethrown.
                ap.Fill(ds, (string)comm.Parameters["@TableName"].Value);
                // The connection is closed after the fill whatever the autonomy mode.
                if (mConn != null && mConn.State != ConnectionState.Closed)
                {
                    mConn.Close();
                }
            }
            catch (Exception ex)
            {
                if (mConn != null && mConn.State != ConnectionState.Closed)
                {
                    mConn.Close();
                }
                throw new Exception(ex.Message);
            }
            return ds;
        }

        /// <summary>
        /// mAdapter_RowUpdating
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void mAdapter_RowUpdating(object sender, SqlRowUpdatingEventArgs e)
        {
            // Only forwards the event to subscribers; no status or error handling happens before
            // an update.
            if (RowUpdating != null)
            {
                RowUpdating(this, e);
            }
        }

        #endregion

    }//类定义结束
}
