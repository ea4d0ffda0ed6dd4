/*
 * Creates the main window and runs its message loop; if the constructor throws, the message is
 * shown and the program ends without opening a window.
 */
namespace MireZa.Performance
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Starts the resource monitor console.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			MainWnd wnd;
			try
			{
				wnd = new MainWnd();
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
				return;
			}
			Application.Run(wnd);
		}
	}
}
