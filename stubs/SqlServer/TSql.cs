// Stand-in for Microsoft SQL Server: T-SQL lexer, statement parser, and the rewrites that turn the
// T-SQL the project sends into SQLite's dialect.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub
{
    enum K { Word, Quoted, Str, Num, Var, Punct, Hex }

    sealed class Tok
    {
        public K K; public string T;
        public Tok(K k, string t) { K = k; T = t; }
        public bool Is(string w) => K == K.Word && string.Equals(T, w, StringComparison.OrdinalIgnoreCase);
        public bool IsAny(params string[] w) => K == K.Word && w.Any(x => string.Equals(T, x, StringComparison.OrdinalIgnoreCase));
        public bool P(string p) => K == K.Punct && T == p;
        public bool IsName => K == K.Word || K == K.Quoted;
        public string Name => K == K.Quoted ? T.Substring(1, T.Length - 2).Replace("]]", "]").Replace("\"\"", "\"") : T;
        public string StrValue => T.Substring(1, T.Length - 2).Replace("''", "'");
        public override string ToString() => T;
    }

    abstract class Node { }
    sealed class Simple : Node { public List<Tok> T; }
    sealed class Block : Node { public List<Node> Body = new List<Node>(); }
    sealed class IfNode : Node { public List<Tok> Cond; public Node Then, Else; }
    sealed class WhileNode : Node { public List<Tok> Cond; public Node Body; }
    sealed class TryNode : Node { public Block Try, Catch; }

    static class TSql
    {
        /// <summary>
        /// A GO with a repeat count is split like a plain GO and its count is dropped, so the batch
        /// runs only once, unlike sqlcmd and SSMS, which run the batch that many times.
        /// </summary>
        public static List<string> SplitGo(string sql) =>
            Regex.Split(sql, @"^[ \t]*GO[ \t]*(?:\d+[ \t]*)?(?:--[^\r\n]*)?\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase)
                .Where(s => s.Trim().Length > 0).ToList();

        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; }
                        else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (depth > 0 && i < n);
                    continue;
                }
                int st = i;
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; st = i; c = '\''; }
                if (c == '\'')
                {
                    i++;
                    while (i < n && !(s[i] == '\'' && (i + 1 >= n || s[i + 1] != '\''))) i += s[i] == '\'' ? 2 : 1;
                    i++;
                    r.Add(new Tok(K.Str, s.Substring(st, Math.Min(i, n) - st)));
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    while (i < n && !(s[i] == close && (i + 1 >= n || s[i + 1] != close))) i += s[i] == close ? 2 : 1;
                    i++;
                    r.Add(new Tok(K.Quoted, s.Substring(st, Math.Min(i, n) - st)));
                    continue;
                }
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    i += 2;
                    while (i < n && Uri.IsHexDigit(s[i])) i++;
                    r.Add(new Tok(K.Hex, s.Substring(st + 2, i - st - 2)));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                    r.Add(new Tok(K.Num, s.Substring(st, i - st)));
                    continue;
                }
                if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    r.Add(new Tok(c == '@' ? K.Var : K.Word, s.Substring(st, i - st)));
                    continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two is "<=" or ">=" or "<>" or "!=" or "!<" or "!>" or "||" or "+=" or "-=" or "*=" or "/=" or "::")
                { r.Add(new Tok(K.Punct, two)); i += 2; continue; }
                r.Add(new Tok(K.Punct, c.ToString()));
                i++;
            }
            return r;
        }

        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END", "RETURN", "EXEC", "EXECUTE",
            "CREATE", "DROP", "ALTER", "USE", "WITH", "PRINT", "RAISERROR", "WHILE", "TRUNCATE", "COMMIT", "ROLLBACK", "SAVE",
            "BREAK", "CONTINUE", "THROW", "MERGE", "GRANT", "DENY", "REVOKE", "WAITFOR", "OPEN", "CLOSE", "FETCH", "DEALLOCATE"
        };

        public static bool IsStart(Tok t) => t.K == K.Word && Starts.Contains(t.T);

        public static List<Node> Parse(List<Tok> t)
        {
            int i = 0;
            var all = new List<Node>();
            while (i < t.Count)
            {
                if (t[i].P(";")) { i++; continue; }
                all.Add(Statement(t, ref i));
            }
            return all;
        }

        static Node Statement(List<Tok> t, ref int i)
        {
            while (i < t.Count && t[i].P(";")) i++;
            if (i >= t.Count) return new Block();
            var a = t[i];
            if (a.Is("IF") || a.Is("WHILE"))
            {
                i++;
                var cond = Expression(t, ref i);
                var body = Statement(t, ref i);
                if (a.Is("WHILE")) return new WhileNode { Cond = cond, Body = body };
                int j = i;
                while (j < t.Count && t[j].P(";")) j++;
                Node els = null;
                if (j < t.Count && t[j].Is("ELSE")) { i = j + 1; els = Statement(t, ref i); }
                return new IfNode { Cond = cond, Then = body, Else = els };
            }
            if (a.Is("BEGIN") && i + 1 < t.Count && !t[i + 1].IsAny("TRAN", "TRANSACTION", "DISTRIBUTED") && !t[i + 1].P(";"))
            {
                i++;
                if (t[i].Is("TRY"))
                {
                    i++;
                    var tryBlock = BlockUntilEnd(t, ref i);
                    i++; // TRY
                    Block catchBlock = new Block();
                    if (i + 1 < t.Count && t[i].Is("BEGIN") && t[i + 1].Is("CATCH"))
                    {
                        i += 2;
                        catchBlock = BlockUntilEnd(t, ref i);
                        i++; // CATCH
                    }
                    return new TryNode { Try = tryBlock, Catch = catchBlock };
                }
                return BlockUntilEnd(t, ref i);
            }
            if (a.Is("BEGIN") && i + 1 < t.Count && t[i + 1].P(";")) { i += 2; return BlockUntilEnd(t, ref i); }
            return SimpleStatement(t, ref i);
        }

        static Block BlockUntilEnd(List<Tok> t, ref int i)
        {
            var b = new Block();
            while (i < t.Count && !t[i].Is("END"))
            {
                if (t[i].P(";")) { i++; continue; }
                b.Body.Add(Statement(t, ref i));
            }
            i++; // END
            return b;
        }

        static List<Tok> Expression(List<Tok> t, ref int i)
        {
            var r = new List<Tok>();
            int depth = 0, cases = 0;
            while (i < t.Count)
            {
                var x = t[i];
                if (depth == 0 && cases == 0 && (IsStart(x) || x.P(";"))) break;
                Track(x, ref depth, ref cases);
                r.Add(x); i++;
            }
            return r;
        }

        static void Track(Tok x, ref int depth, ref int cases)
        {
            if (x.P("(")) depth++;
            else if (x.P(")")) depth--;
            else if (x.Is("CASE")) cases++;
            else if (x.Is("END") && cases > 0) cases--;
        }

        static Node SimpleStatement(List<Tok> t, ref int i)
        {
            var r = new List<Tok> { t[i++] };
            string first = r[0].T.ToUpperInvariant();
            if ((first == "CREATE" || first == "ALTER") && i < t.Count)
            {
                int j = i;
                if (t[j].Is("OR") && j + 2 < t.Count) j += 2;
                if (t[j].IsAny("PROC", "PROCEDURE", "FUNCTION", "TRIGGER", "VIEW"))
                {
                    r.AddRange(t.Skip(i));
                    i = t.Count;
                    return new Simple { T = r };
                }
            }
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            int depth = 0, cases = 0;
            while (i < t.Count)
            {
                var x = t[i];
                if (depth == 0 && cases == 0)
                {
                    if (x.P(";")) break;
                    if (IsStart(x) && !Continues(first, x, r[r.Count - 1], i + 1 < t.Count ? t[i + 1] : null, seen)) break;
                    if (x.K == K.Word) seen.Add(x.T);
                }
                Track(x, ref depth, ref cases);
                r.Add(x); i++;
            }
            return new Simple { T = r };
        }

        static bool Continues(string first, Tok x, Tok prev, Tok next, HashSet<string> seen)
        {
            bool dmlSeen = seen.Contains("SELECT") || seen.Contains("INSERT") || seen.Contains("UPDATE") || seen.Contains("DELETE");
            switch (x.T.ToUpperInvariant())
            {
                case "SELECT":
                    if (prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT") || prev.P("(")) return true;
                    if (first == "INSERT") return !seen.Contains("VALUES") && !seen.Contains("SELECT") && !seen.Contains("EXEC") && !seen.Contains("EXECUTE") && !seen.Contains("DEFAULT");
                    if (first == "WITH") return !dmlSeen;
                    if (first == "DECLARE") return prev.Is("FOR");
                    return false;
                case "INSERT": case "UPDATE": case "DELETE": case "MERGE":
                    return first == "WITH" && !dmlSeen;
                case "EXEC": case "EXECUTE":
                    return first == "INSERT" && !seen.Contains("VALUES") && !seen.Contains("SELECT");
                case "SET":
                    return first == "UPDATE" && !seen.Contains("SET");
                case "WITH":
                    return next != null && next.P("(") || first == "CREATE" || first == "ALTER";
                default:
                    return false;
            }
        }

        // ---- rewrites to SQLite ----

        static readonly Regex DateLiteral = new Regex(@"^\d{4}[-/]\d{1,2}[-/]\d{1,2}([ T]\d{1,2}:\d{1,2}(:\d{1,2}(\.\d{1,7})?)?)?$");

        public static string Join(IEnumerable<Tok> toks, bool sqlite = true)
        {
            var sb = new StringBuilder();
            foreach (var t in toks)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(t.K != K.Hex ? t.T : !sqlite ? "0x" + t.T : "X'" + (t.T.Length % 2 == 1 ? "0" : "") + t.T + "'");
            }
            return sb.ToString();
        }

        static int Close(List<Tok> t, int open)
        {
            int d = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].P("(")) d++;
                else if (t[i].P(")") && --d == 0) return i;
            }
            return t.Count - 1;
        }

        public static List<List<Tok>> Args(List<Tok> t, int open, int close)
        {
            var r = new List<List<Tok>> { new List<Tok>() };
            int d = 0;
            for (int i = open + 1; i < close; i++)
            {
                if (t[i].P("(")) d++;
                if (t[i].P(")")) d--;
                if (d == 0 && t[i].P(",")) { r.Add(new List<Tok>()); continue; }
                r[r.Count - 1].Add(t[i]);
            }
            return r;
        }

        static Tok W(string s) => new Tok(K.Word, s);
        static Tok Pn(string s) => new Tok(K.Punct, s);
        static Tok S(string s) => new Tok(K.Str, "'" + s.Replace("'", "''") + "'");

        static bool IsDbo(Tok t) => t.IsName && string.Equals(t.Name, "dbo", StringComparison.OrdinalIgnoreCase);

        static readonly string[] DateTypes = { "datetime", "smalldatetime", "date", "datetime2", "datetimeoffset" };
        static readonly string[] TextTypes = { "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "uniqueidentifier", "xml" };

        // Rewrites one statement's tokens in place to SQLite's dialect.
        public static List<Tok> Rewrite(List<Tok> src, Func<string, object> variable)
        {
            // words that SQLite reserves and T-SQL does not are column names here
            var t = src.Select(x => x.IsAny("LIMIT", "GLOB", "REGEXP", "NOTNULL", "INDEXED", "RETURNING", "OFFSET") ? new Tok(K.Quoted, "\"" + x.T + "\"") : x).ToList();
            // catalog views: sys.objects is sys_objects, INFORMATION_SCHEMA.TABLES is INFORMATION_SCHEMA_TABLES
            for (int i = 0; i + 2 < t.Count; i++)
                if (t[i].IsName && (t[i].Name.Equals("sys", StringComparison.OrdinalIgnoreCase) || t[i].Name.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                    && t[i + 1].P(".") && t[i + 2].IsName)
                {
                    t[i] = W(t[i].Name + "_" + t[i + 2].Name);
                    t.RemoveRange(i + 1, 2);
                }
            // dbo. prefixes and database.dbo. / database.. names
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (IsDbo(t[i]) && t[i + 1].P("."))
                {
                    int from = i;
                    if (i >= 2 && t[i - 1].P(".") && t[i - 2].IsName) from = i - 2;
                    t.RemoveRange(from, i + 2 - from);
                    i = from - 1;
                }
                else if (t[i].IsName && t[i + 1].P(".") && i + 2 < t.Count && t[i + 2].P(".") && !(i > 0 && t[i - 1].P(".")))
                {
                    t.RemoveRange(i, 3);
                    i--;
                }
            }
            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                bool call = i + 1 < t.Count && t[i + 1].P("(");
                if (x.K == K.Str && DateLiteral.IsMatch(x.StrValue) && Values.TryDate(x.StrValue, out var d))
                    t[i] = S(Values.ToText(d));
                else if (x.K == K.Var && x.T.StartsWith("@@"))
                {
                    string v = x.T.ToUpperInvariant();
                    if (v == "@@IDENTITY") { t[i] = W("last_insert_rowid"); t.InsertRange(i + 1, new[] { Pn("("), Pn(")") }); }
                    else t[i] = Literal(variable(v));
                }
                else if (x.K == K.Var)
                    t[i] = new Tok(K.Var, x.T.ToLowerInvariant());
                else if (x.K == K.Word && x.T.StartsWith("#"))
                    t[i] = new Tok(K.Quoted, "\"" + x.T + "\"");
                else if (x.Is("COLLATE") && i + 1 < t.Count)
                {
                    string c = t[i + 1].Name;
                    // A collation named BINARY or containing _CS becomes BINARY, and every other
                    // collation becomes NOCASE, so accent settings are lost. SQLite's NOCASE folds
                    // only ASCII letters, while a SQL Server _AI collation matches é to e.
                    t[i + 1] = W(c.Contains("_CS", StringComparison.OrdinalIgnoreCase) || c.Equals("BINARY", StringComparison.OrdinalIgnoreCase) ? "BINARY" : c.Equals("RTRIM", StringComparison.OrdinalIgnoreCase) ? "RTRIM" : "NOCASE");
                }
                else if (call && x.K == K.Word)
                {
                    string f = x.T.ToUpperInvariant();
                    int close = Close(t, i + 1);
                    switch (f)
                    {
                        case "ISNULL": t[i] = W("IFNULL"); break;
                        case "LEFT": t[i] = W("tsql_left"); break;
                        case "RIGHT": t[i] = W("tsql_right"); break;
                        case "COUNT_BIG": t[i] = W("COUNT"); break;
                        // Any argument to IDENT_CURRENT is removed along with the call, so it
                        // returns this connection's last inserted rowid. SQL Server's
                        // IDENT_CURRENT returns the last identity of the named table, whichever
                        // session inserted it.
                        case "SCOPE_IDENTITY": case "IDENT_CURRENT":
                            t.RemoveRange(i, close - i + 1);
                            t.InsertRange(i, new[] { W("last_insert_rowid"), Pn("("), Pn(")") });
                            break;
                        case "CURRENT_TIMESTAMP": case "SYSDATETIME": t[i] = W("getdate"); break;
                        case "DATEADD": case "DATEDIFF": case "DATEPART": case "DATENAME":
                            if (t[i + 2].K == K.Word) t[i + 2] = S(t[i + 2].T.ToLowerInvariant());
                            break;
                        case "OBJECT_ID":
                            {
                                var a = Args(t, i + 1, close);
                                var sub = Lex("(SELECT rowid FROM sqlite_master WHERE name = tsql_objname(" + Join(a[0]) + ") COLLATE NOCASE UNION ALL SELECT -rowid FROM sqlite_master WHERE name = 'sqlstub_procs' AND 0 < (SELECT COUNT(*) FROM sqlstub_procs WHERE name = tsql_objname(" + Join(a[0]) + ")) LIMIT 1)");
                                t.RemoveRange(i, close - i + 1);
                                t.InsertRange(i, sub);
                                break;
                            }
                        case "CONVERT":
                            {
                                var a = Args(t, i + 1, close);
                                var c = new List<Tok> { W("CAST"), Pn("(") };
                                // Only the type and the value are kept, so a style argument such
                                // as CONVERT(varchar, d, 112) is ignored. SQL Server formats the
                                // value by that style.
                                c.AddRange(a[1]); c.Add(W("AS")); c.AddRange(a[0]); c.Add(Pn(")"));
                                t.RemoveRange(i, close - i + 1);
                                t.InsertRange(i, c);
                                i--;
                                continue;
                            }
                        case "CAST":
                            {
                                int asAt = -1, dd = 0;
                                for (int j = i + 1; j < close; j++)
                                {
                                    if (t[j].P("(")) dd++; else if (t[j].P(")")) dd--;
                                    else if (dd == 1 && t[j].Is("AS")) asAt = j;
                                }
                                if (asAt < 0) break;
                                string type = t[asAt + 1].Name.ToLowerInvariant();
                                if (DateTypes.Contains(type))
                                {
                                    t[i] = W("tsql_datetime");
                                    t.RemoveRange(asAt, close - asAt);
                                }
                                else if (TextTypes.Contains(type))
                                {
                                    // A length on a text type is dropped here, so CAST('abcdef' AS
                                    // varchar(3)) keeps all six characters. SQL Server truncates
                                    // the result to 'abc'.
                                    t.RemoveRange(asAt + 1, close - asAt - 1);
                                    t.Insert(asAt + 1, W("TEXT"));
                                }
                                break;
                            }
                    }
                }
                else if (x.Is("CURRENT_TIMESTAMP")) { t[i] = W("getdate"); t.InsertRange(i + 1, new[] { Pn("("), Pn(")") }); }
            }
            Concat(t, variable);
            for (int i = t.Count - 1; i >= 0; i--)
                if (t[i].Is("FROM")) NestedJoins(t, i + 1);
            Top(t);
            Output(t);
            // table hints WITH (NOLOCK) and storage options WITH (PAD_INDEX = OFF, ...)
            for (int i = 1; i + 1 < t.Count; i++)
                if (t[i].Is("WITH") && t[i + 1].P("(") && !t[i - 1].Is("AS"))
                {
                    int c = Close(t, i + 1);
                    t.RemoveRange(i, c - i + 1);
                    i--;
                }
            for (int i = 0; i + 2 < t.Count; i++)
                if (t[i].Is("WITH") && t[i + 1].IsName && !t[i + 1].Is("RECURSIVE") && (t[i + 2].Is("AS") || t[i + 2].P("(")))
                    t.Insert(i + 1, W("RECURSIVE"));
            if (t.Count > 1 && t[0].Is("INSERT") && !t[1].Is("INTO")) t.Insert(1, W("INTO"));
            if (t.Count > 1 && t[0].Is("DELETE") && !t[1].Is("FROM"))
            {
                // DELETE t WHERE ... and DELETE t FROM t JOIN ... WHERE ...
                int from = t.FindIndex(2, x => x.Is("FROM"));
                if (from < 0) t.Insert(1, W("FROM"));
            }
            return t;
        }

        public static Tok Literal(object v) => v switch
        {
            null or DBNull => W("NULL"),
            string s => S(s),
            DateTime or Guid => S(Values.ToText(v)),
            bool b => new Tok(K.Num, b ? "1" : "0"),
            byte[] b => new Tok(K.Hex, Convert.ToHexString(b)),
            _ => new Tok(K.Num, Values.ToText(v))
        };

        // T-SQL's + on strings is SQLite's ||: a + next to a string literal or a string variable, and
        // the +s chained to it, become ||.
        static void Concat(List<Tok> t, Func<string, object> variable)
        {
            bool Stringy(Tok x) => x.K == K.Str || (x.K == K.Var && !x.T.StartsWith("@@") && variable(x.T) is string);
            var marked = new HashSet<int>();
            for (int i = 1; i + 1 < t.Count; i++)
                if (t[i].P("+") && (Stringy(t[i - 1]) || Stringy(t[i + 1]))) marked.Add(i);
            var queue = new Queue<int>(marked);
            while (queue.Count > 0)
            {
                int p = queue.Dequeue();
                int after = SkipOperand(t, p + 1, 1);
                int before = SkipOperand(t, p - 1, -1);
                foreach (int q in new[] { after, before })
                    if (q >= 0 && q < t.Count && t[q].P("+") && marked.Add(q)) queue.Enqueue(q);
            }
            foreach (int i in marked) t[i] = Pn("||");
        }

        // Index just past one operand starting at i going in direction dir.
        static int SkipOperand(List<Tok> t, int i, int dir)
        {
            if (i < 0 || i >= t.Count) return -1;
            if (dir > 0)
            {
                if (t[i].P("(")) return Close(t, i) + 1;
                while (i + 1 < t.Count && (t[i + 1].P(".") && i + 2 < t.Count)) i += 2;
                if (i + 1 < t.Count && t[i + 1].P("(")) return Close(t, i + 1) + 1;
                return i + 1;
            }
            if (t[i].P(")"))
            {
                int d = 0;
                for (; i >= 0; i--) { if (t[i].P(")")) d++; else if (t[i].P("(") && --d == 0) break; }
                if (i > 0 && t[i - 1].K == K.Word) i--;
                return i - 1;
            }
            while (i - 2 >= 0 && t[i - 1].P(".")) i -= 2;
            return i - 1;
        }

        // SQL Server's nested joins (A JOIN B JOIN C ON c1 ON c2) get SQLite's parentheses:
        // A JOIN (B JOIN C ON c1) ON c2.
        static readonly string[] FromEnd = { "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "OPTION", "FOR", "LIMIT", "RETURNING", "WINDOW" };

        static void NestedJoins(List<Tok> t, int start)
        {
            int end = start, d = 0;
            for (; end < t.Count; end++)
            {
                if (t[end].P("(")) d++;
                else if (t[end].P(")") && --d < 0) break;
                else if (d == 0 && (t[end].IsAny(FromEnd) || t[end].P(";") || IsStart(t[end]) && !t[end].Is("SELECT"))) break;
            }
            var src = t.GetRange(start, end - start);
            int i = 0;
            var outp = new List<Tok>();
            if (!JoinChain(src, ref i, outp) || i != src.Count) return;
            t.RemoveRange(start, end - start);
            t.InsertRange(start, outp);
        }

        static int JoinOp(List<Tok> t, int i)
        {
            if (i >= t.Count) return 0;
            if (t[i].P(",") || t[i].Is("JOIN")) return 1;
            if (t[i].IsAny("INNER", "CROSS") && i + 1 < t.Count && t[i + 1].Is("JOIN")) return 2;
            if (t[i].IsAny("LEFT", "RIGHT", "FULL"))
                return i + 1 < t.Count && t[i + 1].Is("JOIN") ? 2 : i + 2 < t.Count && t[i + 1].Is("OUTER") && t[i + 2].Is("JOIN") ? 3 : 0;
            return 0;
        }

        // One table source with its joins.
        static bool JoinChain(List<Tok> t, ref int i, List<Tok> o)
        {
            if (!Primary(t, ref i, o)) return false;
            while (true)
            {
                int n = JoinOp(t, i);
                if (n == 0) return true;
                bool cross = t[i].P(",") || t[i].Is("CROSS");
                o.AddRange(t.GetRange(i, n));
                i += n;
                var right = new List<Tok>();
                if (!Primary(t, ref i, right)) return false;
                if (!cross && JoinOp(t, i) > 0 && !t[i].P(",") && !NestedRight(t, ref i, right)) return false;
                o.AddRange(right);
                if (!cross && !On(t, ref i, o)) return false;
            }
        }

        // After a right operand that is followed by another join: parse that join (and its ON) into sub.
        static bool NestedRight(List<Tok> t, ref int i, List<Tok> sub)
        {
            var inner = new List<Tok>(sub);
            while (JoinOp(t, i) > 0 && !t[i].P(","))
            {
                int m = JoinOp(t, i);
                bool cross = t[i].Is("CROSS");
                inner.AddRange(t.GetRange(i, m));
                i += m;
                var r = new List<Tok>();
                if (!Primary(t, ref i, r)) return false;
                if (!cross && JoinOp(t, i) > 0 && !NestedRight(t, ref i, r)) return false;
                inner.AddRange(r);
                if (!cross && !On(t, ref i, inner)) return false;
            }
            sub.Clear();
            sub.Add(Pn("(")); sub.AddRange(inner); sub.Add(Pn(")"));
            return true;
        }

        static bool Primary(List<Tok> t, ref int i, List<Tok> o)
        {
            int st = i, d = 0;
            for (; i < t.Count; i++)
            {
                if (t[i].P("(")) d++;
                else if (t[i].P(")")) d--;
                else if (d == 0 && (t[i].Is("ON") || JoinOp(t, i) > 0)) break;
            }
            if (i == st) return false;
            o.AddRange(t.GetRange(st, i - st));
            return true;
        }

        static bool On(List<Tok> t, ref int i, List<Tok> o)
        {
            if (i >= t.Count || !t[i].Is("ON")) return false;
            int st = i++, d = 0;
            for (; i < t.Count; i++)
            {
                if (t[i].P("(")) d++;
                else if (t[i].P(")")) d--;
                else if (d == 0 && (t[i].Is("ON") || JoinOp(t, i) > 0)) break;
            }
            o.AddRange(t.GetRange(st, i - st));
            return true;
        }

        // SELECT TOP (n) ... becomes SELECT ... LIMIT n at the end of that SELECT.
        static void Top(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("TOP") || i == 0) continue;
                int sel = i - 1;
                if (t[sel].IsAny("DISTINCT", "ALL")) sel--;
                if (sel < 0 || !t[sel].Is("SELECT")) continue;
                List<Tok> n;
                int end;
                if (t[i + 1].P("(")) { int c = Close(t, i + 1); n = t.GetRange(i + 1, c - i); end = c + 1; }
                else { n = new List<Tok> { t[i + 1] }; end = i + 2; }
                bool percent = end < t.Count && t[end].Is("PERCENT");
                if (percent) end++;
                // WITH TIES is dropped, so at most n rows come back. SQL Server also returns the
                // rows that tie with the last row in the ORDER BY.
                if (end + 1 < t.Count && t[end].Is("WITH") && t[end + 1].Is("TIES")) end += 2;
                t.RemoveRange(i, end - i);
                int d = 0, j = i;
                for (; j < t.Count; j++)
                {
                    if (t[j].P("(")) d++;
                    else if (t[j].P(")") && --d < 0) break;
                    else if (d == 0 && t[j].IsAny("UNION", "EXCEPT", "INTERSECT")) break;
                }
                if (percent) continue; // PERCENT has no cheap equivalent: every row is kept
                var lim = new List<Tok> { W("LIMIT") };
                lim.AddRange(n);
                t.InsertRange(j, lim);
            }
        }

        // INSERT ... OUTPUT Inserted.x VALUES (...) becomes INSERT ... VALUES (...) RETURNING x.
        static void Output(List<Tok> t)
        {
            if (t.Count == 0 || !t[0].IsAny("INSERT", "UPDATE", "DELETE")) return;
            int d = 0;
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].P("(")) d++; else if (t[i].P(")")) d--;
                if (d != 0 || !t[i].Is("OUTPUT")) continue;
                int j = i + 1;
                int dd = 0;
                for (; j < t.Count; j++)
                {
                    if (t[j].P("(")) dd++; else if (t[j].P(")")) dd--;
                    if (dd == 0 && t[j].IsAny("VALUES", "SELECT", "DEFAULT", "FROM", "WHERE", "INTO")) break;
                }
                // INSERTED and DELETED prefixes are both stripped, so in an UPDATE, DELETED.x goes
                // to SQLite's RETURNING, which reports the value after the update. SQL Server
                // reports the value from before the update.
                var items = t.GetRange(i + 1, j - i - 1)
                    .Where((x, k) => !(x.IsAny("INSERTED", "DELETED") && k + 1 < j - i - 1 && t[i + 2 + k].P(".")))
                    .ToList();
                for (int k = 0; k < items.Count; k++)
                    if (items[k].P(".") && (k == 0 || items[k - 1].P(","))) { items.RemoveAt(k); k--; }
                int end = j;
                if (j < t.Count && t[j].Is("INTO")) // OUTPUT ... INTO @table: not kept
                    for (end = j + 1; end < t.Count && !t[end].IsAny("VALUES", "SELECT", "DEFAULT", "FROM", "WHERE"); end++) { }
                t.RemoveRange(i, end - i);
                if (j == end) { t.Add(W("RETURNING")); t.AddRange(items); }
                return;
            }
        }

        // CREATE TABLE: IDENTITY columns become INTEGER PRIMARY KEY AUTOINCREMENT, text columns compare
        // without case as SQL Server's default collation does, and storage clauses go.
        public static List<Tok> CreateTable(List<Tok> t)
        {
            int open = t.FindIndex(x => x.P("("));
            if (open < 0) return t;
            int close = Close(t, open);
            var defs = Args(t, open, close);
            string identity = null;
            var outDefs = new List<List<Tok>>();
            foreach (var def in defs)
            {
                if (def.Count == 0) continue;
                if (def[0].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX"))
                {
                    outDefs.Add(Clean(def));
                    continue;
                }
                outDefs.Add(Column(def, ref identity));
            }
            if (identity != null)
                outDefs.RemoveAll(def =>
                {
                    int pk = def.FindIndex(x => x.Is("PRIMARY"));
                    if (pk < 0 || def[0].IsName && !def[0].IsAny("CONSTRAINT", "PRIMARY")) return false;
                    var cols = def.Skip(pk).Where(x => x.IsName && !x.IsAny("PRIMARY", "KEY", "ASC", "DESC")).ToList();
                    return cols.Count == 1 && string.Equals(cols[0].Name, identity, StringComparison.OrdinalIgnoreCase);
                });
            var r = t.GetRange(0, open + 1);
            // Names starting with ## also start with #, so they become TEMP tables private to this
            // connection. SQL Server's global temporary tables can be seen by other sessions.
            if (r.Count > 2 && r[2].K == K.Word && r[2].T.StartsWith("#")) r.Insert(1, W("TEMP"));
            for (int i = 0; i < outDefs.Count; i++) { if (i > 0) r.Add(Pn(",")); r.AddRange(outDefs[i]); }
            r.Add(Pn(")"));
            return r;
        }

        public static List<Tok> Column(List<Tok> def, ref string identity)
        {
            var c = new List<Tok> { def[0] };
            int i = 1;
            string type = i < def.Count && def[i].IsName ? def[i].Name.ToLowerInvariant() : "";
            bool identityCol = def.Any(x => x.Is("IDENTITY"));
            if (type.Length > 0)
            {
                i++;
                var typeToks = new List<Tok> { W(type) };
                if (i < def.Count && def[i].P("("))
                {
                    int cl = Close(def, i);
                    // Lengths other than MAX stay in the type, but SQLite does not enforce them,
                    // so an over-long value is stored. SQL Server rejects that value with a
                    // truncation error.
                    if (!def[i + 1].Is("MAX")) typeToks.AddRange(def.GetRange(i, cl - i + 1));
                    i = cl + 1;
                }
                if (identityCol) { typeToks = new List<Tok> { W("INTEGER"), W("PRIMARY"), W("KEY"), W("AUTOINCREMENT") }; identity = def[0].Name; }
                c.AddRange(typeToks);
            }
            var rest = Clean(def.Skip(i).ToList());
            for (int j = 0; j < rest.Count; j++)
            {
                if (rest[j].Is("IDENTITY"))
                {
                    // IDENTITY(seed, increment) is removed with its arguments, and the column's
                    // declared type has already been replaced by INTEGER. AUTOINCREMENT therefore
                    // starts at 1 and steps by 1 whatever seed and increment were given. SQL
                    // Server honors both the seed and the increment.
                    int n = j + 1 < rest.Count && rest[j + 1].P("(") ? Close(rest, j + 1) + 1 : j + 1;
                    rest.RemoveRange(j, n - j); j--;
                }
                else if (rest[j].IsAny("ROWGUIDCOL", "SPARSE") || rest[j].Is("NOT") && j + 2 < rest.Count && rest[j + 1].Is("FOR"))
                {
                    rest.RemoveRange(j, rest[j].Is("NOT") ? 3 : 1); j--;
                }
                else if (identityCol && rest[j].Is("PRIMARY")) { rest.RemoveRange(j, 2); j--; }
            }
            c.AddRange(rest);
            if (TextTypes.Contains(type) && !rest.Any(x => x.Is("COLLATE"))) { c.Add(W("COLLATE")); c.Add(W("NOCASE")); }
            return c;
        }

        // Storage clauses that SQLite has no use for.
        public static List<Tok> Clean(List<Tok> t)
        {
            var r = new List<Tok>();
            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                if (x.IsAny("CLUSTERED", "NONCLUSTERED")) continue;
                if (x.Is("ON") && i + 1 < t.Count && t[i + 1].IsName && t[i + 1].Name.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase)
                    && !(i + 2 < t.Count && t[i + 2].Is("KEY"))) { i++; continue; }
                if (x.IsAny("TEXTIMAGE_ON", "FILESTREAM_ON") && i + 1 < t.Count) { i++; continue; }
                if (x.Is("WITH") && i + 1 < t.Count && t[i + 1].P("(")) { i = Close(t, i + 1); continue; }
                if (x.Is("INCLUDE") && i + 1 < t.Count && t[i + 1].P("(")) { i = Close(t, i + 1); continue; }
                r.Add(x);
            }
            return r;
        }
    }
}
