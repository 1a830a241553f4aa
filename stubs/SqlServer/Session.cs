// Part of the SQL Server stand-in (not SQL Server): one client connection and its MariaDB
// connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    internal sealed class Session
    {
        private const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login7 = 16, PreLogin = 18;

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly int mariaPort;
        private readonly TdsWriter output = new TdsWriter();
        private int packetSize = 4096;
        private MySqlConnection db;
        private MySqlTransaction transaction;
        private long transactionId;

        public Session(TcpClient client, int mariaPort)
        {
            this.client = client;
            this.mariaPort = mariaPort;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    output.Reset();
                    // A reset flag from the client's connection pool only rolls back the open
                    // transaction and acknowledges the reset here, whereas SQL Server also resets
                    // the rest of the session state, such as SET options and temporary tables,
                    // which this code keeps.
                    if ((status & 0x08) != 0 && db != null)
                    {
                        // connection reset from the pool: what is open is rolled back
                        RollbackOpenTransaction();
                        output.EnvChange(18, new byte[0], new byte[0]);
                    }
                    switch (type)
                    {
                        case PreLogin: AnswerPreLogin(); break;
                        case Login7: Login(message); break;
                        case SqlBatch: Execute(() => Batch(message), TdsWriter.Done); break;
                        case Rpc: Execute(() => RemoteProcedureCalls(message), TdsWriter.DoneProc); break;
                        case TransactionManager: Execute(() => TransactionRequest(message), TdsWriter.Done); break;
                        // Each request runs to completion before the next message is read, so an
                        // attention is only acknowledged and nothing is cancelled, unlike SQL
                        // Server, which stops the running request.
                        case Attention: output.DoneToken(TdsWriter.Done, TdsWriter.DoneAttention, 0, 0); break;
                        default: throw new IOException("TDS message type " + type + " is not served");
                    }
                    Send(output.ToArray());
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException)) Console.Error.WriteLine("stand-in session: " + e);
            }
            finally
            {
                if (db != null) db.Dispose();
                client.Close();
            }
        }

        private byte[] ReadMessage(out byte type, out byte status)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            status = 0;
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                if (first) { type = header[0]; status = header[1]; first = false; }
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(body, body.Length)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private void Send(byte[] payload)
        {
            int chunk = packetSize - 8;
            byte packetId = 1;
            for (int offset = 0; offset < payload.Length || offset == 0; offset += chunk)
            {
                int length = Math.Min(chunk, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[5] = 0x33;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                if (last) break;
            }
        }

        private void AnswerPreLogin()
        {
            // VERSION, ENCRYPTION (2: not supported, so nothing is encrypted), INSTOPT, MARS off
            byte[] options = { 0x00, 0x00, 21, 0x00, 6, 0x01, 0x00, 27, 0x00, 1, 0x02, 0x00, 28, 0x00, 1, 0x04, 0x00, 29, 0x00, 1, 0xFF };
            output.Bytes(options);
            output.Bytes(new byte[] { 12, 0, 0, 0, 0, 0 });
            output.Bytes(new byte[] { 0x02, 0x00, 0x00 });
        }

        private void Login(byte[] login)
        {
            TdsReader reader = new TdsReader(login, 4);
            reader.Int();
            int requestedPacketSize = reader.Int();
            string user = LoginString(login, 40);
            string database = LoginString(login, 68);
            byte[] password = Encoding.Unicode.GetBytes(LoginString(login, 44));
            for (int i = 0; i < password.Length; i++)
            {
                int b = password[i] ^ 0xA5;
                password[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            MySqlConnectionStringBuilder connection = new MySqlConnectionStringBuilder
            {
                Server = "127.0.0.1",
                Port = (uint)mariaPort,
                UserID = user,
                Password = Encoding.Unicode.GetString(password),
                Database = database,
                CharacterSet = "utf8mb4",
                AllowUserVariables = true,
                Pooling = false,
                SslMode = MySqlSslMode.None,
                GuidFormat = MySqlGuidFormat.None,
                ConvertZeroDateTime = true,
                DefaultCommandTimeout = 0,
            };
            try
            {
                db = new MySqlConnection(connection.ConnectionString);
                db.Open();
            }
            catch (MySqlException e)
            {
                db = null;
                output.Error(18456, 14, "Login failed for user '" + user + "'. " + e.Message);
                output.DoneToken(TdsWriter.Done, TdsWriter.DoneError, 0, 0);
                return;
            }
            if (requestedPacketSize >= 512 && requestedPacketSize <= 32767) packetSize = requestedPacketSize;
            output.EnvChange(1, database, "master");
            output.EnvChange(7, TdsWriter.Collation, new byte[0]);
            output.EnvChange(4, packetSize.ToString(), "4096");
            output.LoginAck();
            output.DoneToken(TdsWriter.Done, 0, 0, 0);
        }

        private static string LoginString(byte[] login, int offsetField)
        {
            int offset = BitConverter.ToUInt16(login, offsetField);
            int chars = BitConverter.ToUInt16(login, offsetField + 2);
            return Encoding.Unicode.GetString(login, offset, chars * 2);
        }

        /// <summary>Runs a request; a failure becomes an ERROR token and a DONE with the error bit.</summary>
        private void Execute(Action request, byte doneToken)
        {
            int start = output.Length;
            try
            {
                if (db == null) throw new StandInException(18456, "Login failed.");
                request();
            }
            catch (Exception e)
            {
                output.Truncate(start);
                MySqlException mysql = e as MySqlException;
                StandInException standIn = e as StandInException;
                // MariaDB error numbers reach the client unchanged and do not match SQL Server's
                // numbers, except for the duplicate key, which is mapped to 2627 below; every
                // error goes out with severity 16.
                int number = mysql != null ? mysql.Number : standIn != null ? standIn.Number : 50000;
                string text = e.Message;
                if (mysql != null && mysql.ErrorCode == MySqlErrorCode.DuplicateKeyEntry)
                {
                    // SQL Server's error for a violated primary key or unique constraint
                    Match entry = Regex.Match(text, "^Duplicate entry '(.*)' for key '?([^']*)'?$", RegexOptions.Singleline);
                    number = 2627;
                    text = entry.Success
                        ? "违反了约束“" + entry.Groups[2].Value + "”。不能在表中插入重复键。重复键值为 (" + entry.Groups[1].Value + ")。"
                        : "不能在表中插入重复键。" + text;
                }
                output.Error(number, 16, text);
                output.DoneToken(doneToken, TdsWriter.DoneError, 0, 0);
            }
        }

        private void Batch(byte[] message)
        {
            TdsReader reader = new TdsReader(message, 0);
            reader.SkipAllHeaders();
            string text = Encoding.Unicode.GetString(message, reader.Position, message.Length - reader.Position);
            long affected = RunAndSend(NewCommand(SplitNumbersFromWords(text)), TdsWriter.Done);
            output.DoneToken(TdsWriter.Done, affected >= 0 ? TdsWriter.DoneCount : (ushort)0, (ushort)(affected >= 0 ? 0xC3 : 0), Math.Max(affected, 0));
        }

        private MySqlCommand NewCommand(string text)
        {
            return new MySqlCommand(text, db, transaction);
        }

        /// <summary>
        /// SQL Server ends a number at the first letter (1=1AND reads as 1=1 AND); MariaDB reads 1AND
        /// as a name. A number that starts a token and is directly followed by a letter gets a blank,
        /// except an exponent (1e5) and a binary literal (0x1F). Quoted text is left as it is.
        /// </summary>
        private static string SplitNumbersFromWords(string text)
        {
            StringBuilder split = new StringBuilder(text.Length);
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                split.Append(c);
                if (quote != '\0')
                {
                    if (c == '\\' && quote != '`' && i + 1 < text.Length) split.Append(text[++i]);
                    else if (c == quote) quote = '\0';
                    continue;
                }
                if (c == '\'' || c == '"' || c == '`')
                {
                    quote = c;
                    continue;
                }
                char before = i > 0 ? text[i - 1] : ' ';
                if (!char.IsDigit(c) || char.IsLetterOrDigit(before) || before == '_' || before == '@' || before == '#' || before == '$') continue;
                int end = i + 1;
                while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.')) end++;
                split.Append(text, i + 1, end - i - 1);
                bool zero = c == '0' && end == i + 1;
                i = end - 1;
                if (end >= text.Length || !char.IsLetter(text[end])) continue;
                char next = end + 1 < text.Length ? text[end + 1] : ' ';
                bool exponent = (text[end] == 'e' || text[end] == 'E') && (char.IsDigit(next) || ((next == '+' || next == '-') && end + 2 < text.Length && char.IsDigit(text[end + 2])));
                bool binary = zero && (text[end] == 'x' || text[end] == 'X');
                if (!exponent && !binary) split.Append(' ');
            }
            return split.ToString();
        }

        /// <summary>Sends every result set of the command; returns the rows that it changed, or -1.</summary>
        private long RunAndSend(MySqlCommand command, byte doneToken)
        {
            using (command)
            using (MySqlDataReader reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0) continue;
                    string[] names = new string[reader.FieldCount];
                    ColumnType[] types = new ColumnType[reader.FieldCount];
                    DataTable schema = reader.GetSchemaTable();
                    for (int i = 0; i < names.Length; i++)
                    {
                        names[i] = reader.GetName(i);
                        types[i] = ColumnType.ForClrType(reader.GetFieldType(i));
                        if (types[i].Kind == ColumnKind.Decimal)
                        {
                            DataRow column = schema.Rows[i];
                            int precision = column["NumericPrecision"] is DBNull ? 38 : Convert.ToInt32(column["NumericPrecision"]);
                            int scale = column["NumericScale"] is DBNull ? 0 : Convert.ToInt32(column["NumericScale"]);
                            types[i].Precision = (byte)Math.Min(Math.Max(precision, 1), 38);
                            types[i].Scale = (byte)Math.Min(scale, types[i].Precision);
                        }
                    }
                    output.ColumnMetadata(names, types);
                    long rows = 0;
                    object[] values = new object[names.Length];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        output.Row(types, values);
                        rows++;
                    }
                    output.DoneToken(doneToken, TdsWriter.DoneMore | TdsWriter.DoneCount, 0xC1, rows);
                }
                while (reader.NextResult());
                return reader.RecordsAffected;
            }
        }

        private sealed class RpcParameter
        {
            public int Ordinal;
            public string Name;
            public bool Output;
            public byte Type;
            public object Value;
        }

        private void RemoteProcedureCalls(byte[] message)
        {
            TdsReader reader = new TdsReader(message, 0);
            reader.SkipAllHeaders();
            while (!reader.AtEnd)
            {
                int nameLength = reader.UShort();
                // Among the well-known procedure IDs only sp_executesql is recognized here; any
                // other ID gives an empty name, which the procedure lookup then rejects with error
                // 2812.
                string procedure = nameLength == 0xFFFF ? (reader.UShort() == 10 ? "sp_executesql" : "") : reader.Unicode(nameLength);
                reader.UShort();
                List<RpcParameter> parameters = new List<RpcParameter>();
                while (!reader.AtEnd)
                {
                    byte next = reader.Byte();
                    if (next == 0x80 || next == 0xFF || next == 0xFE) break;
                    RpcParameter parameter = new RpcParameter { Ordinal = parameters.Count, Name = reader.Unicode(next) };
                    parameter.Output = (reader.Byte() & 0x01) != 0;
                    parameter.Type = message[reader.Position];
                    parameter.Value = reader.TypedValue();
                    parameters.Add(parameter);
                }
                if (procedure == "sp_executesql") ExecuteSql(parameters);
                else CallProcedure(procedure.Trim(), parameters);
                // The return status is always 0, unlike SQL Server, which sends the value of the
                // procedure's RETURN statement.
                output.ReturnStatus(0);
                output.DoneToken(TdsWriter.DoneProc, reader.AtEnd ? (ushort)0 : TdsWriter.DoneMore, 0, 0);
            }
        }

        /// <summary>sp_executesql: the statement runs with the parameters that it declares.</summary>
        private void ExecuteSql(List<RpcParameter> parameters)
        {
            MySqlCommand command = NewCommand(SplitNumbersFromWords((string)parameters[0].Value));
            for (int i = 2; i < parameters.Count; i++)
            {
                // Index 0 is the statement and index 1 the parameter declaration string, which is
                // ignored here; SQL Server types the parameters from it, while this code binds
                // each value with the type it arrived in.
                command.Parameters.AddWithValue(parameters[i].Name.Trim(), parameters[i].Value);
            }
            SendAffected(RunAndSend(command, TdsWriter.DoneInProc));
        }

        private void SendAffected(long affected)
        {
            if (affected >= 0) output.DoneToken(TdsWriter.DoneInProc, TdsWriter.DoneMore | TdsWriter.DoneCount, 0xC3, affected);
        }

        /// <summary>A procedure is CALLed with its parameters bound by name; OUT parameters come back.</summary>
        private void CallProcedure(string procedure, List<RpcParameter> parameters)
        {
            List<string[]> declared = new List<string[]>();
            using (MySqlCommand lookup = NewCommand(
                "SELECT r.ROUTINE_NAME, p.PARAMETER_NAME, p.PARAMETER_MODE FROM information_schema.ROUTINES r " +
                "LEFT JOIN information_schema.PARAMETERS p ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA AND p.SPECIFIC_NAME = r.ROUTINE_NAME AND p.ORDINAL_POSITION > 0 " +
                "WHERE r.ROUTINE_SCHEMA = DATABASE() AND r.ROUTINE_TYPE = 'PROCEDURE' AND r.ROUTINE_NAME = @name ORDER BY p.ORDINAL_POSITION"))
            {
                lookup.Parameters.AddWithValue("@name", procedure);
                using (MySqlDataReader reader = lookup.ExecuteReader())
                {
                    if (!reader.HasRows) throw new StandInException(2812, "Could not find stored procedure '" + procedure + "'.");
                    while (reader.Read())
                    {
                        procedure = reader.GetString(0);
                        if (!reader.IsDBNull(1)) declared.Add(new[] { reader.GetString(1), reader.GetString(2) });
                    }
                }
            }

            StringBuilder text = new StringBuilder();
            StringBuilder call = new StringBuilder("CALL `" + procedure + "`(");
            MySqlCommand command = NewCommand("");
            List<KeyValuePair<RpcParameter, string>> outputs = new List<KeyValuePair<RpcParameter, string>>();
            bool[] bound = new bool[parameters.Count];
            for (int i = 0; i < declared.Count; i++)
            {
                RpcParameter given = parameters.Find(p => string.Equals(p.Name.Trim().TrimStart('@'), declared[i][0], StringComparison.OrdinalIgnoreCase));
                if (given != null) bound[given.Ordinal] = true;
                // A declared parameter that the client did not send is passed as NULL, whereas SQL
                // Server rejects a call that omits a parameter without a default (error 201).
                command.Parameters.AddWithValue("@p" + i, given == null ? DBNull.Value : given.Value);
                if (i > 0) call.Append(", ");
                if (declared[i][1] == "IN")
                {
                    call.Append("@p" + i);
                    continue;
                }
                string variable = "@standin_out" + i;
                text.Append("SET " + variable + " = @p" + i + "; ");
                call.Append(variable);
                if (given != null && given.Output) outputs.Add(new KeyValuePair<RpcParameter, string>(given, variable));
            }
            for (int i = 0; i < parameters.Count; i++)
            {
                if (!bound[i]) throw new StandInException(8145, parameters[i].Name + " is not a parameter for procedure " + procedure + ".");
            }
            command.CommandText = text.Append(call).Append(")").ToString();
            SendAffected(RunAndSend(command, TdsWriter.DoneInProc));
            if (outputs.Count == 0) return;

            string[] variables = new string[outputs.Count];
            for (int i = 0; i < outputs.Count; i++) variables[i] = outputs[i].Value;
            using (MySqlCommand read = NewCommand("SELECT " + string.Join(", ", variables)))
            using (MySqlDataReader reader = read.ExecuteReader())
            {
                reader.Read();
                for (int i = 0; i < outputs.Count; i++)
                {
                    object value = reader.GetValue(i);
                    if (value is byte[]) value = Encoding.UTF8.GetString((byte[])value);
                    if (outputs[i].Key.Type == 0x26 && value is string)
                    {
                        // SQL Server answers an OUTPUT parameter in the int type that the client declared
                        long number;
                        if (!long.TryParse((string)value, out number)) throw new StandInException(245, "Conversion failed when converting the varchar value '" + value + "' to data type int.");
                        value = number;
                    }
                    ColumnType type = ColumnType.ForClrType(value.GetType());
                    if (type.Kind == ColumnKind.Decimal) type.Scale = (byte)((decimal.GetBits((decimal)value)[3] >> 16) & 0xFF);
                    output.ReturnValue(outputs[i].Key.Ordinal, outputs[i].Key.Name, type, value);
                }
            }
        }

        private void TransactionRequest(byte[] message)
        {
            TdsReader reader = new TdsReader(message, 0);
            reader.SkipAllHeaders();
            int request = reader.UShort();
            byte[] descriptor = BitConverter.GetBytes(transactionId);
            switch (request)
            {
                case 5: // begin
                    RollbackOpenTransaction();
                    transaction = db.BeginTransaction();
                    output.EnvChange(8, BitConverter.GetBytes(++transactionId), new byte[0]);
                    break;
                case 7: // commit
                    if (transaction != null)
                    {
                        transaction.Commit();
                        transaction = null;
                        output.EnvChange(9, new byte[0], descriptor);
                    }
                    break;
                case 8: // rollback
                    if (transaction != null)
                    {
                        RollbackOpenTransaction();
                        output.EnvChange(10, new byte[0], descriptor);
                    }
                    break;
                default:
                    // Only begin, commit and rollback are served; any other transaction manager
                    // request, such as a savepoint, fails with error 50000.
                    throw new StandInException(50000, "Transaction request " + request + " is not served by the stand-in.");
            }
            output.DoneToken(TdsWriter.Done, 0, 0, 0);
        }

        private void RollbackOpenTransaction()
        {
            if (transaction == null) return;
            try
            {
                transaction.Rollback();
            }
            finally
            {
                transaction = null;
            }
        }
    }
}
