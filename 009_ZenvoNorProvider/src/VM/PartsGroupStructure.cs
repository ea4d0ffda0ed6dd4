using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The hardware inventory of a machine, with its parts and the numbers (locations) its HBAs already
	/// have, by address, so that a rescan keeps each HBA's number.
	/// </summary>
	public class PartsGroupStructure : StructureBase<PartsGroup>
	{
		private Dictionary<string, int> hbaNumbers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		public PartsGroupStructure(PartsGroup model)
			: base(model)
		{
			PartsCollection = new List<PartsStructure>();
			MaxHbaNumber = -1;
		}

		public List<PartsStructure> PartsCollection { get; private set; }

		public int MaxHbaNumber { get; private set; }

		public void AddHbaNumber(Parts hba)
		{
			int number;
			if (String.IsNullOrEmpty(hba.Address) || !Int32.TryParse(hba.Location, out number)) return;
			hbaNumbers[hba.Address] = number;
			if (number > MaxHbaNumber) MaxHbaNumber = number;
		}

		/// <summary>The number the HBA of the address has, or -1.</summary>
		public int GetHbaNumber(string address)
		{
			int number;
			return hbaNumbers.TryGetValue(address, out number) ? number : -1;
		}

		public HashSet<int> GetHbaNumbersInUse()
		{
			return new HashSet<int>(hbaNumbers.Values);
		}

		protected override IEnumerable<IStructure> EnumerateLower()
		{
			foreach (PartsStructure s in PartsCollection) yield return s;
		}
	}
}
