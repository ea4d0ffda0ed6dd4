namespace MireZa.Performance
{
	/// <summary>
	/// The connection setting a node shows in the console, with the account names readable: the
	/// root's is the service's (its configuration, whose names the manager has already decoded);
	/// a group's or a server's is its own, whose names are sent encoded.
	/// </summary>
	public class RmConnectionSettingUtil
	{
		public static ConnectionSetting GetConnectionSetting(Node node)
		{
			RootNode root = node as RootNode;
			if (root != null)
			{
				return root.Configuration != null ? root.Configuration.ConnectionSettingInformation : root.ConnectionSettingInformation;
			}

			ConnectionSetting setting;
			if (node is ServerGroupNode)
				setting = (ConnectionSetting)((ServerGroupNode)node).ConnectionSettingInformation.Clone();
			else
				setting = (ConnectionSetting)((ServerNode)node).ConnectionSettingInformation.Clone();
			Decode(setting.WindowsAccount);
			Decode(setting.LinuxAccount);
			return setting;
		}

		private static void Decode(AccountSetting account)
		{
			if (account.CryptUserName != null)
				account.UserName = Cryptography.DecodeCryptoString(account.CryptUserName);
		}
	}
}
