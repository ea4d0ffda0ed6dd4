namespace ZenvoNor.Provider
{
	using System;
	using System.Collections.Generic;

	using ZenvoNor.Model;

	/// <summary>
	/// The resources reserved in the resource pools for VMs being created, with the identifiers of
	/// those VMs (or of their server definitions), so that a VM still being created is counted once.
	/// No part of this program reserves a VM's creation here, so every pool has none.
	/// </summary>
	public class ResourcePoolReservation
	{
		private static readonly ResourcePoolReservation instance = new ResourcePoolReservation();

		public static ResourcePoolReservation Instance
		{
			get { return instance; }
		}

		public ResourceSet GetReserved(ResourcePoolCompound rpc, out HashSet<Guid> creatingVmIds)
		{
			creatingVmIds = new HashSet<Guid>();
			return new ResourceSet();
		}
	}
}
