// SQL Server stand-in (not SQL Server): a small TDS listener on 127.0.0.1 that hands all real work
// to MariaDB. Only what the DAL and Mono's System.Data.SqlClient use: pre-login without
// encryption, Login7, SQL batches, RPC (stored procedures and sp_executesql), transaction manager
// requests. One thread and one MariaDB connection per client connection.
//
// Usage: SqlServerStandIn.exe <listen port, 0 for a free one> <MariaDB port> [file for the port]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int listenPort = int.Parse(args[0]);
            int mariaPort = int.Parse(args[1]);
            TcpListener listener = new TcpListener(IPAddress.Loopback, listenPort);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (args.Length > 2)
            {
                File.WriteAllText(args[2], port.ToString());
            }
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + port + ", MariaDB on port " + mariaPort);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Session session = new Session(client, mariaPort);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
