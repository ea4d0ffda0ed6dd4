using ModelManager = ZenvoNor.Model.Manager;
using ModelMachine = ZenvoNor.Model.Machine;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Finds the managers that control machines.
    /// </summary>
    public interface IManagerLogic : ILogic
    {
        /// <summary>
        /// Gets the deployment manager for the machine.
        /// </summary>
        ModelManager GetDpmManager( ModelMachine machine );

        /// <summary>
        /// Gets the deployment manager by its name, host name or address.
        /// </summary>
        ModelManager GetDpmManager( string name );

        /// <summary>
        /// 仮想サーバから管理するマネージャを取得します。
        /// </summary>
        /// <remarks>
        /// マネージャに関連づいているパラメータが記録されたマシンも返します。
        /// </remarks>
        /// <param name="vms">仮想サーバのマシン情報。</param>
        /// <returns>マネージャ情報</returns>
        ModelManager GetVMServerManagerByVMServer( ModelMachine vms );

        /// <summary>
        /// The VM server that a manager of that host name is installed on (a standalone VM server).
        /// </summary>
        ModelMachine GetVMServerByManagerName( string name );
    }
}
