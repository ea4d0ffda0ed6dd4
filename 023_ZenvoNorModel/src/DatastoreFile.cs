/*
 * Holds one storage file or folder entry as a data-contract object, and declares an empty
 * collection type for lists of such entries. Every settable property except the two identifiers
 * stores its backing field first. Unless IgnoreDiffFlag is true, it then passes its own name, a
 * type-name string and the new value to AddDiff. DataContractSerializer assigns DataMember
 * properties through these same setters, so deserializing an instance also reaches AddDiff
 * whenever IgnoreDiffFlag is false at that moment.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// ストレージファイルクラス
	/// </summary>
	[DataContract]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	[SuppressMessage( "Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix" )]
	public class DatastoreFile : ModelBase
	{
		#region 変数

		/// <summary>
		/// Shared by ElementId and Identifier; neither setter calls AddDiff, so changing the id
		/// leaves no trace in AddDiff.
		/// </summary>
		private Guid m_Identifier;
		private string m_Name;
		private DatastoreFileType m_Type;
		private long m_Size;
		private DateTime m_CreationTime;
		private DateTime m_LastAccessTime;
		private DateTime m_LastUpdateTime;
		private long m_ActualSize;
		private string m_Description;
		private string m_RelatedName;
		private bool m_SnapshotFlag;
		private DiskType m_VirtualDiskType;

		#endregion

		#region プロパティ

		/// <summary>
		/// 要素ID
		/// </summary>
		[DataMember]
		public override Guid ElementId
		{
			// ElementId is a pure alias for Identifier: both are serialized and both read and
			// write m_Identifier, so they always carry the same value.
			get { return this.Identifier; }
			set { this.Identifier = value; }
		}

		/// <summary>
		/// Identifier
		/// </summary>
		[DataMember]
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames" )]
		public Guid Identifier
		{
			get { return this.m_Identifier; }
			set
			{
				this.m_Identifier = value;
			}
		}

		/// <summary>
		/// ファイル/フォルダ名
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return this.m_Name; }
			set
			{
				this.m_Name = value;
				// The field is assigned before the call, so AddDiff receives the value just
				// stored; every tracked setter below uses the same order. No check is made, so
				// null or empty names pass through unchanged.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Name", "System.String", this.m_Name );
			}
		}

		/// <summary>
		/// 種別
		/// </summary>
		[DataMember]
		public DatastoreFileType Type
		{
			get { return this.m_Type; }
			set
			{
				this.m_Type = value;
				// Enum-typed members pass the bare type name "DatastoreFileType", while built-in
				// types use "System."-prefixed names such as "System.String".
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Type", "DatastoreFileType", this.m_Type );
			}
		}

		/// <summary>
		/// サイズ(Byte)
		/// </summary>
		[DataMember]
		public long Size
		{
			get { return this.m_Size; }
			set
			{
				this.m_Size = value;
				// Size and ActualSize are independent fields: nothing here stops ActualSize
				// exceeding Size, or either being negative.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Size", "System.Int64", this.m_Size );
			}
		}

		/// <summary>
		/// 作成日時
		/// </summary>
		[DataMember]
		public DateTime CreationTime
		{
			get { return this.m_CreationTime; }
			set
			{
				this.m_CreationTime = value;
				// DateTime values are stored with whatever Kind the caller supplied; no conversion
				// between local and UTC time happens here.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "CreationTime", "System.DateTime", this.m_CreationTime );
			}
		}

		/// <summary>
		/// 最終アクセス日時
		/// </summary>
		[DataMember]
		public DateTime LastAccessTime
		{
			get { return this.m_LastAccessTime; }
			set
			{
				this.m_LastAccessTime = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "LastAccessTime", "System.DateTime", this.m_LastAccessTime );
			}
		}

		/// <summary>
		/// 最終更新日時
		/// </summary>
		[DataMember]
		public DateTime LastUpdateTime
		{
			get { return this.m_LastUpdateTime; }
			set
			{
				this.m_LastUpdateTime = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "LastUpdateTime", "System.DateTime", this.m_LastUpdateTime );
			}
		}

		/// <summary>
		/// 実サイズ(Byte)（Thin用）
		/// </summary>
		[DataMember]
		public long ActualSize
		{
			get { return this.m_ActualSize; }
			set
			{
				this.m_ActualSize = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ActualSize", "System.Int64", this.m_ActualSize );
			}
		}

		/// <summary>
		/// ファイルの説明
		/// </summary>
		[DataMember]
		public string Description
		{
			get { return this.m_Description; }
			set
			{
				this.m_Description = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Description", "System.String", this.m_Description );
			}
		}

		/// <summary>
		/// 関連ファイル名
		/// </summary>
		[DataMember]
		public string RelatedName
		{
			get { return this.m_RelatedName; }
			set
			{
				this.m_RelatedName = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "RelatedName", "System.String", this.m_RelatedName );
			}
		}

		/// <summary>
		/// スナップショットフラグ
		/// </summary>
		[DataMember]
		public bool SnapshotFlag
		{
			get { return this.m_SnapshotFlag; }
			set
			{
				this.m_SnapshotFlag = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "SnapshotFlag", "System.Boolean", this.m_SnapshotFlag );
			}
		}

		/// <summary>
		/// 仮想ディスク形式
		/// </summary>
		[DataMember]
		public DiskType VirtualDiskType
		{
			get { return this.m_VirtualDiskType; }
			set
			{
				this.m_VirtualDiskType = value;
				// The type string "DiskType" differs from the property name "VirtualDiskType", so
				// the first two AddDiff arguments are not always equal.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "VirtualDiskType", "DiskType", this.m_VirtualDiskType );
			}
		}

		#endregion
	}

	/// <summary>
	/// ストレージファイル一覧クラス
	/// </summary>
	[CollectionDataContract]
	[SuppressMessage( "Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix" )]
	public class DatastoreFileCollection : ModelCollection<DatastoreFile>
	{
	}
}
