using System;

namespace MireZa.Performance
{
	/// <summary>
	///	Exception class which occurs in PVM Performance acquisition or thresholds settings method.
	///	<para>&nbsp;</para>
	///	<para>
	///		This class is a exception class based on System.Exception class. This class returns an exception when
	///		PMV performance acquisition (thresholds settings) and exception occurred when the argument that passed into
	///		method is invalid.
	///	</para>
	/// </summary>
	public class ClientThresholdSettingException : Exception
	{
		/// <summary>
		///	Initialize new instance of class ClientThresholdSettingException.
		/// </summary>
		///	<param name="message">Exception message.</param>
		public ClientThresholdSettingException(string message) : base(message)
		{
		}
	}
}
