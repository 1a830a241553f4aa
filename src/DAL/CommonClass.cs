/*
 * Runs raw SQL text, stored procedures, adapter-based batch updates and a paged query by building
 * SqlCommand objects and handing them to DataAccessBase. The class inherits DataAccessBase and
 * also keeps a second instance in DBOperation, so calls go different ways. ExeSql and excsql use
 * this object's own connection, while Getbysql, DBUpdate, ExecuteDataSet and Pagedivide go through
 * DBOperation. GetDataSetbysql builds a fresh instance on every call. InitSqlSPCommand and
 * AddCommandParam are redeclared here rather than overridden, so they hide the base versions and a
 * call through a DataAccessBase reference reaches the base ones.
 */
using System.Web;
using System.Data;
using System.Data.SqlClient;
using SoftSales.DAL.PublicControl;

namespace DAL
{
    /// <summary>
    /// 数据库操作的静态类，适用于其它的方法
    /// </summary> 
    public class CommonClass:DataAccessBase
    {
        /// <summary>
        /// A separate helper built with the parameterless constructor, so it runs in autonomous
        /// mode with its own connection from Connecter.CreateConnection and the default RollBack
        /// conflict mode; it is shared by every delegating call on this object.
        /// </summary>
        DataAccessBase DBOperation = new DataAccessBase();

        /// <summary>
        /// GetDataSetbysql
        /// </summary>
        /// <param name="sql">sql</param>
        /// <param name="table_name">表名</param>
        /// <returns>返回的DataSet</returns>
        public DataSet GetDataSetbysql(string sql, string table_name)//数据库查询语句
        {

            // A new instance per call, so the adapter and connection used here are shared neither
            // with DBOperation nor with this object.
            DataAccessBase data = new DataAccessBase();
            DataSet ds = new DataSet();
            SqlCommand selectComm = new SqlCommand();
            selectComm.CommandText = sql;
            selectComm.CommandType = CommandType.Text;
            // Only the first result set is mapped, so "SELECT * FROM A" with table_name "A" yields
            // ds.Tables["A"]; Merge copies the returned tables into ds, and any extra result sets
            // keep default names such as "Table1".
            ds.Merge(data.SelectDataSet(selectComm, new string[] { table_name }));

            return ds;
        }

        /// <summary>
        /// Getbysql
        /// </summary>
        /// <param name="sql">sql</param>
        /// <returns>DataSet</returns>
        public DataSet Getbysql(string sql)//数据库查询语句
        {
            // The result table is always named "table"; DBOperation returns null when sql is
            // empty.
            return DBOperation.ExecuteDataSet(sql, "table");
        }

        /// <summary>
        /// ExeSql
        /// </summary>
        /// <param name="sql">sql</param>
        /// <returns>是否执行成功</returns>
        public int ExeSql(string sql)//数据库执行语句，不返回任何信息。
        {
            // Runs on this object's inherited state with no transaction; the result is the
            // affected-row count from ExecuteNonQuery, which ADO.NET reports as -1 for statements
            // that touch no rows.
            return SelectNonQuery(new SqlCommand(sql));
        }

        /// <summary>
        /// excsql
        /// </summary>
        /// <param name="sql">sql</param>
        /// <param name="type">type</param>
        /// <returns>excsql</returns>
        public int excsql(string sql, CommandType type)//数据库执行语句，不返回任何信息。
        {
            SqlCommand cmdsql = new SqlCommand(sql);
            cmdsql.CommandType = type;
            // The inherited ExecuteNonQuery opens mConn, wraps the command in its own transaction
            // because this object is autonomous, and closes the connection afterwards.
            return ExecuteNonQuery(cmdsql);
        }

        #region 将po对象实例化成parameter(DBOperation.InitSqlSPCommand(),在beginTransaction中调用)
        /// <summary>
        /// 将PO映射成param为了Util支持
        /// </summary>
        /// <param name="objSqlCommand">SqlCommand</param>
        /// <param name="optType">SqlCommandOptEnum</param>
        public virtual void AddCommandParam(SqlCommand objSqlCommand, SqlCommandOptEnum optType)
        {
        }

        /// <summary>
        /// 初始化SQL对象 存储过程sp (add drop modify search)
        /// </summary>
        /// <param name="sqlCommandText">SqlCommand SQL 查询语句或者表名</param>
        /// <param name="OptType">OptType操作类型</param>
        /// <returns>返回具体的值</returns>
        public virtual SqlCommand InitSqlSPCommand(string sqlCommandText, SqlCommandOptEnum OptType)
        {
            // Only insert, update and delete produce a command; any other operation type returns
            // null, so callers must check the result before executing it.
            if (OptType != SqlCommandOptEnum.InsertOpt
                && OptType != SqlCommandOptEnum.UpdateOpt
                && OptType != SqlCommandOptEnum.DeleteOpt)
            {
                return null;
            }

            SqlCommand objSqlCommand = new SqlCommand();
            objSqlCommand.CommandText = sqlCommandText;

            objSqlCommand.CommandType = CommandType.StoredProcedure; //存储过程模式

            // The hook runs after CommandText and CommandType are set, so an override can add
            // parameters that match the named procedure; here it adds nothing.
            AddCommandParam(objSqlCommand, OptType);
            return objSqlCommand;
        }
        #endregion

