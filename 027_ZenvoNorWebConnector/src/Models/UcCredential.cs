/*
 * Builds the credential for a user from a name, a password and the client endpoint. The endpoint
 * is recorded as the client IP in the ClientInformation object, and the constructor serializes
 * that object to JSON once.
 */
namespace ZenvoNor.WebConnector.Models
{
	public class UcCredential
	{
		public string UserName { get; set; }
		public string Password { get; set; }
		public ClientInformation ClientInformation { get; set; }
		public string ClientInformationString { get; set; }
		public string FullyQualifiedUserName { get; set; }

		public UcCredential(string userName, string password, string clientEndPoint)
		{
			UserName = userName;
			Password = password;

			ClientInformation = new ClientInformation()
			{
				MachineName      = System.Environment.MachineName,
				ClientIPAddress  = clientEndPoint
			};

			// This string is a snapshot. Changing ClientInformation later does not update it.
			ClientInformationString = ClientInformation.ToJsonString();

			FullyQualifiedUserName = string.Format("{0}({1})", userName, clientEndPoint);
		}
	}
}
