/*
 * Entry point of the data management tool. It initializes the shared ToolResource state, shows the
 * main window modally with the loaded settings, and then calls End in every case to release the
 * database objects and the log. If initialization fails, the error is logged when the log exists
 * and shown in a message box, and the program ends without opening the window.
 */
namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;

	/// <summary>
	/// RM Performance Data Manage Tools
	/// </summary>
	internal class DataManageTool
	{
		ToolResource Resource;

		public DataManageTool()
		{
			this.Resource = new ToolResource();
		}

		public void Init()
		{
			this.Resource.Init();
		}

		public void End()
		{
			this.Resource.End();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
			DataManageTool tool = new DataManageTool();
			try
			{
				try
				{
					tool.Init();
				}
				catch (Exception ex)
				{
					// The log is null when initialization failed before LogConsole was created,
					// for example while loading the database settings.
					if (ToolResource.Log != null)
					{
						ToolResource.Log.WriteLine(
							TraceLevel.Error,
							RmtoolStr.LoggingErrorMessageFormatString,
							"Main",
							ex.Message
							);
					}
					MessageBox.Show(
						string.Format(RmtoolStr.ErrorInit, ex.Message),
						RmtoolStr.Title,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
						);
					return;
				}

				ToolMainWnd frm = new ToolMainWnd(ToolResource.Setting);
				frm.ShowDialog();
				DialogResult res = frm.DialogResult;
			}
			finally
			{
				// Also runs after the early return, so a partial Init is released;
				// ToolResource.End checks each field for null.
				tool.End();
			}
		}
	}
}
