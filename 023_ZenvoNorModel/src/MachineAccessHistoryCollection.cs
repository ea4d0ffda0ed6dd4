using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// MachineAccessHistoryコレクションクラス
	/// </summary>
	[CollectionDataContract]
	public class MachineAccessHistoryCollection : ModelCollection<MachineAccessHistory> { }
}
