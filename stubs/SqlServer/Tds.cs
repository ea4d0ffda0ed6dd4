// Stand-in for Microsoft SQL Server: the TDS 7.4 wire format (packets, token writer, data types)
// as System.Data.SqlClient reads and writes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStub
{
    /// <summary>
    /// Reads and writes the byte-level pieces of TDS messages. TdsReader walks a received buffer
    /// with a moving Pos, and TdsWriter appends to a MemoryStream, building length-prefixed tokens
    /// in a scratch writer first. TdsType holds one TYPE_INFO and decodes or encodes column and
    /// parameter values by it. Values converts between those CLR values and what SQLite stores.
    /// </summary>
    sealed class TdsReader
    {
        readonly byte[] b;
        public int Pos;
        public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
        public bool More => Pos < b.Length;
        public byte Byte() => b[Pos++];
        public ushort UShort() { Pos += 2; return BitConverter.ToUInt16(b, Pos - 2); }
        public int Int() { Pos += 4; return BitConverter.ToInt32(b, Pos - 4); }
        public uint UInt() { Pos += 4; return BitConverter.ToUInt32(b, Pos - 4); }
        public long Long() { Pos += 8; return BitConverter.ToInt64(b, Pos - 8); }
        public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(b, Pos, r, 0, n); Pos += n; return r; }
        public string Chars(int n) { Pos += 2 * n; return Encoding.Unicode.GetString(b, Pos - 2 * n, 2 * n); }
        public string BVarChar() => Chars(Byte());
        public string UsVarChar() => Chars(UShort());
        public void SkipAllHeaders() { int len = BitConverter.ToInt32(b, Pos); Pos += len; }
        public byte[] Plp()
        {
            ulong total = (ulong)Long();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint n = UInt(); n != 0; n = UInt()) ms.Write(Bytes((int)n), 0, (int)n);
            return ms.ToArray();
        }
    }

    sealed class TdsWriter
    {
        public readonly MemoryStream S = new MemoryStream();
        public void Byte(int v) => S.WriteByte((byte)v);
        public void UShort(int v) { Byte(v); Byte(v >> 8); }
        public void Int(long v) { for (int i = 0; i < 4; i++) Byte((int)(v >> (8 * i))); }
        public void Long(long v) { for (int i = 0; i < 8; i++) Byte((int)(v >> (8 * i))); }
        public void Bytes(byte[] v) => S.Write(v, 0, v.Length);
        public void Chars(string s) => Bytes(Encoding.Unicode.GetBytes(s));
        public void BVarChar(string s) { s ??= ""; Byte(s.Length); Chars(s); }
        public void UsVarChar(string s) { s ??= ""; UShort(s.Length); Chars(s); }

        // A token whose ushort length follows its type byte.
        public void Sized(int token, Action<TdsWriter> body)
        {
            var t = new TdsWriter();
            body(t);
            Byte(token);
            UShort((int)t.S.Length);
            t.S.WriteTo(S);
        }

        public void EnvChange(int type, string newValue, string oldValue) =>
            Sized(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });

        public void EnvChangeBytes(int type, byte[] newValue, byte[] oldValue) =>
            Sized(0xE3, w => { w.Byte(type); w.Byte(newValue.Length); w.Bytes(newValue); w.Byte(oldValue.Length); w.Bytes(oldValue); });

        public void Done(int token, int status, int curCmd, long count) { Byte(token); UShort(status); UShort(curCmd); Long(count); }

        public void Message(bool error, int number, int cls, string text, string proc = "") =>
            Sized(error ? 0xAA : 0xAB, w =>
            {
                // State and line number are always 1 and the server name is this machine's name,
                // where SQL Server sends the message's own state and the batch line it came from.
                w.Int(number); w.Byte(1); w.Byte(cls); w.UsVarChar(text);
                w.BVarChar(Environment.MachineName); w.BVarChar(proc); w.Int(1);
            });
    }

    // One TDS data type with its TYPE_INFO, and the encoding of its values.
    sealed class TdsType
    {
        /// <summary>
        /// Types made by Of, and the login's collation change, always carry this one collation,
        /// where SQL Server sends the column's or database's own.
        /// </summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public byte Id; public int Len; public byte Prec, Scale; public byte[] Coll;
        public bool Fixed; // a fixed-length type: values come and go without a length

        public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F, Guid = 0x24,
            DecimalN = 0x6A, NumericN = 0x6C, VarChar = 0xA7, Char = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
            VarBinary = 0xA5, Binary = 0xAD, Text = 0x23, NText = 0x63, Image = 0x22, DateN = 0x28, TimeN = 0x29,
            DateTime2N = 0x2A, DateTimeOffsetN = 0x2B, Xml = 0xF1, Variant = 0x62;

        public static TdsType Of(byte id, int len, byte prec = 0, byte scale = 0) =>
            new TdsType { Id = id, Len = len, Prec = prec, Scale = scale, Coll = Collation };

        bool IsString => Id == VarChar || Id == Char || Id == NVarChar || Id == NChar || Id == Text || Id == NText || Id == Xml;
        bool Unicode => Id == NVarChar || Id == NChar || Id == NText || Id == Xml;
        bool Plp => Id == Xml || (Len == 0xFFFF && (Id == VarChar || Id == Char || Id == NVarChar || Id == NChar || Id == VarBinary || Id == Binary));
        bool Long => Id == Text || Id == NText || Id == Image;

        public static TdsType Read(TdsReader r)
        {
            var t = new TdsType { Id = r.Byte() };
            switch (t.Id)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid: t.Len = r.Byte(); break;
                case DecimalN: case NumericN: t.Len = r.Byte(); t.Prec = r.Byte(); t.Scale = r.Byte(); break;
                case VarChar: case Char: case NVarChar: case NChar: t.Len = r.UShort(); t.Coll = r.Bytes(5); break;
                case VarBinary: case Binary: t.Len = r.UShort(); break;
                case Text: case NText: t.Len = r.Int(); t.Coll = r.Bytes(5); break;
                case Image: t.Len = r.Int(); break;
                case DateN: t.Len = 3; break;
                case TimeN: case DateTime2N: case DateTimeOffsetN: t.Scale = r.Byte(); break;
                case Xml: if (r.Byte() != 0) { r.BVarChar(); r.BVarChar(); r.UsVarChar(); } break;
                case Variant: t.Len = r.Int(); break;
                case 0x30: t.Id = IntN; t.Len = 1; t.Fixed = true; break;
                case 0x34: t.Id = IntN; t.Len = 2; t.Fixed = true; break;
                case 0x38: t.Id = IntN; t.Len = 4; t.Fixed = true; break;
                case 0x7F: t.Id = IntN; t.Len = 8; t.Fixed = true; break;
                case 0x32: t.Id = BitN; t.Len = 1; t.Fixed = true; break;
                case 0x3B: t.Id = FltN; t.Len = 4; t.Fixed = true; break;
                case 0x3E: t.Id = FltN; t.Len = 8; t.Fixed = true; break;
                case 0x3D: t.Id = DateTimeN; t.Len = 8; t.Fixed = true; break;
                case 0x3A: t.Id = DateTimeN; t.Len = 4; t.Fixed = true; break;
                case 0x3C: t.Id = MoneyN; t.Len = 8; t.Fixed = true; break;
                case 0x7A: t.Id = MoneyN; t.Len = 4; t.Fixed = true; break;
                default: throw new NotSupportedException("TDS type 0x" + t.Id.ToString("X2"));
            }
            return t;
        }

        // Fixed-length types were folded into their nullable forms by Read, so values read the same way.
        public object ReadValue(TdsReader r)
        {
            if (Id == Variant) return ReadVariant(r);
            if (Plp) { var p = r.Plp(); return p == null ? null : Decode(p); }
            if (Long) { int n = r.Int(); return n < 0 ? null : Decode(r.Bytes(n)); }
            if (IsString || Id == VarBinary || Id == Binary) { int n = r.UShort(); return n == 0xFFFF ? null : Decode(r.Bytes(n)); }
            int len = Fixed ? Len : r.Byte();
            if (len == 0) return null;
            var v = new TdsReader(r.Bytes(len));
            switch (Id)
            {
                case IntN: return len == 1 ? v.Byte() : len == 2 ? (short)v.UShort() : len == 4 ? v.Int() : v.Long();
                case BitN: return v.Byte() != 0;
                case FltN: return len == 4 ? BitConverter.ToSingle(v.Bytes(4), 0) : BitConverter.ToDouble(v.Bytes(8), 0);
                case MoneyN: return len == 4 ? v.Int() / 10000m : (((long)v.Int() << 32) | v.UInt()) / 10000m;
                case DateTimeN:
                    if (len == 4) { int d = v.UShort(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(v.UShort()); }
                    int days = v.Int(); uint ticks = v.UInt();
                    return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
                case Guid: return new System.Guid(v.Bytes(16));
                case DecimalN: case NumericN:
                    {
                        bool pos = v.Byte() == 1;
                        var mag = new BigInteger(v.Bytes(len - 1), isUnsigned: true);
                        decimal d = (decimal)mag / (decimal)BigInteger.Pow(10, Scale);
                        return pos ? d : -d;
                    }
                case DateN: return Date(v);
                case TimeN: return new DateTime(1900, 1, 1) + Time(v, len);
                case DateTime2N: { var t = Time(v, len - 3); return Date(v) + t; }
                case DateTimeOffsetN: { var t = Time(v, len - 5); var d = Date(v) + t; return d.AddMinutes((short)v.UShort()); }
            }
            throw new NotSupportedException();
        }

        // sql_variant: its length (0 for NULL), base type, property bytes and value, read as a value of the base type
        // whose length is the rest (a decimal's scale, or a time's, is its last property byte).
        static object ReadVariant(TdsReader r)
        {
            int n = r.Int();
            if (n == 0) return null;
            byte id = r.Byte();
            var props = r.Bytes(r.Byte());
            var t = props.Length > 0 || id == Guid ? new TdsType { Id = id } : Read(new TdsReader(new[] { id }));
            t.Len = n - 2 - props.Length; t.Fixed = true;
            t.Scale = props.Length > 0 ? props[props.Length - 1] : (byte)0;
            return t.IsString || id == VarBinary || id == Binary ? t.Decode(r.Bytes(t.Len)) : t.ReadValue(r);
        }

        static DateTime Date(TdsReader v) { var b = v.Bytes(3); return new DateTime(1, 1, 1).AddDays(b[0] | b[1] << 8 | b[2] << 16); }
        TimeSpan Time(TdsReader v, int n)
        {
            var b = v.Bytes(n); long x = 0;
            for (int i = n - 1; i >= 0; i--) x = (x << 8) | b[i];
            for (int i = Scale; i < 7; i++) x *= 10;
            return new TimeSpan(x);
        }

        /// <summary>
        /// Non-Unicode text is always decoded as Latin-1, whatever its collation says, where SQL
        /// Server uses the collation's code page.
        /// </summary>
        object Decode(byte[] b) => !IsString ? b : Unicode ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);

        // The fixed-length form that SQL Server sends for a NOT NULL column, 0 where the type has none.
        public byte FixedId => Id switch
        {
            IntN => (byte)(Len == 1 ? 0x30 : Len == 2 ? 0x34 : Len == 4 ? 0x38 : 0x7F),
            BitN => 0x32,
            FltN => (byte)(Len == 4 ? 0x3B : 0x3E),
            DateTimeN => (byte)(Len == 4 ? 0x3A : 0x3D),
            MoneyN => (byte)(Len == 4 ? 0x7A : 0x3C),
            _ => 0
        };

        public void WriteInfo(TdsWriter w)
        {
            if (Fixed) { w.Byte(FixedId); return; }
            w.Byte(Id);
            switch (Id)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid: w.Byte(Len); break;
                // The length is always 17, where SQL Server sends 5, 9, 13 or 17 according to the
                // precision.
                case DecimalN: case NumericN: w.Byte(17); w.Byte(Prec); w.Byte(Scale); break;
                case VarChar: case Char: case NVarChar: case NChar: w.UShort(Len); w.Bytes(Coll ?? Collation); break;
                case VarBinary: case Binary: w.UShort(Len); break;
                case Text: case NText: w.Int(Len); w.Bytes(Coll ?? Collation); break;
                case Image: w.Int(Len); break;
                case DateN: break;
                case TimeN: case DateTime2N: case DateTimeOffsetN: w.Byte(Scale); break;
                case Xml: w.Byte(0); break;
            }
        }

        public void WriteValue(TdsWriter w, object v)
        {
            if (v is DBNull) v = null;
            if (Plp)
            {
                if (v == null) { w.Long(-1); return; }
                byte[] b = Encode(v);
                w.Long(b.Length);
                if (b.Length > 0) { w.Int(b.Length); w.Bytes(b); }
                w.Int(0);
                return;
            }
            if (Long) { if (v == null) { w.Int(-1); return; } var lb = Encode(v); w.Int(lb.Length); w.Bytes(lb); return; }
            if (IsString || Id == VarBinary || Id == Binary)
            {
                if (v == null) { w.UShort(0xFFFF); return; }
                byte[] b = Encode(v);
                w.UShort(b.Length); w.Bytes(b);
                return;
            }
            if (v == null) { w.Byte(0); return; }
            void Length(int n) { if (!Fixed) w.Byte(n); }
            switch (Id)
            {
                case IntN:
                    {
                        long x = Values.ToLong(v);
                        Length(Len);
                        for (int i = 0; i < Len; i++) w.Byte((int)(x >> (8 * i)));
                        break;
                    }
                case BitN: Length(1); w.Byte(Values.ToLong(v) != 0 ? 1 : 0); break;
                case FltN:
                    {
                        double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                        Length(Len);
                        w.Bytes(Len == 4 ? BitConverter.GetBytes((float)d) : BitConverter.GetBytes(d));
                        break;
                    }
                case MoneyN:
                    {
                        long x = (long)Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture) * 10000m);
                        if (Len == 4) { Length(4); w.Int(x); } else { Length(8); w.Int(x >> 32); w.Int(x); }
                        break;
                    }
                case DateTimeN:
                    {
                        DateTime dt = Values.ToDateTime(v);
                        var b = new DateTime(1900, 1, 1);
                        if (Len == 4) { Length(4); w.UShort((int)(dt.Date - b).TotalDays); w.UShort((int)dt.TimeOfDay.TotalMinutes); break; }
                        long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        int days = (int)(dt.Date - b).TotalDays;
                        if (ticks >= 300L * 86400) { ticks = 0; days++; }
                        Length(8); w.Int(days); w.Int(ticks);
                        break;
                    }
                case Guid: w.Byte(16); w.Bytes(Values.ToGuid(v).ToByteArray()); break;
                case DecimalN: case NumericN:
                    {
                        decimal d = Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), Scale);
                        var mag = BigInteger.Abs(new BigInteger(d * (decimal)BigInteger.Pow(10, Scale)));
                        var mb = new byte[16];
                        var raw = mag.ToByteArray(isUnsigned: true);
                        Buffer.BlockCopy(raw, 0, mb, 0, Math.Min(16, raw.Length));
                        w.Byte(17); w.Byte(d < 0 ? 0 : 1); w.Bytes(mb);
                        break;
                    }
                case DateN: case DateTime2N: case TimeN: case DateTimeOffsetN:
                    {
                        DateTime dt = Values.ToDateTime(v);
                        int tn = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                        long t = dt.TimeOfDay.Ticks;
                        for (int i = Scale; i < 7; i++) t /= 10;
                        int days = (int)(dt.Date - new DateTime(1, 1, 1)).TotalDays;
                        int n = Id == DateN ? 3 : Id == TimeN ? tn : Id == DateTime2N ? tn + 3 : tn + 5;
                        w.Byte(n);
                        if (Id != DateN) for (int i = 0; i < tn; i++) w.Byte((int)(t >> (8 * i)));
                        if (Id != TimeN) { w.Byte(days); w.Byte(days >> 8); w.Byte(days >> 16); }
                        // The offset is always written as zero, where SQL Server sends the offset
                        // the value was stored with.
                        if (Id == DateTimeOffsetN) w.UShort(0);
                        break;
                    }
                default: throw new NotSupportedException();
            }
        }

        byte[] Encode(object v)
        {
            if (!IsString) return v as byte[] ?? (v is System.Guid g ? g.ToByteArray() : Encoding.UTF8.GetBytes(Values.ToText(v)));
            string s = v is byte[] bb ? Encoding.UTF8.GetString(bb) : Values.ToText(v);
            return Unicode ? Encoding.Unicode.GetBytes(s) : Encoding.Latin1.GetBytes(s);
        }
    }

    // Conversions between SQLite's stored values and the CLR values that TDS carries.
    static class Values
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly string[] DateFormats = { DateFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy/MM/dd HH:mm:ss.FFFFFFF", "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd HH:mm", "yyyy/MM/dd", "yyyy-MM-dd HH:mm:ss.FFFFFFF" };

        public static long ToLong(object v) => v switch
        {
            bool b => b ? 1 : 0,
            string s => s.Contains('.') ? (long)double.Parse(s, CultureInfo.InvariantCulture) : long.Parse(s.Trim(), CultureInfo.InvariantCulture),
            double d => (long)d,
            _ => Convert.ToInt64(v, CultureInfo.InvariantCulture)
        };

        public static bool TryDate(string s, out DateTime d) =>
            DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)
            || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);

        public static DateTime ToDateTime(object v)
        {
            if (v is DateTime dt) return dt;
            if (v is string s && TryDate(s, out var d)) return d;
            if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
            throw new FormatException("Conversion failed when converting date and/or time from character string.");
        }

        public static Guid ToGuid(object v) => v is Guid g ? g : v is byte[] b && b.Length == 16 ? new Guid(b) : Guid.Parse(ToText(v));

        public static string ToText(object v) => v switch
        {
            null => null,
            string s => s,
            DateTime d => ToDatetimePrecision(d).ToString(DateFormat, CultureInfo.InvariantCulture),
            Guid g => g.ToString("D").ToUpperInvariant(),
            bool b => b ? "1" : "0",
            double d => d.ToString("R", CultureInfo.InvariantCulture),
            float f => f.ToString("R", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => v.ToString()
        };

        // SQL Server's datetime keeps time in 1/300 seconds; values are stored as that type would keep them.
        public static DateTime ToDatetimePrecision(DateTime d)
        {
            double ticks = Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
            return d.Date.AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }

        // A parameter value as SQLite stores it: dates as sortable text, GUIDs as upper-case text.
        public static object ToSqlite(object v) => v switch
        {
            null => DBNull.Value,
            DBNull => v,
            bool b => b ? 1L : 0L,
            DateTime or Guid => ToText(v),
            decimal m => (double)m,
            float f => (double)f,
            byte or short or int => Convert.ToInt64(v),
            _ => v
        };
    }
}
