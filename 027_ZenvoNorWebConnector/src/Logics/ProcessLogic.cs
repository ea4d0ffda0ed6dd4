using System.ServiceModel;

namespace ZenvoNor.WebConnector.Logics
{
}
