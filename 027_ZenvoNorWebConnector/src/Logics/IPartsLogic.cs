namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// パーツ情報取得処理 (PartsLogic)
    /// </summary>
    public interface IPartsLogic : ILogic
    {
    }
}
