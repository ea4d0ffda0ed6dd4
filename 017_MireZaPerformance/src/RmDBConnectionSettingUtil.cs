/*
 * Reads and writes connection settings (Windows and Linux accounts) as rows of the table behind a
 * DataBaseTableAdapter. Rows are found by ConnectionID. User names and passwords are stored as
 * encrypted byte arrays produced by Cryptography. The single-row getter decodes them back to text,
 * but the bulk getter copies only the encrypted bytes. Writers change rows in the adapter's
 * DataTable and then call adapter.Update to save the pending changes.
 */
using System.Collections.Generic;
using System.Data;

namespace MireZa.Performance
{
    /// <summary>
    /// Connection情報をDataBase用のモデル(暗号化された値が埋め込まれたもの)へUpdateを行うクラス
    /// </summary>
    public class RmDBConnectionSettingUtil
    {
        /// <summary>
        /// 新規行の初期パスワードとして暗号化済みの空文字列を定義しておく
        /// </summary>
        private static byte[] DefaultPassword = Cryptography.EncodeCryptoString("");        
        /// <summary>
        /// DB内の暗号化された値を持った接続設定情報を取得する。
        /// </summary>                
        public static ConnectionSetting GetConnectionSettingFromDB(DataBaseTableAdapter adapter ,int connectionID)
        {
            // Only the first row matching the ID is used. With no match the result is null, not an
            // empty setting.
            DataTable table = adapter.GetTable();
            DataRow[] rows = table.Select("ConnectionID=" + connectionID); 
            if (rows == null || rows.Length == 0) return null;

            DataRow row = rows[0];
            ConnectionSetting setting = new ConnectionSetting();
            // Each column is read in its own try. If one value fails to cast, for example a DBNull
            // where a byte array is expected, only that field falls back and the remaining columns
            // are still read.
            try
            {
                setting.WindowsAccount.CryptUserName = (byte[])row["WindowsUser"];
                setting.WindowsAccount.UserName = Cryptography.DecodeCryptoString(setting.WindowsAccount.CryptUserName);
            }
            catch
            {
                setting.WindowsAccount.UserName = "";
            }
            try
            {
                setting.WindowsAccount.CryptPassword = (byte[])row["WindowsPassword"];
                setting.WindowsAccount.Password = Cryptography.DecodeCryptoString(setting.WindowsAccount.CryptPassword);
            }
            catch
            {
                setting.WindowsAccount.Password = "";
            }
            
            try
            {
                setting.LinuxAccount.CryptUserName = (byte[])row["LinuxUser"];
                setting.LinuxAccount.UserName = Cryptography.DecodeCryptoString(setting.LinuxAccount.CryptUserName);
            }
            catch
            {
                setting.LinuxAccount.UserName = "";
            }
            try
            {
                setting.LinuxAccount.CryptPassword = (byte[])row["LinuxPassword"];
                setting.LinuxAccount.Password = Cryptography.DecodeCryptoString(setting.LinuxAccount.CryptPassword);
            }
            catch
            {
                setting.LinuxAccount.Password = "";
            }
            // On failure Protocol, AuthType and IdentityFile keep whatever value the new
            // ConnectionSetting gave them.
            try
            {
                setting.LinuxAccount.Protocol = (AccessProtocol)row["Protocol"];
            }
            catch
            {
            }
            try
            {
                setting.LinuxAccount.AuthType = (AuthenticationType)row["SSHAuthenticationType"];
            }
            catch
            { 
            }
            try
            {
                setting.LinuxAccount.IdentityFile = (string)row["SSHIdentityFile"];
            }
            catch
            { 
            }

            return setting;
        }        

        /// <summary>
        /// 暗号化された値を持った接続設定情報をDBに登録する。
        /// </summary>
        public static int AddConnectionSettingToDB(DataBaseTableAdapter adapter, ConnectionSetting setting)
        {            
            // Passing ID 0 makes the update path add a new row, as long as no row already has
            // ConnectionID 0.
            return UpdateConnectionSettingToDB(adapter, setting, 0);
        }

