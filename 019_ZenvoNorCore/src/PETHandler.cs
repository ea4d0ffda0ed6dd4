using ZenvoNor.Model;
using ZenvoNor.Core;

namespace ZenvoNor.Core
{
    /// <summary>
    /// PETイベントを処理するハンドラ
    /// </summary>
    public delegate void PETHandler(PetEventArgs args);
}
