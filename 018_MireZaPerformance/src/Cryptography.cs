namespace MireZa.Performance
{
	using System;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Encrypts the account names and passwords that the console sends and the service keeps
	/// (RM_ConnectionSetting, logon credentials). The algorithm's name is kept in the service's
	/// init file (Encryption), so that values written under another algorithm can be re-encrypted.
	/// </summary>
	public static class Cryptography
	{
		private const string DefaultAlgorithm = "AES";
		private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SystemMonitorPerformance");

		/// <summary>
		/// The name of the algorithm that EncodeCryptoString(string) uses.
		/// </summary>
		public static string GetEncryptionAlgorithm()
		{
			return DefaultAlgorithm;
		}

		public static byte[] EncodeCryptoString(string text)
		{
			return EncodeCryptoString(GetEncryptionAlgorithm(), text);
		}

		public static string DecodeCryptoString(byte[] data)
		{
			return DecodeCryptoString(GetEncryptionAlgorithm(), data);
		}

		public static byte[] EncodeCryptoString(string algorithm, string text)
		{
			using (SymmetricAlgorithm alg = Create(algorithm))
			using (ICryptoTransform enc = alg.CreateEncryptor())
			{
				byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
				return enc.TransformFinalBlock(plain, 0, plain.Length);
			}
		}

		/// <summary>
		/// Null or empty data stands for an empty value.
		/// </summary>
		public static string DecodeCryptoString(string algorithm, byte[] data)
		{
			if (data == null || data.Length == 0)
				return "";
			using (SymmetricAlgorithm alg = Create(algorithm))
			using (ICryptoTransform dec = alg.CreateDecryptor())
			{
				return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
			}
		}

		private static SymmetricAlgorithm Create(string algorithm)
		{
			SymmetricAlgorithm alg = SymmetricAlgorithm.Create(string.IsNullOrEmpty(algorithm) ? DefaultAlgorithm : algorithm);
			if (alg == null)
				throw new CryptographicException(algorithm);
			using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(alg.GetType().Name, Salt, 1000))
			{
				alg.Key = key.GetBytes(alg.KeySize / 8);
				alg.IV = key.GetBytes(alg.BlockSize / 8);
			}
			return alg;
		}
	}
}
