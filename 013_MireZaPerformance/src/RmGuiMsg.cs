namespace MireZa.Performance
{
	using System.Windows.Forms;

	/// <summary>
	/// The console's message boxes: a warning asks Yes or No, the other levels are acknowledged
	/// with OK.
	/// </summary>
	public class RmGuiMsg
	{
		public static DialogResult Show(string message, MsgLevel level)
		{
			switch (level)
			{
				case MsgLevel.Warning:
					return MessageBox.Show(message, RmConsole.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				case MsgLevel.Error:
					return MessageBox.Show(message, RmConsole.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				default:
					return MessageBox.Show(message, RmConsole.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
