// The callers' part, in short: a service layer's use of the DAL. Saves a new customer, reads it
// back, pages through the customers and writes an operation log line.
using System;
using System.Data;
using System.Text;
using DAL;
using MODEL.PublicControl;
using Services.DAL;
using SoftSales.DAL.PublicControl;

namespace Example
{
    internal static class Program
    {
        private static int Main()
        {
            // Console output is UTF-8 without a byte-order mark, so the Chinese names below print
            // as text rather than through the console's default code page.
            Console.OutputEncoding = new UTF8Encoding(false);
            Connecter.connectString = Environment.GetEnvironmentVariable("DAL_CONNECTION_STRING");
            // The connection string is set before any DAL call; when the variable is missing or
            // empty, the program stops with exit code 1 and touches no database.
            if (string.IsNullOrEmpty(Connecter.connectString))
            {
                Console.Error.WriteLine("DAL_CONNECTION_STRING is not set: run example/run.sh");
                return 1;
            }

            // 新客户：先取表结构，加一行，保存后得到生成的客户代码
            DALDecisionAccountsSum query = new DALDecisionAccountsSum();
            // The condition is always false in SQL, so the returned T_custExisting table is
            // expected to carry the columns but no rows, and the new customer becomes its only
            // row.
            DataSet customers = query.SelectCustExistingInfo(new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND 1=0" });
            DataRow row = customers.Tables["T_custExisting"].Rows.Add();
            row["Cust_Name"] = "上海示例国际货运有限公司";
            row["Main_Business_Man"] = "王五";
            row["RecordDate"] = DateTime.Now;
            new transT_custExisting().transupdateT_custExisting(customers);
            // The code is read from the same DataRow after the save, so the save has to write the
            // generated value back into the row; a DBNull there would make the string cast throw.
            string code = (string)row["Cust_Code"];
            Console.WriteLine("saved customer: " + code);

            DataSet saved = query.SelectCustExistingInfo(new SelectPaginationParameter(true) { StrSqlSelectCondition = "AND Cust_Code = '" + code + "'" });
            // Rows[0] assumes the query found the customer just saved; an empty table throws here.
            Console.WriteLine("read back: " + saved.Tables["T_custExisting"].Rows[0]["Cust_Code"] + " " + saved.Tables["T_custExisting"].Rows[0]["Cust_Name"]);

            // Passing false selects paging: page 1 holds 10 rows of T_custExisting ordered by
            // Cust_Code. IntOrderType keeps its default 0, which the parameter class documents as
            // ascending, and StrDsTablename stays null, so the result table is named
            // T_custExisting.
            SelectPaginationParameter page = new SelectPaginationParameter(false)
            {
                StrTableName = "T_custExisting",
                StrSelectField = "Cust_Code, Cust_Name, Main_Business_Man",
                StrOrderField = "Cust_Code",
                IntPageSize = 10,
                IntPageIndex = 1,
            };
            DataSet firstPage = DataAccessBase.SelectDataSet(page);
            Console.WriteLine("page 1 of the customers (" + firstPage.ExtendedProperties["SelectRowCount"] + " in all):");
            foreach (DataRow customer in firstPage.Tables["T_custExisting"].Rows)
            {
                Console.WriteLine("  " + customer["Cust_Code"] + " " + customer["Cust_Name"] + " " + customer["Main_Business_Man"]);
            }

            HeaderAuthentication header = new HeaderAuthentication { UserName = "admin", OprationCompany = "SH01", SysUseCompany = "SH" };
            // The header only says who did the operation and for which companies; the value
            // returned by OprationLogWrite is printed as it is.
            Console.WriteLine("operation log written: " + LogWriter.OprationLogWrite("新增客户 " + code, header));
            return 0;
        }
    }
}
