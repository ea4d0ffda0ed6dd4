/*
 * Pairs an optional server definition with an optional deployed machine, and exposes their ids and
 * names with empty defaults when a side is missing. A side counts as assigned only when its object
 * is non-null and its Identifier is not empty. Each getter checks that first and returns
 * Guid.Empty or null otherwise. Equality and hashing use only MachineId and HostId, so instances
 * with the same ids but other differing data compare equal. Two instances with neither side
 * assigned are also equal.
 */
using System;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using System.Text;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Logics.Dto;

namespace ZenvoNor.WebConnector.Models
{
    public class HostModels
    {
        /// <summary>
        ///     [Optional] サーバ定義のモデルオブジェクトを取得または設定します。
        /// </summary>
        public ServerDefinition ServerDefinition { get; set; }

        /// <summary>
        ///     [Optional] 配置後のマシンのモデルオブジェクトを取得または設定します。
        /// </summary>
        public Machine Machine { get; set; }

        /// <summary>
        ///     配置済みマシンが存在する場合に true となる値を取得します。
        /// </summary>
        public bool IsMachineAssigned
        {
            get
            {
                // A Machine object with an empty Identifier still counts as unassigned, so all
                // machine getters fall back to their defaults.
                return Machine != null && Machine.Identifier.IsNotEmpty();
            }
        }

        /// <summary>
        ///     対応付けられたサーバ定義が存在する場合に true となる値を取得します。
        /// </summary>
        public bool IsHostAssigned
        {
            get
            {
                return ServerDefinition != null && ServerDefinition.Identifier.IsNotEmpty();
            }
        }

        /// <summary>
        ///     配置済みマシンが存在する場合はそのマシン ID を、それ以外は
        ///     Guid.Empty を取得します。
        /// </summary>
        public Guid MachineId
        {
            get
            {
                if (!IsMachineAssigned)
                {
                    return Guid.Empty;
                }
                return Machine.Identifier;
            }
        }

        public Guid MachineUuid
        {
            get
            {
                // The check is on Identifier, not Uuid, so an unassigned machine yields Guid.Empty
                // even if its Uuid is set.
                if (!IsMachineAssigned)
                {
                    return Guid.Empty;
                }
                return Machine.Uuid;
            }
        }

        public string MachineName
        {
            get
            {
                if (!IsMachineAssigned)
                {
                    return null;
                }
                return Machine.Name;
            }
        }

        /// <summary>
        ///     対応付けられたサーバ定義が存在する場合はそのホストオーナグループ ID
        ///     を、それ以外は Guid.Empty を取得します。
        /// </summary>
        public Guid OwnerGroupId
        {
            get
            {
                if (!IsHostAssigned)
                {
                    return Guid.Empty;
                }
                return ServerDefinition.OwnerGroupId;
            }
        }

        public Guid RunningGroupId
        {
            get
            {
                if (!IsHostAssigned)
                {
                    return Guid.Empty;
                }
                return ServerDefinition.RunningGroupId;
            }
        }

        /// <summary>
        ///     対応付けられたサーバ定義が存在する場合はそのホスト ID を、それ以外
        ///     は Guid.Empty を取得します。
        /// </summary>
        public Guid HostId
        {
            get
            {
                if (!IsHostAssigned)
                {
                    return Guid.Empty;
                }
                return ServerDefinition.Identifier;
            }
        }

        public string HostName
        {
            get
            {
                if (!IsHostAssigned)
                {
                    return null;
                }
                return ServerDefinition.HostName;
            }
        }

        /// <summary>
        ///     対象リソースが仮想マシンのリソースを作成処理中は <c>true</c>
        ///     となる値を取得します。
        /// </summary>
        public bool IsCreatingVM
        {
            get
            {
                // True only when the host is assigned, the request type is Create, and the status
                // has Processing set; any other request type or status gives false.
                return IsHostAssigned &&
                    ServerDefinition.RequestType == RequestType.Create &&
                    ServerDefinition.RequestStatus.IsSet(RequestStatus.Processing);
            }
        }

        public HostModels(ServerDefinition host, Machine machine)
        {
            ServerDefinition = host;
            Machine = machine;
        }

        /// <summary>
        /// A null value in the pair leaves Machine null, which makes the machine side unassigned.
        /// </summary>
        public HostModels(System.Collections.Generic.KeyValuePair<ServerDefinition, MachineDetail> detail)
        {
            ServerDefinition = detail.Key;
            if (detail.Value != null)
            {
                Machine = detail.Value.Machine;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }

            var o = (HostModels)obj;
            // Compares the fallback values, so Guid.Empty on both sides matches when neither side
            // is assigned.
            return (MachineId == o.MachineId && HostId == o.HostId);
        }

        public override int GetHashCode()
        {
            // XOR keeps equal instances on equal hashes. Swapped ids give the same hash, but
            // Equals still tells those instances apart.
            return MachineId.GetHashCode() ^ HostId.GetHashCode();
        }

        public override string ToString()
        {
            var dest = new StringBuilder();
            dest.Append("<HostModels");
            // Each side prints either its values or N/A, for example "<HostModels Host=N/A
            // Machine=N/A>" when nothing is assigned.
            if (IsHostAssigned)
            {
                dest.AppendFormat(" HostName=[{0}] HostId=[{1}]", HostName, HostId);
            }
            else
            {
                dest.Append(" Host=N/A");
            }

            if (IsMachineAssigned)
            {
                dest.AppendFormat(" Machine=[{0}] MachineId=[{1}] UUID=[{2}]",
                    MachineName, MachineId, MachineUuid);
            }
            else
            {
                dest.Append(" Machine=N/A");
            }

            dest.Append(">");
            return dest.ToString();
        }
    }
}
