/*
 * Reads the stored database connection setting through DataBaseSettingFactory, keeps its server,
 * instance, authentication mode, account and password in this object's properties, and writes them
 * back on Save. Load and Save each create their own factory and pass it null. Load turns loopback
 * server names into "(local)" and splits the stored option string into the three credential
 * values. Save merges those values into whatever option string is already stored. TryConnect
 * builds a connection string from the current properties and tries to open it up to three times.
 */
using System.Data.SqlClient;
using System.Threading;

namespace MireZa.Performance {
    /// <summary>
    /// データベース接続設定クラス
    /// <br>インストーラのコマンドライン引数で設定する項目をカスタマイズして管理する</br>
    /// </summary>
    internal class ExtendDataBaseSetting : DataBaseSetting {
        /// <summary>
        /// Each failed attempt in TryConnect is followed by a sleep, so three failures add 3 × 500
        /// = 1500 ms on top of each Open's own timeout.
        /// </summary>
        private const int ConnectTryCount = 3;
        private const int ConnectTryInterval = 500;

        /// <summary>
        /// アカウント
        /// </summary>
        internal string Account {
            get { return this.m_Account; }
            set { this.m_Account = value; }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        internal string Password {
            get { return this.m_Password; }
            set { this.m_Password = value; }
        }

        /// <summary>
        /// 認証方法
        /// <br>true:統合認証</br>
        /// <br>false:SecurityモードのSQLServer認証(User+Password)</br>
        /// </summary>
        internal bool Authentication {
            get { return this.m_Authentication; }
            set { this.m_Authentication = value; }
        }

        private string m_Account = string.Empty;
        private string m_Password = string.Empty;
        /// <summary>
        /// Integrated security is used until Load parses a stored option string or a caller sets
        /// this.
        /// </summary>
        private bool m_Authentication = true;

        /// <summary>
        /// 各パラメータを初期化処理を行なう。
        /// </summary>
        public void Load() {
            DataBaseSettingFactory factory = new DataBaseSettingFactory();
            DataBaseSetting dataBaseSetting = factory.Load(null);

            switch (dataBaseSetting.ServerName) {
                case "local":
                case "localhost":
                case "127.0.0.1":
                case ".":
                    this.ServerName = "(local)";
                    break;
                default:
                    this.ServerName = dataBaseSetting.ServerName;
                    break;
            }

            this.InstanceName = dataBaseSetting.InstanceName;

            // factory.Load is outside this try, so its failures reach the caller. A failure to
            // parse the option string here is swallowed, and the three credential properties keep
            // their previous values: true, empty and empty after construction.
            try {
                SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(dataBaseSetting.ConnectOptionString);

                this.Authentication = connectionStringBuilder.IntegratedSecurity;
                this.Account = connectionStringBuilder.UserID;
                this.Password = connectionStringBuilder.Password;
            }
            catch {
                // 空の接続文字列の場合は例外を全てキャッチする
            }
        }

        /// <summary>
        /// 設定を保存する
        /// </summary>
        public void Save() {
            DataBaseSettingFactory factory = new DataBaseSettingFactory();

            DataBaseSetting dataBaseSetting = null;
            try {
                // If loading fails, a new DataBaseSetting is used, so only the fields set below
                // come from this object.
                dataBaseSetting = factory.Load(null);
            }
            catch {
                // どんなエラーが発生しようと無視
                dataBaseSetting = new DataBaseSetting();
            }

            dataBaseSetting.ServerName = this.ServerName;
            dataBaseSetting.InstanceName = this.InstanceName;

            SqlConnectionStringBuilder connectionStringBuilder = null;
            try {
                // Parsing the existing option string keeps its other keywords while the three
                // credential keywords are overwritten. An unparsable string falls back to an empty
                // builder.
                connectionStringBuilder = new SqlConnectionStringBuilder(dataBaseSetting.ConnectOptionString);
            }
            catch {
                // 空の場合は無視
                connectionStringBuilder = new SqlConnectionStringBuilder();
            }

            // UserID and Password are written even when IntegratedSecurity is true.
            connectionStringBuilder.IntegratedSecurity = this.Authentication;
            connectionStringBuilder.UserID = this.Account;
            connectionStringBuilder.Password = this.Password;

            dataBaseSetting.ConnectOptionString = connectionStringBuilder.ToString();

            factory.Save(dataBaseSetting, null);
        }

        /// <summary>
        /// 接続文字列生成
        /// </summary>
        private string ConnectionString {
            // The database part comes from the IDM_CONNECTIONSTRING_COMMON format, filled with
            // server, instance and DataBaseName. A space and freshly built credential keywords are
            // appended. Other keywords in the stored option string are not included.
            get {
                SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();

                connectionStringBuilder.IntegratedSecurity = this.Authentication;
                connectionStringBuilder.UserID = this.Account;
                connectionStringBuilder.Password = this.Password;

                return string.Format("{0} {1}",
                    string.Format(Resource.IDM_CONNECTIONSTRING_COMMON, this.ServerName, this.InstanceName, this.DataBaseName),
                    connectionStringBuilder.ToString());
            }
        }

        /// <summary>
        /// 設定パラメータでDB接続確認を行なう
        /// </summary>
        /// <returns>true=接続確認成功(動作リミット以内に接続できること)</returns>
        internal bool TryConnect() {
            // The first successful Open returns true, and the connection is disposed at once. Any
            // exception, including one raised while building the string, counts as a failed
            // attempt.
            for (int i = 0; i < ConnectTryCount; i++) {
                try {
                    using (SqlConnection connection = new SqlConnection(this.ConnectionString)) {
                        connection.Open();
                    }
                    return true;
                }
                catch {
                    Thread.Sleep(ConnectTryInterval);
                }
            }
            return false;
        }
    }
}
