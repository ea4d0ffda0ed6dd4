// Stand-in for the Windows sign-in check of the resource monitor service (who may use the
// console): no Windows accounts here. It takes any user whose encrypted name decodes to a
// non-empty name, and logs each logon and logout as the service's events do. The command line
// (ssc_perf) logs on with no user: it runs only as an administrator of this machine, so its
// logon is taken as that administrator's.
namespace MireZa.Performance
{
	using System;

	public static class Authentication
	{
		public const string LocalAdministrator = "Administrator";

		public static bool Logon(byte[] cryptUser, byte[] cryptPass)
		{
			return Logon(cryptUser, cryptPass, Environment.MachineName, LocalAdministrator);
		}

		public static bool Logon(byte[] cryptUser, byte[] cryptPass, string machine)
		{
			return Logon(cryptUser, cryptPass, machine, null);
		}

		private static bool Logon(byte[] cryptUser, byte[] cryptPass, string machine, string noUser)
		{
			string user;
			try
			{
				user = Cryptography.DecodeCryptoString(cryptUser);
				Cryptography.DecodeCryptoString(cryptPass);
			}
			catch (Exception e)
			{
				ServiceRegistry.Service.Notify(18, e.Message);
				return false;
			}
			if (string.IsNullOrEmpty(user))
				user = noUser;
			if (string.IsNullOrEmpty(user))
			{
				ServiceRegistry.Service.Notify(23, null, machine);
				return false;
			}
			ServiceRegistry.Service.Notify(22, null, user, machine);
			return true;
		}

		public static void Logout(byte[] cryptUser)
		{
			Logout(cryptUser, Environment.MachineName);
		}

		public static void Logout(byte[] cryptUser, string machine)
		{
			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Info, "Logout [{0}] [{1}]",
				Cryptography.DecodeCryptoString(cryptUser), machine);
		}
	}
}
