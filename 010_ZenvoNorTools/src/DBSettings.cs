/*
 * Reads SQL Server connection settings from the registry key
 * SOFTWARE\CALTETIX\PVM\Information\SQLServer under HKLM, builds a connection string from resource
 * templates, tests it, and writes it back. The constructor is private, so Load is the only way to
 * get an instance. Callers may then change the properties, call TryConnect to check them and call
 * Save to store them. Load and Save both rewrite local host aliases to "(local)", so the Host
 * read, tested and stored is the same form. The database name is fixed rather than taken from the
 * registry.
 */
using System;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Threading;
using ZenvoNor;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// レジストリから読み込んだSQLServer 接続情報を保持するクラスです。
    /// </summary>
    internal class DBSettings
    {
        /// <summary>
        /// 接続試行回数
        /// </summary>
        private const int ConnectTryCount = 3;

        /// <summary>
        /// 接続確認のスリープ間隔[ミリ秒]
        /// </summary>
        private const int ConnectTryInterval = 500;

        /// <summary>
        /// ホスト
        /// </summary>
        private string m_Host;

        /// <summary>
        /// インスタンス名
        /// </summary>
        private string m_Instance;

        /// <summary>
        /// ユーザ名
        /// </summary>
        private string m_User;

        /// <summary>
        /// パスワード
        /// </summary>
        private string m_Password;

        /// <summary>
        /// 認証方式（SQLServer or WindowsServer）
        /// </summary>
        private bool m_Authentication;


        /// <summary>
        /// ホスト名を取得または設定します。 
        /// </summary>
        internal string Host
        {
            get { return m_Host;  }
            set { m_Host = value; }
        }

        /// <summary>
        /// インスタンス名を取得または設定します。 
        /// </summary>
        internal string Instance
        {
            get { return m_Instance;  }
            set { m_Instance = value; }

        }

        /// <summary>
        /// データベース名を取得します。 
        /// </summary>
        internal string Database
        {
            // Fixed catalog name; it fills placeholder {2} of the common connection-string
            // template.
            get { return "pvminf"; }
        }

        /// <summary>
        /// ユーザ名を取得または設定します。 
        /// </summary>
        internal string User
        {
            get { return m_User;  }
            set { m_User = value; }
        }

        /// <summary>
        /// パスワードを取得または設定します。 
        /// </summary>
        internal string Password
        {
            get { return m_Password;  }
            set { m_Password = value; }
        }

        /// <summary>
        /// 認証方式（true:WindowsAuthentication / false:SQLServer認証（ユーザー名・パスワード）を取得または設定します。 
        /// </summary>
        internal bool Authentication
        {
            get { return m_Authentication;  }
            set { m_Authentication = value; }
        }

        /// <summary>
        /// DB接続するための文字列を生成します。 
        /// </summary>
        internal string ConnectionString
        {
            // The common template has three placeholders, {0}\{1} for host and instance and {2}
            // for the catalog. The authentication part is appended after a single space.
            get
            {
                // Only the authentication part differs between modes. In Windows mode, User and
                // Password are not used at all.
                if (Authentication == true)
                {
                    // Windows mode example: Host "(local)", Instance "SQLEXPRESS" gives
                    // "Data Source=(local)\SQLEXPRESS;Connect Timeout=15;Initial Catalog=pvminf;
                    // Integrated Security=SSPI", with the two parts joined by a space.
                    return String.Format("{0} {1}",
                        String.Format(Resource.IDM_CONNECTIONSTRING_COMMON,
                            Host,
                            Instance,
                            Database),
                        Resource.IDM_CONNECTIONSTRING_WINDOWS);
                }
                else
                {
                    // SQL example: Host "(local)", Instance "SQLEXPRESS", User "user1", Password
                    // "pw" gives "DataSource=(local)\SQLEXPRESS;Connect Timeout=15;Initial
                    // Catalog=pvminf User ID=user1;Password=pw".
                    return String.Format("{0} {1}",
                        String.Format(Resource.IDM_CONNECTIONSTRING_COMMON,
                            Host,
                            Instance,
                            Database),
                        String.Format(Resource.IDM_CONNECTIONSTRING_SQL,
                            User,
                            Password));
                }
            }
        }

        /// <summary>
        ///  コンストラクタです。指定された接続情報を持つインスタンスを生成します。
        /// </summary>
        /// <param name="host">ホスト名</param>
        /// <param name="instance">インスタンス名</param>
        /// <param name="user">ユーザ名</param>
        /// <param name="password">パスワード</param>
        /// <param name="authentication">認証方式</param>
        private DBSettings(string host, string instance, string user,
            string password, bool authentication)
        {
            // Values are stored as given, with no checks. Host normalization happens only in Load
            // and Save.
            m_Host           = host;
            m_Instance       = instance;
            m_User           = user;
            m_Password       = password;
            m_Authentication = authentication;
        }

        /// <summary>
        /// レジストリからSQLServer 接続情報を読み込み、DBSettings オブジェクトを生成します。
        /// </summary>
        /// <returns>DBSettings オブジェクト</returns>
        public static DBSettings Load()
        {
            string host, isntance, account, password;
            int msSqlAuth;
            // Opened read-only. The key must exist, because OpenSubKey returns null for a missing
            // key and the GetValue calls would then throw.
            using (RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                host      = (string)regKey.GetValue("HostName");
                isntance  = (string)regKey.GetValue("InstanceName");
                account   = (string)regKey.GetValue("Account");
                password  = (string)regKey.GetValue("Password");
                // The registry holds the password in the form written by Encoding.Encode in Save.
                // Decode turns it back into the plain value used by ConnectionString.
                password = Encoding.Decode(password);
                // The direct (int) unbox requires a DWORD value. A missing value or one of another
                // type throws here.
                msSqlAuth = (int)(regKey.GetValue("WindowsAuthentication"));
            }
            // Local aliases become "(local)". For example, "localhost" or an empty HostName both
            // give "(local)". A null HostName matches no case and stays null.
            switch (host)
            {
                case "local":
                case "localhost":
                case "127.0.0.1":
                case "":
                    host = "(local)";
                    break;
            }
            // Any nonzero flag means Windows authentication. For example, 1 gives true and 0 gives
            // false (SQL Server login).
            return new DBSettings(host, isntance, account, password, !(msSqlAuth == 0));
        }

        /// <summary>
        /// このインスタンスに保存されている接続情報を、
        /// SQLServer 接続情報としてレジストリに保存します。
        /// </summary>
        internal void Save()
        {
            // This normalizes the property itself, so after Save the instance's Host also reads
            // "(local)" for these aliases.
            switch (Host)
            {
                case "local":
                case "localhost":
                case "127.0.0.1":
                case "":
                    Host = "(local)";
                    break;
            }

            // Opened writable (second argument true). The key must already exist, since OpenSubKey
            // does not create it.
            using (RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer", true))
            {
                regKey.SetValue("HostName",Host);
                
                regKey.SetValue("InstanceName",Instance);
                
                // The flag is written as 1 or 0, which Load turns back into a bool.
                if (Authentication == true)
                {
                    // In Windows mode, Account and Password are left untouched, so any previously
                    // stored values remain in the registry.
                    regKey.SetValue("WindowsAuthentication", 1);
                }
                else
                {
                    regKey.SetValue("WindowsAuthentication", 0);
                    regKey.SetValue("Account", User);
                    regKey.SetValue("Password",Encoding.Encode(Password));
                }
            }
        }

        /// <summary>
        /// このインスタンスに保存されている接続情報で
        /// SQLServer へ接続を試みます。
        /// </summary>
        /// <returns>true SQLServerへの接続に成功</returns>
        /// <returns>false SQLServerへの接続に失敗</returns>
        internal bool TryConnect()
        {
            // Makes up to ConnectTryCount (3) attempts. Opening and then disposing a connection is
            // the whole check, and no query is run.
            for(int i=0; i < ConnectTryCount; i++)
            {
                try
                {
                    using (SqlConnection conn = new SqlConnection(ConnectionString))
                    {
                        conn.Open();
                    }
                    // The first successful Open ends the loop with true.
                    return true;
                }
                catch (SqlException ex)
                {
                    // SqlException counts as a possibly temporary failure. It is logged, and after
                    // the sleep the loop tries again.
                    LogWriter.Exception(frmConfig.GetMethodName(), ex);
                }
                catch (Exception ex)
                {
                    // Any other exception, such as a malformed connection string, is logged and
                    // ends the retries at once with false.
                    LogWriter.Exception(frmConfig.GetMethodName(), ex);
                    return false;
                }

                // 指定回数接続できない場合は指定時間(500ms)スリープして再接続
                Thread.Sleep(ConnectTryInterval);
            }
            // Reached after three SqlExceptions. The sleep also runs after the last attempt, so
            // the worst case is three 15-second connect timeouts plus 3 × 500 ms, about 46.5 s.
            return false;
        }
    }
}
