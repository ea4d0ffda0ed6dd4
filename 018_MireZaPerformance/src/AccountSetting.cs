namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One account a server is reached with (RM_ConnectionSetting's Windows or Linux columns):
	/// the plain user name and password, their encrypted forms as stored and sent, and for Linux
	/// the SSH protocol, the way it signs on and its key file.
	/// </summary>
	[Serializable]
	public class AccountSetting : ICloneable
	{
		public string UserName = "";
		public string Password = "";
		public byte[] CryptUserName;
		public byte[] CryptPassword;
		public AccessProtocol Protocol = AccessProtocol.SSH2;
		public AuthenticationType AuthType = AuthenticationType.Password;
		public string IdentityFile = "";

		public object Clone()
		{
			AccountSetting ret = (AccountSetting)this.MemberwiseClone();
			ret.CryptUserName = this.CryptUserName == null ? null : (byte[])this.CryptUserName.Clone();
			ret.CryptPassword = this.CryptPassword == null ? null : (byte[])this.CryptPassword.Clone();
			return ret;
		}

		/// <summary>
		/// The text a setting dialog lists for a sign-on type.
		/// </summary>
		public static string GetAuthenticationTypeStr(AuthenticationType type)
		{
			switch (type)
			{
				case AuthenticationType.Password:
					return "Password";
				case AuthenticationType.PublicKey:
					return "PublicKey";
				default:
					return "";
			}
		}

		public static AuthenticationType GetAuthenticationType(string text)
		{
			if (text == GetAuthenticationTypeStr(AuthenticationType.PublicKey))
				return AuthenticationType.PublicKey;
			if (text == GetAuthenticationTypeStr(AuthenticationType.Password))
				return AuthenticationType.Password;
			return AuthenticationType.Unknown;
		}

		/// <summary>
		/// The text a setting dialog lists for an SSH protocol version.
		/// </summary>
		public static string GetAccessProtocolStr(AccessProtocol protocol)
		{
			return protocol.ToString();
		}

		public static AccessProtocol GetAccessProtocol(string text)
		{
			return (AccessProtocol)Enum.Parse(typeof(AccessProtocol), text, true);
		}
	}
}
