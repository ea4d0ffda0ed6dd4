/*
 * Holds plain data objects for the provider. MachineStatus carries a machine's power and OS state,
 * CPU and memory figures and shutdown flags. ReconstructionRequests collects typed add, remove and
 * modify requests for model elements: each AddRequest call wraps its element in a
 * ReconstructionRequest of the matching type and appends it. Callers read the requests back in
 * that same order through Length and the indexer. No type here validates values or synchronizes
 * access.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Linq;

using PvmLogWrapper;
using ZenvoNor.Model;
using ZenvoNor.Container;
using Caltetix.PVM.AppMsg.Exchange;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// ハードウェアの状態を管理するクラスです。
    /// </summary>
    public class MachineStatus
    {
        /// <summary>
        /// os停止時の電源状態。
        /// </summary>
        private PowerStatus powerStatus;
        /// <summary>
        /// osの停止状態。
        /// </summary>
        private OperatingSystemStatus operatingSystemStatus;
        /// <summary>
        /// CPU数。
        /// </summary>
        private int cpuCount;
        /// <summary>
        /// CPU使用率。
        /// </summary>
        private int cpuUsage;
        /// <summary>
        /// メモリ使用率。
        /// </summary>
        private int memoryUsage = -1;
        /// <summary>
        /// OSシャットダウン要否。
        /// </summary>
        private bool allowShutdown = true;
        /// <summary>
        /// OSマスタかどうか。
        /// </summary>
        private bool master;

        /// <summary>
        /// OS停止時の電源状態を取得します。
        /// </summary>
        public PowerStatus PowerStatus
        {
            get
            {
                return powerStatus;
            }
            set
            {
                powerStatus = value;
            }
        }

        /// <summary>
        /// OSの停止状態を取得します。
        /// </summary>
        public OperatingSystemStatus OperatingSystemStatus
        {
            get
            {
                return operatingSystemStatus;
            }
            set
            {
                operatingSystemStatus = value;
            }
        }

        /// <summary>
        /// CPU数を取得、または設定します。
        /// </summary>
        public int CpuCount
        {
            get
            {
                return cpuCount;
            }
            // cpuCount and cpuUsage start at 0 and are stored without range checks; unlike
            // MemoryUsage they have no -1 marker, so 0 cannot be told apart from unset.
            set
            {
                cpuCount = value;
            }
        }

        /// <summary>
        /// CPU使用率を取得、または設定します。
        /// </summary>
        public int CpuUsage
        {
            get
            {
                return cpuUsage;
            }
            set
            {
                cpuUsage = value;
            }
        }

        /// <summary>
        /// メモリ使用率を取得、または設定します。
        /// 値が設定されていない(-1)場合はエージェント側でのメモリ使用率取得は行いません。
        /// </summary>
        public int MemoryUsage
        {
            get
            {
                return memoryUsage;
            }
            // No range check is made; the initial -1 stays until a caller assigns a value.
            set
            {
                memoryUsage = value;
            }
        }

        /// <summary>
        /// OSシャットダウン指示依頼を行うかを取得、または設定します。
        /// </summary>
        public bool AllowShutdown
        {
            get
            {
                return allowShutdown;
            }
            // allowShutdown starts true, so a new instance allows the request unless a caller sets
            // false.
            set
            {
                allowShutdown = value;
            }
        }

        /// <summary>
        /// 対象OSのマスタかどうかを取得、または設定します。
        /// </summary>
        public bool Master
        {
            get
            {
                return master;
            }
            set
            {
                master = value;
            }
        }
    }

    /// <summary>
    /// 指定された管理オブジェクト構造に基づき、再構成要求の一覧を保持するクラスです。
    /// </summary>
    /// <typeparam name="TModelBase">
    /// 指定する管理オブジェク型を表す型パラメータを指定します。
    /// </typeparam>
    public class ReconstructionRequests<TModelBase> where TModelBase : ModelBase
    {
        /// <summary>
        /// 再構成要求の一覧。
        /// </summary>
        private List<ReconstructionRequest<TModelBase>> requestList
            = new List<ReconstructionRequest<TModelBase>>();

        /// <summary>
        /// 管理オブジェクトの追加を要求する再構成要求を追加します。
        /// </summary>
        /// <param name="element">管理オブジェクトを指定します。</param>
        public void AddRequestAdd(TModelBase element)
        {
            // Requests are appended in call order with no duplicate or null check, so adding one
            // element twice gives two entries and a null element is stored as-is.
            this.requestList.Add(new ReconstructionRequest<TModelBase>(ReconstructionRequestType.Add, element));
        }

        /// <summary>
        /// 管理オブジェクトの削除を要求する再構成要求を追加します。
        /// </summary>
        /// <param name="element">管理オブジェクトを指定します。</param>
        public void AddRequestRemove(TModelBase element)
        {
            // Shares the list with the other AddRequest methods, so removes, adds and modifies
            // keep their relative call order.
            this.requestList.Add(new ReconstructionRequest<TModelBase>(ReconstructionRequestType.Remove, element));
        }

        /// <summary>
        /// 管理オブジェクトの変更を要求する再構成要求を追加します。
        /// </summary>
        /// <param name="element">管理オブジェクトを指定します。</param>
        public void AddRequestModify(TModelBase element)
        {
            // A modify request holds the element reference, not a copy of its state at this call.
            this.requestList.Add(new ReconstructionRequest<TModelBase>(ReconstructionRequestType.Modify, element));
        }

        /// <summary>
        /// 保持する再構成要求の数。
        /// </summary>
        public int Length
        {
            get
            {
                // Counts every stored request, duplicates included; valid indexer values run from
                // 0 to Length - 1.
                return this.requestList.Count;
            }
        }

        /// <summary>
        /// 保持する1件の再構成要求を取得します。
        /// </summary>
        /// <param name="index">再構成要求のインデックス値。</param>
        public ReconstructionRequest<TModelBase> this[int index]
        {
            get
            {
                // An index outside that range throws ArgumentOutOfRangeException from List<T>.
                // After AddRequestAdd(a) and AddRequestRemove(b), Length is 2 and this[1] has Type
                // Remove and Element b.
                return this.requestList[index];
            }
        }
    }

    /// <summary>
    /// 単一の再構成要求の内容を保持するクラスです。
    /// </summary>
    /// <typeparam name="TModelBase">
    /// 指定する管理オブジェク型を表す型パラメータを指定します。
    /// </typeparam>
    public class ReconstructionRequest<TModelBase> where TModelBase : ModelBase
    {
        /// <summary>
        /// 再構成要求種別。
        /// </summary>
        private ReconstructionRequestType type;
        /// <summary>
        /// 再構成要求を行う管理オブジェクト。
        /// </summary>
        private TModelBase element;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="type">再構成要求種別を指定します。</param>
        /// <param name="element">管理オブジェクトを設定します。</param>
        public ReconstructionRequest(ReconstructionRequestType type, TModelBase element)
        {
            // Both fields are set only here and have no setters, so a request's type and element
            // reference never change after construction.
            this.type = type;
            this.element = element;
        }

        /// <summary>
        /// 再構成要求種別を取得します。
        /// </summary>
        public ReconstructionRequestType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// 再構成要求を行う管理オブジェクトを取得します。
        /// </summary>
        public TModelBase Element
        {
            get
            {
                return this.element;
            }
        }
    }

}