        #region sql操作执行sql操作阶段数据集更新数据库（针对）


        /// <summary>
        /// DB Adapter Util More Parameter
        /// </summary>
        /// <param name="updataTable">updataTable</param>
        /// <param name="commandInsert">commandInsert</param>
        /// <param name="commandUpdate">commandUpdate</param>
        /// <param name="commandDelete">commandDelete</param>
        /// <returns>add update del</returns>        
        public bool DBUpdate(DataTable updataTable, SqlCommand commandInsert, SqlCommand commandUpdate, SqlCommand commandDelete)
        {
            // Runs on DBOperation, which keeps RollBack mode, so a failing row makes the adapter
            // throw and the whole update is rolled back rather than returning false.
            return DBOperation.DBAdapterUpdate(updataTable, commandInsert, commandUpdate, commandDelete);

        }

        /// <summary>
        /// 执行插入、更新、删除的存储过程,并且如果有自动产生的标识列，获取返回值
        /// </summary>
        /// <param name="sqlComm">SqlCommand存储过程</param>
        /// <param name="strOutParaName">strOutParaName存储过程中的返回值参数名称</param>
        /// <returns>strOutParaName参数的值</returns>
        public string DBUpdate(SqlCommand sqlComm, string strOutParaName)
        {
            // Returns the named output parameter's value as a string, or an empty string when
            // strOutParaName is null or empty.
            return DBOperation.ExecuteNonQuery(sqlComm, strOutParaName);

        }

        /// <summary>
        /// Db Util update Adapter
        /// </summary>
        /// <param name="sqlComm">SqlCommand</param>
        /// <returns>add id</returns>  
        public int DBUpdate(SqlCommand sqlComm)
        {
            // Returns the number of affected rows, committed in DBOperation's own transaction.
            return DBOperation.ExecuteNonQuery(sqlComm);
        }
        #endregion

        #region Select ExecuteDataSet (new add) takes a SQL Query string  executes and try convert to DataSet

        /// <summary>
        /// executes a SQL Query builder
        /// </summary>
        /// <param name="cmdSqlQuerySentence">cmdSqlQuerySentence</param>
        /// <param name="tableName">tableName</param>
        /// <returns>DataSet</returns>
        public DataSet ExecuteDataSet(string cmdSqlQuerySentence, string tableName)
        {
            // Returns null when either the query or the table name is empty.
            return DBOperation.ExecuteDataSet(cmdSqlQuerySentence, tableName);
        }
        #endregion



        /// <summary>
        /// Pagedivide 页码操作
        /// </summary>
        /// <param name="pageclass">第几页</param>
        /// <returns>返回查询后的结果集</returns>
        public System.Data.DataSet Pagedivide(PageClass pageclass)//分页功能
        {
            // The pagination procedure is called with every parameter it uses; ConvertToDS reads
            // the @TableName parameter to name the filled table, so that parameter must stay in
            // the collection.
            SqlCommand comm = new SqlCommand();
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "p_pagee";
            comm.Parameters.AddWithValue("@pagenum", 0);
            comm.Parameters.AddWithValue("@totalnum", 0);
            // Only the direction matters for these two; the 0 passed to AddWithValue just creates
            // the parameters, and the procedure supplies the values.
            comm.Parameters["@totalnum"].Direction = ParameterDirection.Output;
            comm.Parameters["@pagenum"].Direction = ParameterDirection.Output;
            comm.Parameters.AddWithValue("@PageNo", pageclass.PageNo);
            comm.Parameters.AddWithValue("@pageSize", pageclass.pageSize);
            comm.Parameters.AddWithValue("@TableName", pageclass.TableName);
            comm.Parameters.AddWithValue("@sqlwhere", pageclass.sqlwhere);
            comm.Parameters.AddWithValue("@OrderColumns", pageclass.OrderColumns);
            // Output parameter values are available only after the fill has read all results,
            // which is why they are read after this call and not before.
            System.Data.DataSet ds = DBOperation.ConvertToDS(comm);
            // The procedure's outputs are written back into the caller's PageClass;
            // Convert.ToInt32 throws if the procedure leaves either output as DBNull.
            pageclass.pagenum = System.Convert.ToInt32(comm.Parameters["@pagenum"].Value);
            pageclass.totalnum = System.Convert.ToInt32(comm.Parameters["@totalnum"].Value);
            return ds;

        }

    }
}
