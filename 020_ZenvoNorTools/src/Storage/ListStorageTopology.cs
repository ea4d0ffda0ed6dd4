/*
 * Implements the list storagetopology command, which prints the storage topology rows of one disk
 * array as CSV. ParseParams checks the single positional disk array name and the options, storing
 * the results in fields. Invoke then resolves the array by name and optional serial number, checks
 * the options against the array's manager type, and validates any pool or disk volume that was
 * asked for. showCsvMode fetches topologies for the pool, the volume or the whole array, and
 * writes a header followed by one unfiltered row per topology.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Common;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Storage
{
	/// <summary>
	/// Both command names map to this class, but ParseParams requires exactly one positional
	/// parameter, whatever the attribute limits allow.
	/// </summary>
	[Command("list storagetopology", Help = "COMMANDListStorageTopology", Description = "TargetListStorageTopology"),
		CommandConstants(MinParamNumber = 1, MaxParamNumber = 5, Options = new string[] { "-poolid", "-num", "-name", "-serialno" }),
		Command("liststoragetopology", Alias = "list storagetopology")]
	class ListStorageTopology : CommandBase
	{
		// These fields carry ParseParams results to Invoke; an empty string or a null number means
		// the option was not given.
		string diskArrayName = "";
		string poolId = "";
		int? diskVolumeNumber = null;
		string diskVolumeName = "";
		string serialNum = "";
		string showMode = ShowUtility.showMode_CSV;

		CultureInfo culture = CultureInfo.CurrentCulture;

		// Returns false with ParameterCheckErrorString set on the first failed check. -poolid
		// excludes -num and -name, -num and -name exclude each other, and -serialno combines with
		// any of them.
		protected override bool ParseParams(string[] args)
		{
			if (CommandParams.Length != 1) {
				ParameterCheckErrorString = String.Format(culture, Resource.ParameterNumberError);
				return false;
			}

			diskArrayName = CommandParams[0];
			if (String.IsNullOrEmpty(diskArrayName)) {
				ParameterCheckErrorString = String.Format(culture, Resource.NotOmissible, "DiskArrayName");
				return false;
			}

			// None options mode
			if ((OptionParamTable == null) || (OptionParamTable.Count == 0)) {
				return true;
			}

			// -poolid option
			if (OptionParamTable.ContainsKey("-poolid")) {
				// A bare -poolid is accepted and stored as an empty id. It still counts as present
				// for the conflict checks below, but Invoke treats the empty id as no pool and
				// lists the whole array.
				if ((OptionParamTable["-poolid"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-poolid"][0]))) {
					// Enabled say-omitted of value. 
					OptionParamTable["-poolid"] = new string[] { "" };
				}
				if (OptionParamTable["-poolid"].Length > 1) {
					ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-poolid", OptionParamTable["-poolid"][1]);
					return false;
				}

				poolId = OptionParamTable["-poolid"][0];
			}

			// -num option
			if (OptionParamTable.ContainsKey("-num")) {
				if (OptionParamTable.ContainsKey("-poolid")) {
					ParameterCheckErrorString = String.Format(culture, Resource.CombinationError, "-poolid", "-num");
					return false;
				}
				if ((OptionParamTable["-num"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-num"][0]))) {
					ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-num");
					return false;
				}
				if (OptionParamTable["-num"].Length > 1) {
					ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-num", OptionParamTable["-num"][1]);
					return false;
				}
				var ret = 0;
				// The value must parse as an int, so a value such as 12x, or a number outside the
				// int range, is rejected.
				if (!int.TryParse(OptionParamTable["-num"][0], out ret)) {
					ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-num", OptionParamTable["-num"][0]);
					return false;
				}
				diskVolumeNumber = ret;
			}

			// -name option
			if (OptionParamTable.ContainsKey("-name")) {
				if (OptionParamTable.ContainsKey("-poolid")) {
					ParameterCheckErrorString = String.Format(culture, Resource.CombinationError, "-poolid", "-name");
					return false;
				}
				if (OptionParamTable.ContainsKey("-num")) {
					ParameterCheckErrorString = String.Format(culture, Resource.CombinationError, "-num", "-name");
					return false;
				}
				if ((OptionParamTable["-name"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-name"][0]))) {
					ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-name");
					return false;
				}
				if (OptionParamTable["-name"].Length > 1) {
					ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-name", OptionParamTable["-name"][1]);
					return false;
				}

				diskVolumeName = OptionParamTable["-name"][0];
			}

			// -serialno option
			if (OptionParamTable.ContainsKey("-serialno")) {
				// -serialno is independent of the volume options; Invoke passes it with the array
				// name to narrow the array lookup.
				if ((OptionParamTable["-serialno"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-serialno"][0]))) {
					ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-serialno");
					return false;
				}
				if (OptionParamTable["-serialno"].Length > 1) {
					ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-serialno", OptionParamTable["-serialno"][1]);
					return false;
				}

				serialNum = OptionParamTable["-serialno"][0];
			}


			showMode = ShowUtility.showMode_CSV;

			return true;
		}

		protected override string Invoke()
		{
			var count = 0;
			// 指定されたディスクアレイを取得
			var targetDiskArray = StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref count);
			// Both no match and more than one match stop the command; count is filled by the
			// lookup through ref.
			if (targetDiskArray == null) {
				throw new ArgumentException(String.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
			}
			if (count > 1) {
				throw new ArgumentException(String.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
			}

			var managerType = Util.Utility.GetStorageTypeByDiskArry(targetDiskArray);
			// An array whose manager type resolves to None is refused before any option checks.
			if (managerType == ManagerType.None) {
				throw new ArgumentException(String.Format(culture, Resource.NotSpecify, diskArrayName));
			}

			// poolIdは除外。
			switch (managerType) {
			case ManagerType.Symmetrix:
			case ManagerType.NetAppStorage:
			case ManagerType.SmisService:
				{
					// For these three manager types, selection by volume number is refused; -name
					// and -poolid still pass.
					if (diskVolumeNumber != null) {
						throw new ArgumentException(String.Format(culture, Resource.NotSpecify, "-num"));
					}
				}
				break;
			}

			// 必要であれば指定されたストレージプールを取得
			StoragePool targetStoragePool = null;
			DiskVolume targetDiskVolume = null;
			if (!String.IsNullOrEmpty(poolId))
			{
				// The pool is looked up only to prove it exists; showCsvMode receives the id
				// string, not this object.
				targetStoragePool = StorageUtility.GetStoragePool(targetDiskArray, poolId, ref count);
				if (targetStoragePool == null)
				{
					throw new ArgumentException(String.Format(culture, Resource.NotFound, "PoolId", poolId));
				}
			}
			else if (diskVolumeNumber != null || !String.IsNullOrEmpty(diskVolumeName))
			{
				// 指定されたディスクボリュームを取得
				targetDiskVolume =
					StorageUtility.GetDiskVolume(targetDiskArray, diskVolumeNumber, diskVolumeName,
						((managerType != ManagerType.NetAppStorage) && (managerType != ManagerType.SmisService)), ref count);
				// The flag passed to GetDiskVolume is false only for NetAppStorage and
				// SmisService. Because -num and -name exclude each other, an empty name means the
				// number was the key, and that decides the message text.
				if (targetDiskVolume == null)
				{
					if (String.IsNullOrEmpty(diskVolumeName))
					{
						throw new ArgumentException(String.Format(culture, Resource.NotFound, "DiskVolumeNumber", diskVolumeNumber));
					}
					else
					{
						throw new ArgumentException(String.Format(culture, Resource.NotFound, "DiskVolumeName", diskVolumeName));
					}
				}
				// count is passed by ref into the volume lookup as well and is checked again after
				// it; more than one hit is refused.
				if (count > 1)
				{
					if (String.IsNullOrEmpty(diskVolumeName))
					{
						throw new ArgumentException(String.Format(culture, Resource.DuplicateHit2, "DiskVolumeNumber", diskVolumeNumber));
					}
					else
					{
						throw new ArgumentException(String.Format(culture, Resource.DuplicateHit2, "DiskVolumeName", diskVolumeName));
					}
				}
			}

			showCsvMode(targetDiskArray, poolId, targetDiskVolume);

			// All output is written by showCsvMode, so no result string is returned.
			return null;
		}

		// The scope follows a fixed priority: a non-empty pool id first, then a resolved volume,
		// else the whole array. For example, with only -name given, poolId is empty and the volume
		// branch is taken.
		void showCsvMode(DiskArray targetDiskArray, string poolId, DiskVolume targetDiskVolume)
		{
			var client = Context.Instance.Proxy;

			List<StorageTopology> topologies = null;
			if (!String.IsNullOrEmpty(poolId))
			{
				topologies = new List<StorageTopology>(
					client.EnumerateStorageTopologyByStoragePool(targetDiskArray, poolId));
			}
			else if (targetDiskVolume != null)
			{
				topologies = new List<StorageTopology>(
					client.EnumerateStorageTopologyByDiskVolume(targetDiskVolume));
			}
			else
			{
				topologies = new List<StorageTopology>(
					client.EnumerateStorageTopologyByDiskArray(targetDiskArray));
			}
			// An empty result is raised as an ArgumentException with the NoMoreData message, so no
			// header is printed.
			if (topologies.Count <= 0)
			{
				throw new ArgumentException(String.Format(culture, Resource.NoMoreData));
			}

			var fmtHeader = ShowUtility.GetFormatHeader(null, ElementType.StorageTopology, null);

			ShowUtility.ShowFormatHeader(fmtHeader);
			// The header is written once; each topology then becomes one CSV row.
			foreach (var topology in topologies)
			{
				var requiredColumns = ShowUtility.GetModelInfo(topology, null);
				ShowUtility.ShowData(ShowUtility.showMode_CSV, requiredColumns, fmtHeader, "");
			}
		}
	}
}
