// Stand-in for XML-RPC.NET (CookComputing.XmlRpc), the transport under XenAPI: only the
// fault the resource monitor service catches from it.
namespace CookComputing.XmlRpc
{
	using System;

	public class XmlRpcException : Exception
	{
		public XmlRpcException(string message) : base(message) { }
	}
}