        /// <summary>
        /// 暗号化された値を持った接続設定情報をDBに更新する。
        /// </summary>
        public static int UpdateConnectionSettingToDB(DataBaseTableAdapter adapter, ConnectionSetting setting, int connectionID)
        {
            // If no row has the given ID, a new row is built and marked for adding. Otherwise the
            // existing row is changed in place.
            bool addFlag = false;
            AccountSetting linuxAccount = setting.LinuxAccount;
            AccountSetting windowsAccount = setting.WindowsAccount;
            
            DataTable table = adapter.GetTable();
            DataRow row;
            DataRow[] rows = table.Select("ConnectionID=" + connectionID); 
            if (rows == null || rows.Length == 0)
            {
                row = table.NewRow();
                row["WindowsPassword"] = DefaultPassword;
                row["LinuxPassword"] = DefaultPassword;
                addFlag = true;
            }
            else
            {
                row = rows[0];
                addFlag = false;
            }

            // The user name is always overwritten. A password is written only when an encrypted
            // value was supplied, so a null keeps the stored password, or DefaultPassword on a new
            // row.
            row["LinuxUser"] = linuxAccount.CryptUserName;            
            // 暗号化パスワードが空白でない場合のみ、暗号化パスワードを更新
            if(linuxAccount.CryptPassword != null)
            {
                row["LinuxPassword"] = linuxAccount.CryptPassword;
            }
            row["Protocol"] = (int)linuxAccount.Protocol;
            row["SSHAuthenticationType"] = (int)linuxAccount.AuthType;
            row["SSHIdentityFile"] =  linuxAccount.IdentityFile;
            
            row["WindowsUser"] = windowsAccount.CryptUserName;            
            // 暗号化パスワードが空白でない場合のみ、暗号化パスワードを更新
            if (windowsAccount.CryptPassword != null)
            {
                row["WindowsPassword"] = windowsAccount.CryptPassword;
            }
                        
            // The new row joins the table only after all its columns are set. Update then saves
            // all pending changes of the table.
            if(addFlag) table.Rows.Add(row);
            adapter.Update();           

            // ConnectionID is read after Update. For an added row it is whatever the row holds
            // once it has been saved.
            return (int)row["ConnectionID"];
        }

        /// <summary>
        /// DB内の暗号化された値を持った接続設定情報を複数取得する。
        /// </summary>        
        public static Dictionary<int, ConnectionSetting> GetAllConnectionSettingFromDB(DataBaseTableAdapter adapter)
        {
            DataTable table = adapter.GetTable();            
            DataRow[] rows = table.Select();
            // An empty table gives null rather than an empty dictionary.
            if (rows == null || rows.Length == 0) return null;

            Dictionary<int, ConnectionSetting> result = new Dictionary<int, ConnectionSetting>();            
            ConnectionSetting setting;
            foreach (DataRow row in rows)
            {                
                setting = new ConnectionSetting();
                // Only the encrypted byte arrays are filled here, with no decoding. The plain
                // UserName and Password are set to "" only when a cast fails.
                try
                {
                    setting.WindowsAccount.CryptUserName = (byte[])row["WindowsUser"];
                }                
                catch
                {
                    setting.WindowsAccount.UserName = "";
                }
                try
                {
                    setting.WindowsAccount.CryptPassword = (byte[])row["WindowsPassword"];
                }
                catch
                {
                    setting.WindowsAccount.Password = "";
                }

                try
                {
                    setting.LinuxAccount.CryptUserName = (byte[])row["LinuxUser"];
                }
                catch
                {
                    setting.LinuxAccount.UserName = "";
                }
                try
                {
                    setting.LinuxAccount.CryptPassword = (byte[])row["LinuxPassword"];
                }
                catch
                {
                    setting.LinuxAccount.Password = "";
                }
                try
                {
                    setting.LinuxAccount.Protocol = (AccessProtocol)row["Protocol"];
                }
                catch
                {
                }
                try
                {
                    setting.LinuxAccount.AuthType = (AuthenticationType)row["SSHAuthenticationType"];
                }
                catch
                {
                }
                try
                {
                    setting.LinuxAccount.IdentityFile = (string)row["SSHIdentityFile"];
                }
                catch
                {
                }

                // Dictionary.Add throws ArgumentException if two rows share a ConnectionID.
                result.Add((int)row["ConnectionID"], setting);
            }
            return result;
        }

        /// <summary>
        /// 暗号化された値を持った接続設定情報を複数DBに更新する。
        /// ※キー:ConnectionID
        /// </summary>        
        public static void UpdateAllConnectionSettingToDB(DataBaseTableAdapter adapter, Dictionary<int, ConnectionSetting> settingDict)
        {            
            DataTable table = adapter.GetTable();
            DataRow[] rows = table.Select();

            ConnectionSetting setting;
            AccountSetting linuxAccount;
            AccountSetting windowsAccount;
            // Each key is matched against the rows loaded at the start. A key with no matching row
            // is skipped and never added. Only user names and passwords are written, not Protocol,
            // authentication type or identity file.
            foreach (int connectionID in settingDict.Keys)
            {
                foreach (DataRow row in rows)
                {
                    if ((int)row["ConnectionID"] == connectionID)
                    {
                        setting = settingDict[connectionID];
                        linuxAccount = setting.LinuxAccount;
                        windowsAccount = setting.WindowsAccount;

                        row["LinuxUser"] = linuxAccount.CryptUserName;
                        // 暗号化パスワードが空白でない場合のみ、暗号化パスワードを更新
                        if (linuxAccount.CryptPassword != null)
                        {
                            row["LinuxPassword"] = linuxAccount.CryptPassword;
                        }

                        row["WindowsUser"] = windowsAccount.CryptUserName;
                        // 暗号化パスワードが空白でない場合のみ、暗号化パスワードを更新
                        if (windowsAccount.CryptPassword != null)
                        {
                            row["WindowsPassword"] = windowsAccount.CryptPassword;
                        }

                        // Only the first row with that ID is updated.
                        break;
                    }
                }                
            }
            // One Update saves the changes for all matched rows.
            adapter.Update();            
        }
    }
}
