using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Base;
using System.Xml.Serialization;

namespace ZenvoNor.WebConnector.Http
{
}
