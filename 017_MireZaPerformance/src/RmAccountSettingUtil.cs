namespace MireZa.Performance
{
	/// <summary>
	/// Texts about account settings for the debug log (passwords never shown).
	/// </summary>
	public static class RmAccountSettingUtil
	{
		public static string GetAccountChangedMsg(AccountSetting oldAccount, AccountSetting newAccount, string kind)
		{
			return string.Format("{0} account: [{1}] -> [{2}], password {3}", kind,
				oldAccount == null ? "" : oldAccount.UserName, newAccount == null ? "" : newAccount.UserName,
				oldAccount != null && newAccount != null && oldAccount.Password == newAccount.Password ? "unchanged" : "changed");
		}
	}
}
