using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Http
{
}
