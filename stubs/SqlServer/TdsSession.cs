// Stand-in for Microsoft SQL Server: one client connection (prelogin, login7, SQL batches, RPC,
// transaction manager requests, attention), each request answered with the tokens SqlClient reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub
{
    /// <summary>
    /// Serves one client connection. Run reads each whole request message and dispatches on its
    /// packet type to prelogin, login, batch, RPC, transaction or bulk-load handling, most of which
    /// goes through Engine. Flush then splits everything queued in Out into response packets. Out
    /// is replaced on each flush, so handlers only ever append to it.
    /// </summary>
    sealed class TdsSession
    {
        const int PacketSize = 4096;
        readonly TcpClient client;
        readonly Stream net;
        readonly int spid;
        public readonly Engine Engine;
        public TdsWriter Out = new TdsWriter();
        string loginDatabase;

        public TdsSession(TcpClient client, string dataFolder, int spid)
        {
            this.client = client;
            net = client.GetStream();
            this.spid = spid;
            Engine = new Engine(this, dataFolder);
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var (type, status, data) = ReadMessage();
                    if (data == null) break;
                    if ((status & 0x18) != 0 && type != 0x06) Engine.Reset(loginDatabase);
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(data); break;
                        case 0x01: Batch(data); break;
                        case 0x03: Rpc(data); break;
                        case 0x0E: TransactionManager(data); break;
                        case 0x07: Engine.BulkLoad(data); break;
                        case 0x06: Out.Done(0xFD, 0x20, 0, 0); break;
                        default: Out.Message(true, 4002, 16, "The incoming tabular data stream (TDS) protocol stream is incorrect."); Out.Done(0xFD, 2, 0, 0); break;
                    }
                    Flush();
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (Exception e) { Console.WriteLine("session " + spid + ": " + e); }
            finally { Engine.Dispose(); client.Close(); }
        }

        (int, int, byte[]) ReadMessage()
        {
            var ms = new MemoryStream();
            var head = new byte[8];
            int type, status, all = 0;
            do
            {
                if (!ReadFull(head, 8)) return (0, 0, null);
                type = head[0]; status = head[1]; all |= status;
                int len = (head[2] << 8) | head[3];
                var body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) return (0, 0, null);
                ms.Write(body, 0, body.Length);
            } while ((status & 1) == 0);
            return (type, all, ms.ToArray());
        }

        bool ReadFull(byte[] buf, int n)
        {
            for (int off = 0; off < n;)
            {
                int r = net.Read(buf, off, n - off);
                if (r <= 0) return false;
                off += r;
            }
            return true;
        }

        void Flush()
        {
            byte[] all = Out.S.ToArray();
            Out = new TdsWriter();
            int off = 0, id = 1;
            do
            {
                int n = Math.Min(PacketSize - 8, all.Length - off);
                bool last = off + n >= all.Length;
                var p = new byte[n + 8];
                p[0] = 4; p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[4] = (byte)(spid >> 8); p[5] = (byte)spid; p[6] = (byte)id++;
                Buffer.BlockCopy(all, off, p, 8, n);
                net.Write(p, 0, p.Length);
                off += n;
            } while (off < all.Length);
            net.Flush();
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off).
            byte[][] opts = { new byte[] { 14, 0, 0x03, 0xE8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int off = opts.Length * 5 + 1;
            for (int i = 0; i < opts.Length; i++)
            {
                Out.Byte(i); Out.Byte(off >> 8); Out.Byte(off); Out.Byte(opts[i].Length >> 8); Out.Byte(opts[i].Length);
                off += opts[i].Length;
            }
            Out.Byte(0xFF);
            foreach (var o in opts) Out.Bytes(o);
        }

        void Login(byte[] data)
        {
            var r = new TdsReader(data);
            string Field(int at) { r.Pos = at; int o = r.UShort(), n = r.UShort(); r.Pos = o; return r.Chars(n); }
            // Any user name is accepted and the password is never read, where SQL Server checks
            // the credentials.
            string user = Field(40), database = Field(68);
            loginDatabase = database.Length > 0 ? database : "master";
            string error = Engine.Use(loginDatabase);
            if (error != null)
            {
                Out.Message(true, 4060, 11, "Cannot open database \"" + loginDatabase + "\" requested by the login. The login failed.");
                Out.Message(true, 18456, 14, "Login failed for user '" + user + "'.");
                Out.Done(0xFD, 2, 0, 0);
                return;
            }
            Out.EnvChange(1, Engine.Database, "master");
            Out.Message(false, 5701, 0, "Changed database context to '" + Engine.Database + "'.");
            Out.EnvChangeBytes(7, TdsType.Collation, new byte[0]);
            Out.EnvChange(2, "us_english", "");
            Out.Sized(0xAD, w =>
            {
                w.Byte(1); w.Byte(0x74); w.Byte(0); w.Byte(0); w.Byte(4);
                w.BVarChar("Microsoft SQL Server"); w.Byte(14); w.Byte(0); w.Byte(0x03); w.Byte(0xE8);
            });
            // The packet size is always 4096, whatever the login asked for, where SQL Server
            // grants the requested size.
            Out.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
            Out.Done(0xFD, 0, 0, 0);
        }

        void Batch(byte[] data)
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            string sql = r.Chars((data.Length - r.Pos) / 2);
            Engine.RunBatch(sql);
        }

        void Rpc(byte[] data)
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            while (r.More)
            {
                int n = r.UShort();
                string name = n == 0xFFFF ? ProcName(r.UShort()) : r.Chars(n);
                r.UShort();
                var args = new List<Arg>();
                while (r.More && r.Byte() is var b && b != 0x80 && b != 0xFF && b != 0xFE)
                {
                    r.Pos--;
                    var a = new Arg { Name = r.BVarChar() };
                    a.Output = (r.Byte() & 1) != 0;
                    a.Type = TdsType.Read(r);
                    a.Value = a.Type.ReadValue(r);
                    args.Add(a);
                }
                bool more = r.More;
                Engine.RunRpc(name, args, more);
            }
        }

        static string ProcName(int id) => id switch
        {
            10 => "sp_executesql",
            11 => "sp_prepare",
            12 => "sp_execute",
            13 => "sp_prepexec",
            15 => "sp_unprepare",
            _ => "proc#" + id
        };

        void TransactionManager(byte[] data)
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            int req = r.UShort();
            // Transaction names here are counted in bytes, not characters.
            string Name() => r.More ? r.Chars(r.Byte() / 2) : "";
            // Requests other than begin, commit, rollback and save do nothing and are answered
            // with success, where SQL Server acts on them, such as DTC requests.
            string error = req switch
            {
                5 => Engine.Begin(),
                7 => Engine.Commit(),
                8 => Engine.Rollback(Name()),
                9 => Engine.Save(Name()),
                _ => null
            };
            if (req == 7 && r.More && Name() is var _ && r.More && (r.Byte() & 1) != 0 && error == null)
                error = Engine.Begin();
            if (error != null) Out.Message(true, 3902, 16, error);
            Out.Done(0xFD, error != null ? 2 : 0, 0, 0);
        }
    }

    sealed class Arg
    {
        public string Name;
        public bool Output;
        public TdsType Type;
        public object Value;
    }
}
