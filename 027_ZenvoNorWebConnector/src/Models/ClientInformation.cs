/*
 * Holds a client's machine name, application path, session ID and IP address, and turns the whole
 * object into JSON through SerializeUtils.
 */
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Models
{
	public class ClientInformation
	{
		public string MachineName { get; set; }
		public string ApplicationPath { get; set; }
		public string SessionID { get; set; }
		public string ClientIPAddress { get; set; }

		public string ToJsonString()
		{
			return SerializeUtils.ToJson(this);
		}
	}
}
