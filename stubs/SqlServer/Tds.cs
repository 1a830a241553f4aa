// Part of the SQL Server stand-in (not SQL Server): reading TDS request payloads and writing
// response tokens. Layouts from the MS-TDS specification (TDS 7.4).
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>The kinds of value the stand-in sends back.</summary>
    internal enum ColumnKind { Int, Bit, Float, DateTime, Decimal, String, Binary }

    /// <summary>A column or return value's type as sent to the client.</summary>
    internal sealed class ColumnType
    {
        public ColumnKind Kind;
        public byte Precision = 38;
        public byte Scale;

        public static ColumnType ForClrType(Type type)
        {
            // Every integer type, long and ulong included, maps to the 4-byte int kind, so a value
            // outside int's range fails with error 8115 when written; SQL Server itself describes
            // bigint columns with 8 bytes.
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(sbyte)
                || type == typeof(byte) || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort))
                return new ColumnType { Kind = ColumnKind.Int };
            if (type == typeof(bool)) return new ColumnType { Kind = ColumnKind.Bit };
            if (type == typeof(double) || type == typeof(float)) return new ColumnType { Kind = ColumnKind.Float };
            if (type == typeof(DateTime)) return new ColumnType { Kind = ColumnKind.DateTime };
            if (type == typeof(decimal)) return new ColumnType { Kind = ColumnKind.Decimal };
            if (type == typeof(byte[])) return new ColumnType { Kind = ColumnKind.Binary };
            return new ColumnType { Kind = ColumnKind.String };
        }
    }

    /// <summary>Reads the little-endian fields of a request payload.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] data;
        public int Position;

        public TdsReader(byte[] data, int position)
        {
            this.data = data;
            Position = position;
        }

        public bool AtEnd { get { return Position >= data.Length; } }
        public byte Byte() { return data[Position++]; }
        public ushort UShort() { ushort v = BitConverter.ToUInt16(data, Position); Position += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(data, Position); Position += 4; return v; }
        public ulong ULong() { ulong v = BitConverter.ToUInt64(data, Position); Position += 8; return v; }
        public byte[] Bytes(int count) { byte[] v = new byte[count]; Array.Copy(data, Position, v, 0, count); Position += count; return v; }
        public string Unicode(int chars) { string v = Encoding.Unicode.GetString(data, Position, chars * 2); Position += chars * 2; return v; }

        /// <summary>Skips ALL_HEADERS, which starts every batch, RPC and transaction request.</summary>
        public void SkipAllHeaders() { Position += BitConverter.ToInt32(data, Position); }

        /// <summary>Reads one RPC parameter's TYPE_INFO and value.</summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                    {
                        Byte();
                        int length = Byte();
                        if (length == 0) return DBNull.Value;
                        if (type == 0x68) return Byte() != 0;
                        if (type == 0x6D) { double d = length == 4 ? BitConverter.ToSingle(data, Position) : BitConverter.ToDouble(data, Position); Position += length; return d; }
                        if (type == 0x6F)
                        {
                            if (length == 4) { int days4 = UShort(); int minutes = UShort(); return TdsWriter.BaseDate.AddDays(days4).AddMinutes(minutes); }
                            int days = Int();
                            uint ticks = (uint)Int();
                            return TdsWriter.BaseDate.AddDays(days).AddTicks((long)Math.Round(ticks * 100000.0 / 3));
                        }
                        switch (length)
                        {
                            case 1: return (int)Byte();
                            case 2: return (int)(short)UShort();
                            case 4: return Int();
                            default: return (long)ULong();
                        }
                    }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    {
                        Byte();
                        Byte();
                        byte scale = Byte();
                        int length = Byte();
                        if (length == 0) return DBNull.Value;
                        bool positive = Byte() == 1;
                        byte[] magnitude = new byte[length];
                        Array.Copy(data, Position, magnitude, 0, length - 1);
                        Position += length - 1;
                        BigInteger value = new BigInteger(magnitude);
                        if (!positive) value = -value;
                        return (decimal)value / (decimal)BigInteger.Pow(10, scale);
                    }
                case 0xA7: // BIGVARCHAR
                case 0xAF: // BIGCHAR
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                    {
                        int maxLength = UShort();
                        byte[] collation = Bytes(5);
                        byte[] bytes = maxLength == 0xFFFF ? Plp() : Short();
                        if (bytes == null) return DBNull.Value;
                        return (type == 0xE7 || type == 0xEF ? Encoding.Unicode : CollationEncoding(collation)).GetString(bytes);
                    }
                case 0xA5: // BIGVARBINARY
                case 0xAD: // BIGBINARY
                    {
                        int maxLength = UShort();
                        byte[] bytes = maxLength == 0xFFFF ? Plp() : Short();
                        return bytes == null ? (object)DBNull.Value : bytes;
                    }
                default:
                    throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
            }
        }

        private byte[] Short()
        {
            int length = UShort();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] Plp()
        {
            if (ULong() == ulong.MaxValue) return null;
            MemoryStream value = new MemoryStream();
            for (int chunk = Int(); chunk != 0; chunk = Int())
            {
                value.Write(data, Position, chunk);
                Position += chunk;
            }
            return value.ToArray();
        }

        /// <summary>The code page of a collation's locale, as SQL Server uses for varchar.</summary>
        public static Encoding CollationEncoding(byte[] collation)
        {
            int lcid = collation[0] | (collation[1] << 8) | ((collation[2] & 0x0F) << 16);
            try
            {
                return Encoding.GetEncoding(CultureInfo.GetCultureInfo(lcid).TextInfo.ANSICodePage);
            }
            catch (ArgumentException)
            {
                return Encoding.GetEncoding(1252);
            }
        }
    }

    /// <summary>Writes response tokens.</summary>
    internal sealed class TdsWriter
    {
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

        /// <summary>Chinese_PRC_CI_AS: LCID 0x0804, ignore case, kana and width; code page 936.</summary>
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        /// <summary>Day 0 of SQL Server's datetime.</summary>
        public static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        private readonly MemoryStream buffer = new MemoryStream();

        public int Length { get { return (int)buffer.Length; } }
        public void Reset() { buffer.SetLength(0); }
        public void Truncate(int length) { buffer.SetLength(length); }
        public byte[] ToArray() { return buffer.ToArray(); }

        public void Byte(int v) { buffer.WriteByte((byte)v); }
        public void UShort(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void ULong(ulong v) { Bytes(BitConverter.GetBytes(v)); }
        public void Bytes(byte[] v) { buffer.Write(v, 0, v.Length); }
        public void BVarchar(string v) { Byte(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
        public void UsVarchar(string v) { UShort(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3);
            UShort(3 + newValue.Length + oldValue.Length);
            Byte(type);
            Byte(newValue.Length);
            Bytes(newValue);
            Byte(oldValue.Length);
            Bytes(oldValue);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Byte(0xE3);
            UShort(3 + 2 * (newValue.Length + oldValue.Length));
            Byte(type);
            BVarchar(newValue);
            BVarchar(oldValue);
        }

        public void LoginAck()
        {
            const string program = "SQL Server stand-in";
            Byte(0xAD);
            UShort(1 + 4 + 1 + 2 * program.Length + 4);
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarchar(program);
            Bytes(new byte[] { 12, 0, 0, 0 });
        }

        public void Error(int number, byte severity, string message)
        {
            if (message.Length > 4000) message = message.Substring(0, 4000);
            Byte(0xAA);
            // State is always 1, the server and procedure names are empty and the line number is
            // 0, whereas SQL Server fills in its server name and the line that raised the error;
            // messages are also cut to 4000 characters here.
            UShort(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 1 + 4);
            Int(number);
            Byte(1);
            Byte(severity);
            UsVarchar(message);
            BVarchar("");
            BVarchar("");
            Int(0);
        }

        public void DoneToken(byte token, ushort status, ushort command, long rowCount)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            ULong((ulong)rowCount);
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int(value);
        }

        public void ReturnValue(int ordinal, string name, ColumnType type, object value)
        {
            Byte(0xAC);
            UShort(ordinal);
            BVarchar(name);
            Byte(0x01);
            Int(0);
            UShort(0x0001);
            TypeInfo(type);
            Value(type, value);
        }

        public void ColumnMetadata(string[] names, ColumnType[] types)
        {
            Byte(0x81);
            UShort(names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                Int(0);
                UShort(0x0001);
                TypeInfo(types[i]);
                BVarchar(names[i]);
            }
        }

        public void Row(ColumnType[] types, object[] values)
        {
            Byte(0xD1);
            for (int i = 0; i < types.Length; i++)
            {
                Value(types[i], values[i]);
            }
        }

        private void TypeInfo(ColumnType type)
        {
            switch (type.Kind)
            {
                case ColumnKind.Int: Byte(0x26); Byte(4); break;
                case ColumnKind.Bit: Byte(0x68); Byte(1); break;
                case ColumnKind.Float: Byte(0x6D); Byte(8); break;
                case ColumnKind.DateTime: Byte(0x6F); Byte(8); break;
                // Decimals always go out with length 17 and the precision held in ColumnType (38
                // unless set); SQL Server sends the column's declared precision and the shortest
                // length that holds it.
                case ColumnKind.Decimal: Byte(0x6A); Byte(17); Byte(type.Precision); Byte(type.Scale); break;
                // Strings are always described as nvarchar(max) with the one fixed collation,
                // whatever the source type; SQL Server sends each column's real type, maximum
                // length and collation.
                case ColumnKind.String: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
                case ColumnKind.Binary: Byte(0xA5); UShort(0xFFFF); break;
            }
        }

        private void Value(ColumnType type, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (type.Kind)
            {
                case ColumnKind.Int:
                    if (isNull) { Byte(0); break; }
                    int number;
                    try
                    {
                        number = Convert.ToInt32(value);
                    }
                    catch (OverflowException)
                    {
                        throw new StandInException(8115, "Arithmetic overflow error converting expression to data type int.");
                    }
                    Byte(4);
                    Int(number);
                    break;
                case ColumnKind.Bit:
                    if (isNull) { Byte(0); break; }
                    Byte(1);
                    Byte(Convert.ToBoolean(value) ? 1 : 0);
                    break;
                case ColumnKind.Float:
                    if (isNull) { Byte(0); break; }
                    Byte(8);
                    Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
                    break;
                case ColumnKind.DateTime:
                    if (isNull) { Byte(0); break; }
                    DateTime date = (DateTime)value;
                    int days = (date.Date - BaseDate).Days;
                    long ticks = (long)Math.Round(date.TimeOfDay.Ticks * 3 / 100000.0);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    Byte(8);
                    Int(days);
                    Int((int)ticks);
                    break;
                case ColumnKind.Decimal:
                    if (isNull) { Byte(0); break; }
                    decimal amount = Math.Round(Convert.ToDecimal(value), type.Scale, MidpointRounding.AwayFromZero);
                    int[] bits = decimal.GetBits(amount);
                    int scale = (bits[3] >> 16) & 0xFF;
                    BigInteger mantissa = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    byte[] magnitude = (mantissa * BigInteger.Pow(10, type.Scale - scale)).ToByteArray();
                    byte[] sixteen = new byte[16];
                    Array.Copy(magnitude, sixteen, Math.Min(magnitude.Length, 16));
                    Byte(17);
                    Byte(amount < 0 ? 0 : 1);
                    Bytes(sixteen);
                    break;
                case ColumnKind.String:
                case ColumnKind.Binary:
                    if (isNull) { ULong(ulong.MaxValue); break; }
                    byte[] bytes = type.Kind == ColumnKind.Binary ? (byte[])value
                        : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                    ULong((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        Int(bytes.Length);
                        Bytes(bytes);
                    }
                    Int(0);
                    break;
            }
        }
    }

    /// <summary>An error that goes back to the client as an ERROR token.</summary>
    internal sealed class StandInException : Exception
    {
        public readonly int Number;

        public StandInException(int number, string message) : base(message)
        {
            Number = number;
        }
    }
}
