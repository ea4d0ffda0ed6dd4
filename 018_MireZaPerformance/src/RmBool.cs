namespace MireZa.Performance
{
	/// <summary>
	/// The database keeps flags as int columns: 1 for true, 0 for false.
	/// </summary>
	public class RmBool
	{
		public static int ConvertToInt(bool value)
		{
			return value ? 1 : 0;
		}
	}
}
