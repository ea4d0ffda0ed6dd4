namespace MireZa.Performance
{
	/// <summary>
	/// The kind of a message box the console shows (RmGuiMsg): information, a warning that asks
	/// Yes or No, or an error.
	/// </summary>
	public enum MsgLevel
	{
		Information = 0,
		Warning = 1,
		Error = 2
	}
}
