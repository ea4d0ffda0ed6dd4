/*
 * Pairs an OS-reported disk partition with its LUN, bus number and controller type, and with the
 * UUID, type and ID of the matching volume. The partition object is created eagerly, and created
 * again on read if it was set to null. ElementId is stored inside that partition rather than in a
 * field here. The two collection classes give a typed list of such models, and the second is
 * marked for serialization as a collection.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace ZenvoNor.Model {
    /// <summary>
    /// OS提供のディスク一覧情報
    /// </summary>
    [DataContract]
    public class DiskPartitionDetail : ModelBase {
        /// <summary>
        /// LUN and bus number start at 0, the same as their unset defaults.
        /// </summary>
        private int m_Lun = 0;
        private int m_BusNumber = 0;
        private ControllerType m_ControllerType;
        private Guid m_Uuid;
        private DiskVolumeType m_VolumeType;
        private Guid m_VolumeId;

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        public DiskPartitionDetail() {
        }

        /// <summary>
        /// OS提供ディスク情報
        /// </summary>
        [DataMember]
        public DiskPartition DiskPartition {
            get {
                // A null assigned through the setter is replaced with a fresh, empty partition on
                // the next read.
                if (m_DiskPartition == null) {
                    m_DiskPartition = new DiskPartition();
                }
                return m_DiskPartition;
            }
            set {
                m_DiskPartition = value;
            }
        }
        private DiskPartition m_DiskPartition = new DiskPartition();

        /// <summary>
        /// LUN(Logical Unit No.) 場所
        /// </summary>
        [DataMember]
        public int Lun { get { return m_Lun; } set { m_Lun = value; } }

        /// <summary>
        /// BUSNumber 場所
        /// </summary>
        [DataMember]
        public int BusNumber { get { return m_BusNumber; } set { m_BusNumber = value; } }

        /// <summary>
        /// 制御方式情報
        /// </summary>
        [DataMember]
        public ControllerType ControllerType { get { return m_ControllerType; } set { m_ControllerType = value; } }

        /// <summary>
        /// 対応するボリュームのVolumeUUID
        /// </summary>
        [DataMember]
        public Guid Uuid { get { return m_Uuid; } set { m_Uuid = value; } }


        /// <summary>IDフィールドはいらない（FIELD PARTED DISK VOLUMEで代用する）</summary>
        [DataMember]
        public override Guid ElementId {
            // Reads through the DiskPartition getter, so reading or writing ElementId while the
            // partition is null creates one first. Replacing DiskPartition later also changes
            // ElementId to the new partition's Identifier.
            get { return DiskPartition.Identifier; }
            set { DiskPartition.Identifier = value; }
        }

        /// <summary>
        /// ボリューム種別
        /// </summary>
        [DataMember]
        public DiskVolumeType VolumeType { get { return m_VolumeType; } set { m_VolumeType = value; } }

        /// <summary>
        /// ボリュームID
        /// </summary>
        [DataMember]
        public Guid VolumeId { get { return m_VolumeId; } set { m_VolumeId = value; } }
    }

    /// <summary>
    /// DiskPartitionDetail 関連の Collection
    /// </summary>
    public class ModelCollection<T> : Collection<T> where T:ModelBase {
    }

    /// <summary>
    /// DiskPartitionDetail 用の Collection
    /// </summary>
    [CollectionDataContract]
    public class DiskPartitionDetailCollection : ModelCollection<DiskPartitionDetail> {
    }
}
