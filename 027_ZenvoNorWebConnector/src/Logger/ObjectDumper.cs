namespace ZenvoNor.WebConnector.Logger
{
}
