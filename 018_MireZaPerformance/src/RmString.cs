namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Checks of the names and texts that the console sends and the service stores, and of the
	/// threshold method names made from the management server's (SysPv) settings, which carry
	/// PvmMethodMark.
	/// </summary>
	public class RmString
	{
		/// <summary>
		/// The mark in the name of a threshold method made from the management server's settings
		/// (the service's texts for such names begin with it).
		/// </summary>
		public const string PvmMethodMark = "[SysPv]";

		/// <summary>
		/// ArgumentException naming the item when a required value is empty or a value is longer
		/// than maxLength characters.
		/// </summary>
		public static void Check(string value, string itemName, int maxLength, bool required)
		{
			if (string.IsNullOrEmpty(value))
			{
				if (required)
					throw new ArgumentException(string.Format("{0}: empty", itemName));
				return;
			}
			if (value.Length > maxLength)
				throw new ArgumentException(string.Format("{0}: longer than {1}", itemName, maxLength));
		}

		/// <summary>
		/// True when the method name is one made from the management server's settings.
		/// </summary>
		public static bool PvmThreMethodCheck(string methodName)
		{
			return methodName != null && methodName.IndexOf(PvmMethodMark, StringComparison.Ordinal) >= 0;
		}

		/// <summary>
		/// True when the method belongs to a management server's group or carries a name made from
		/// its settings.
		/// </summary>
		public static bool IsPvmThreMethodCheck(string methodName, Guid pvmGroupID)
		{
			return pvmGroupID != Guid.Empty || PvmThreMethodCheck(methodName);
		}
	}
}
