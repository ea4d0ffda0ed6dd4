using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A part of a machine (NIC, HBA, processor, memory...).</summary>
	public class PartsStructure : StructureBase<Parts>
	{
		public PartsStructure(Parts model)
			: base(model)
		{
		}
	}
}
