using System;
using System.Data;
using System.Data.SqlClient;
using MODEL.PublicControl;
using Services.DAL;
using SoftSales.DAL.PublicControl;

namespace DAL.Tests
{
    /// <summary>Base of the tests that run against the SQL Server stand-in: sets the DAL's connection string.</summary>
    public abstract class DbTest
    {
        protected static readonly string ConnectionString = Environment.GetEnvironmentVariable("DAL_CONNECTION_STRING")
            ?? throw new InvalidOperationException("DAL_CONNECTION_STRING is not set: run the tests with run-tests.sh");

        protected DbTest()
        {
            Connecter.connectString = ConnectionString;
        }

        /// <summary>A key of this test's own, so tests do not see each other's rows.</summary>
        protected static string NewKey(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Customers as a caller loads them: DALDecisionAccountsSum.SelectCustExistingInfo.</summary>
        protected static DataSet Customers(string condition)
        {
            return new global::DAL.DALDecisionAccountsSum().SelectCustExistingInfo(new SelectPaginationParameter(true) { StrSqlSelectCondition = condition });
        }

        /// <summary>Saves a new customer through transT_custExisting and returns its generated code.</summary>
        protected static string SaveCustomer(string name, string mainBusinessMan)
        {
            DataSet ds = Customers("AND 1=0");
            DataRow row = ds.Tables["T_custExisting"].Rows.Add();
            row["Cust_Name"] = name;
            row["Main_Business_Man"] = mainBusinessMan;
            row["RecordDate"] = DateTime.Today;
            new transT_custExisting().transupdateT_custExisting(ds);
            return (string)row["Cust_Code"];
        }

        /// <summary>A sales man's business rows as a caller loads them: DALBCustExisting.SelectLatentCustSaleManLevel.</summary>
        protected static DataTable BusinessInfo(string user)
        {
            return new Services.DAL.DALBCustExisting().SelectLatentCustSaleManLevel(new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND T_CustBusinessInfo.BusinessUserName = '" + user + "'" }).Tables["V_LatentCustSaleManLevel"];
        }

        /// <summary>A new business row of a customer and sales man, not yet saved.</summary>
        protected static DataTable NewBusinessInfo(string code, string user)
        {
            DataTable table = BusinessInfo("none");
            table.Rows.Add(new object[] { code, "海运", null, user, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), 1, "出口", null, "华东" });
            return table;
        }

        /// <summary>Runs SQL with its values as parameters @p0, @p1, ...</summary>
        protected static int Exec(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(sql, conn, values))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        protected static object Scalar(string sql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(sql, conn, values))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        private static SqlCommand Command(string sql, SqlConnection conn, object[] values)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
