namespace MireZa.Performance
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// An input a dialog rejects: the message to show, its level (an error unless told) and the
	/// control that holds the input.
	/// </summary>
	public class UserInputException : Exception
	{
		public MsgLevel Level = MsgLevel.Error;
		public Control Control;

		public UserInputException(string message)
			: base(message)
		{
		}

		public UserInputException(string message, Control control)
			: base(message)
		{
			Control = control;
		}
	}
}
