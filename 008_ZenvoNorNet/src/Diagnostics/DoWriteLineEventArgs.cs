using System;

namespace ZenvoNor.Net.Diagnostics
{
	/// <summary>
	/// One line written by a <see cref="BinaryDumper"/>.
	/// </summary>
	public class DoWriteLineEventArgs : EventArgs
	{
		public string Line { get; set; }
	}

	public delegate void DoWriteLineEventHandler (object sender, DoWriteLineEventArgs e);
}
