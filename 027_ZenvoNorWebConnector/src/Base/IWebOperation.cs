/*
 * Extends the non-generic IWebOperation with an Invoke that returns a T result.
 */
namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// 結果を返すWeb操作を表すインターフェースです。
    /// </summary>
    public interface IWebOperation<T> : IWebOperation
    {
        T Invoke();
    }
}
