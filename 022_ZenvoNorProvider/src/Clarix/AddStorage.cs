/*
 * Attaches Clarix disk volumes to the machine whose Guid is in the profile's "TargetID" parameter,
 * using configuration-database DAOs and navicli or naviseccli commands. Worker reads the machine's
 * host name and the HBA-to-volume data from CreateHbaInfo. It pairs each Clarix disk controller
 * reachable through those HBAs with the volumes on the same array. For each array being added, it
 * frees HBAs held by other host or storage-group pairs. It then registers paths, sets host
 * options, maps volumes to host LUNs, connects the host and records the relations in the database.
 * Every step shares one transaction, and Commit is reached only after every array is processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using DiskArrayDao = ZenvoNor.ConfigurationManagement.Dao.DiskArray;
using DiskControllerDao = ZenvoNor.ConfigurationManagement.Dao.DiskController;
using DiskVolumeDao = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using MachineDao = ZenvoNor.ConfigurationManagement.Dao.Machine;
using ServerDefinitionDao = ZenvoNor.ConfigurationManagement.Dao.ServerDefinition;
using SystemProvisioning;


namespace ZenvoNor.Provider.Clarix
{
	// =======================================================================================
	/// <summary>AddStorage</summary>
	// =======================================================================================
	public class AddStorage : ClarixProviderBase, IAddStorage
	{
		// =======================================================================================
		/// <summary>ストレージ接続情報</summary>
		// =======================================================================================
		private struct storageInfo
		{
			#region field

			/// <summary>ディスクコントローラ情報</summary>
			public DiskController DiskController;

			/// <summary>パーツ情報</summary>
			public Parts Parts;

			/// <summary>ディスクボリューム情報のリスト</summary>
			public List<diskVolumeInfo> DiskVolumeInfoList;

			#endregion

		}

		// =======================================================================================
		/// <summary>Machine情報</summary>
		// =======================================================================================
		private MachineProfile machineProfile = null;

		#region property

		// =======================================================================================
		///  <summary>Machine情報プロパティ</summary>
		// =======================================================================================
		public MachineProfile MachineProfile
		{
			get { return (machineProfile); }
		}

		#endregion


		// =======================================================================================
		/// <summary>コンストラクタ</summary>
		/// <param name="manager">Managerクラスのインスタンス</param>
		/// <param name="machineProfile">MachineProfileクラスのインスタンス</param>
		// =======================================================================================
		public AddStorage( Manager manager, MachineProfile machineProfile ) : base( manager, false )
		{
			// Worker later reads this profile's TargetID and passes the profile to CreateHbaInfo.
			this.machineProfile = machineProfile;
		}

		// =======================================================================================
		/// <summary>ワーカー</summary>
		/// <exception cref="System.Exception">例外が発生</exception>
		// =======================================================================================
		protected override void Worker()
		{
			// The outer handler passes every exception, including the OperationException raised by
			// the inner CLI handler, through ParseException.
			try
			{
				ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
											DLevel.TRACE, string.Format( Resources.TraceAddStorage, Resources.Start ) );
				// Keys are every disk array the manager enumerates. Each value collects the
				// controller, HBA and volume combinations found for that array and starts empty.
				Dictionary<DiskArray, List<storageInfo>> disk_dictionary = new Dictionary<DiskArray, List<storageInfo>>();

				// Holds the raw text of the most recent CLI call. Each call overwrites it.
				string output = null;
				try
				{
					// All reads and the diskVolumeDao.Connect writes go through this transaction.
					// Any exception skips the Commit at the end of the block.
					using ( Transaction tran = Cmdb.Default.GetTransaction() )
					{
						DiskArrayDao diskArrayDao = tran.GetDao<DiskArrayDao>();
						DiskControllerDao diskTontrollerDao = tran.GetDao<DiskControllerDao>();
						DiskVolumeDao diskVolumeDao = tran.GetDao<DiskVolumeDao>();
						MachineDao machineDao = tran.GetDao<MachineDao>();
						ServerDefinitionDao serverDefinitionDao = tran.GetDao<ServerDefinitionDao>();

						// A missing TargetID key or a malformed Guid throws here, before any CLI
						// command runs.
						Guid machineMachineProfileId = new Guid( machineProfile.ComputerSystemProfile.ExtendedParameters["TargetID"] );
						Machine machine = machineDao.Read( machineMachineProfileId );
						ServerDefinition serverDefinition = serverDefinitionDao.Read( machine );
						// The host name is used to recognise this machine's entries in the port
						// list and as the -host argument of setpath, sethost and connecthost.
						string hostName = serverDefinition.HostName;

						List<DiskArray> addingDiskArrayWrapList = new List<DiskArray>();
						// Returns the volume list for each HBA and fills addingDiskArrayWrapList
						// by ref with the arrays this operation processes.
						Dictionary<Parts, List<diskVolumeInfo>> hbaDictionary = CreateHbaInfo( Manager,
							machineProfile, ref addingDiskArrayWrapList, tran );

						var diskArrays = diskArrayDao.Enumerate( Manager );
						foreach ( var diskArray in diskArrays )
						{
							// Dictionary.Add throws if the enumeration yields two equal keys.
							disk_dictionary.Add( diskArray, new List<storageInfo>() );
						}
						foreach ( Parts parts in hbaDictionary.Keys )
						{
							foreach ( var diskController in diskTontrollerDao.Enumerate( parts ) )
							{
								var selectManager = diskArrayDao.Read( diskController );
								// Skips controllers that have no array or whose array type is not
								// Clarix.
								if ( (selectManager == null) || Resources.Clarix != selectManager.Type )
								{
									continue;
								}

								// Matches by ElementId against the enumerated keys, because
								// selectManager comes from a separate Read.
								foreach ( DiskArray daw in disk_dictionary.Keys )
								{
									if ( daw.ElementId.Equals( selectManager.ElementId ) )
									{
										List<diskVolumeInfo> diskInfoList = new List<diskVolumeInfo>();
										// Keeps only the volumes of this HBA that sit on the same
										// array as the controller.
										foreach ( diskVolumeInfo dvInfo in hbaDictionary[parts] )
										{
											if ( daw.ElementId.Equals( diskArrayDao.Read( dvInfo.diskVolume ).ElementId ) )
											{
												diskInfoList.Add( dvInfo );
											}
										}
										if ( diskInfoList.Count == 0 )
										{
											ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
												DLevel.TRACE, string.Format( Resources.TraceNotConnectWithDiskController, diskController.Name ) );
											// Skips to the next array key, so this controller gets
											// no storageInfo entry.
											continue;
										}

										storageInfo si = new storageInfo();
										si.DiskController = diskController;
										si.Parts = parts;
										si.DiskVolumeInfoList = new List<diskVolumeInfo>( diskInfoList );
										disk_dictionary[daw].Add( si );
										// Stops at the first matching array, so each controller is
										// added at most once per HBA.
										break;
									}
								}
							}
						}

						// One variable holds the executable name and two hold option prefixes for
						// the two command forms. ExecuteCmd receives both full command strings on
						// every call.
						string naviseceCommand = null, naviceeCommand = null, naviseccliCommand = null;
						foreach ( DiskArray disk in addingDiskArrayWrapList )
						{
							// Resolves the array to its enumerated dictionary key. A null result
							// means it was not enumerated, and the array is skipped.
							DiskArray diskArrayWrap = GetDiskArrayInfo( disk, new List<DiskArray>( disk_dictionary.Keys ) );
							if ( diskArrayWrap == null )
							{
								continue;
							}

							// Works on a copy of the list, so the dictionary entry is not changed.
							List<storageInfo> si_list = new List<storageInfo>( disk_dictionary[diskArrayWrap] );
							if ( si_list.Count == 0 )
							{
								ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
									DLevel.TRACE, string.Format( Resources.TraceNotConnectWithDiskArray, diskArrayWrap.Name ) );
								continue;
							}

							Dictionary<string, List<DiskController>> addingDiskControllerGroup = new Dictionary<string, List<DiskController>>();
							Dictionary<string, List<diskVolumeInfo>> addingDiskVolumeGroup = new Dictionary<string, List<diskVolumeInfo>>();
							// Groups controllers and volumes by the storage-group name, taken as
							// the text before the last "(" in the controller name. For example,
							// "SG1(SPA 0)" gives "SG1". A name without "(" makes LastIndexOf
							// return -1, and Substring then throws.
							foreach ( storageInfo oneStorageInfo in si_list )
							{
								int index = oneStorageInfo.DiskController.Name.LastIndexOf( "(" );
								string serva = oneStorageInfo.DiskController.Name.Substring( 0, index );
								if ( !addingDiskControllerGroup.ContainsKey( serva ) )
								{
									List<DiskController> addingDiskControllerList = new List<DiskController>();
									addingDiskControllerList.Add( oneStorageInfo.DiskController );
									addingDiskControllerGroup.Add( serva, addingDiskControllerList );
									// The first entry's list is stored by reference, so volumes
									// added to the group later also appear in that entry's
									// DiskVolumeInfoList.
									addingDiskVolumeGroup.Add( serva, oneStorageInfo.DiskVolumeInfoList );
								}
								else
								{
									// Duplicates are detected by name for both controllers and
									// volumes, so the same controller or volume reached through
									// several HBAs is listed once per group.
									if ( !IsDiskControllerByName( addingDiskControllerGroup[serva], oneStorageInfo.DiskController ) )
									{
										addingDiskControllerGroup[serva].Add( oneStorageInfo.DiskController );
									}
									foreach ( var infoDiskVolume in oneStorageInfo.DiskVolumeInfoList )
									{
										if ( !IsDiskVoulumeByName( addingDiskVolumeGroup[serva], infoDiskVolume ) )
										{
											addingDiskVolumeGroup[serva].Add( infoDiskVolume );
										}
									}
								}
							}

							// The naviseccli form adds user, password and scope options. The
							// navicli form adds no options.
							if ( IsNaviseccli( diskArrayWrap ) )
							{
								string naviseceUserOption =
									"-User "
									+ diskArrayWrap.UserId
									+ " -Password " + ZenvoNor.Encoding.Decode( diskArrayWrap.Password )
									+ " -Scope " + diskArrayWrap.Scope;
								// This prefix carries the decoded password, while the second
								// prefix carries the stored Password value unchanged.
								naviceeCommand = naviseceUserOption;
								string naviseccliUserOption =
									"-User "
									+ diskArrayWrap.UserId
									+ " -Password " + diskArrayWrap.Password
									+ " -Scope " + diskArrayWrap.Scope;
								naviseccliCommand = naviseccliUserOption;
								naviseceCommand = "naviseccli.exe";
							}
							else
							{
								naviseceCommand = "navicli.exe";
								naviceeCommand = "";
								naviseccliCommand = "";
							}

							string naviseceCommandPortListFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " port -list";
							string naviseccliCommandPortListFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " port -list";

							output = ExecuteCmd( naviseceCommand, naviseceCommandPortListFull, naviseccliCommandPortListFull );
							// Parses the port list into entries with wwnn, wwpn, hostname and sg
							// fields. These entries drive the release decisions below.
							List<portListInfo> portListAll = AnalyzePortListData( output );
							List<string> targetHostList = new List<string>();
							// 選択されているディスクコントローラの中で、ポートに割り当てたことがないパーツが見つかった場合には、
							// すでにポートに割り当てられているディスクコントローラのSGを切り離し（A）に置き換える。
							foreach ( var oainfo in si_list )
							{
								string equalHost = null;
								// Here the group name is the text before the first "(", not the
								// last.
								string addingDiskControllerSG = oainfo.DiskController.Name.Split( new char[] { '(' } )[0];
								// Matches the HBA by WWNN (ExpandedAddress) and WWPN (Address),
								// ignoring case. When nothing matches, Find returns the default
								// struct, whose wwnn is null.
								portListInfo addPort = portListAll.Find( port => oainfo.Parts.ExpandedAddress.Equals( port.wwnn, StringComparison.CurrentCultureIgnoreCase )
									&& oainfo.Parts.Address.Equals( port.wwpn, StringComparison.CurrentCultureIgnoreCase ) );
								// The HBA is not logged in. The release target is this host if
								// another of its ports sits in a different storage group that is
								// not "None".
								if ( addPort.wwnn == null )
								{
									foreach ( var port in portListAll )
									{
										if ( port.hostname.Equals( hostName ) && !port.sg.Equals( addingDiskControllerSG ) && !port.sg.Equals( "None" ) )
										{
											equalHost = port.hostname;
											break;
										}
									}
								}
								// 現状の割り当てが、自分のStorage GroupないParts状態（B）
								else if ( addPort.hostname.Equals( hostName ) )
								{
									// ホストで指定されたStorage Group以外に割り当てられている場合には、現状のStorage Groupを退避の対象にする（C）
									if ( !addPort.sg.Equals( addingDiskControllerSG ) && !addPort.sg.Equals( "None" ) )
									{
										equalHost = addPort.hostname;
									}
								}
								// 割り当てが他のHostでの状態（D）
								else
								{
									// 他のホストの割り当ての場合には、他のホストを退避対象（G）
									if( !addPort.sg.Equals( "None" ) )
									{
										equalHost = addPort.hostname;
									}
								}
								// Each host is released at most once, however many HBAs point to
								// it.
								if( ( equalHost != null ) && !targetHostList.Contains( equalHost ) )
								{
									targetHostList.Add( equalHost );
								}
							}

							// 今回の処理で、ストレージ保管が割り当てられている、パーツの所属しているホスト（E）をすべて取得
							var hostForRelease = new Dictionary<string, List<portListInfo>>();
							// Collects every port entry of each host chosen for release, not only
							// the ones that matched an HBA.
							foreach ( var port in portListAll )
							{
								if ( targetHostList.Contains( port.hostname ) )
								{
									if ( !hostForRelease.ContainsKey( port.hostname ) )
									{
										hostForRelease[port.hostname] = new List<portListInfo>();
									}
									hostForRelease[port.hostname].Add( port );
								}
							}

							// やっとのことで選択用のデータセットを取得したので、ストレージを退避させる作業です。
							// ターゲットとして拾われたストレージグループをすべて切り離します。
							foreach ( var host in hostForRelease.Keys )
							{
								// Only the storage group of the host's first port entry is
								// disconnected. Names are quoted so that spaces survive on the
								// command line.
								string sg = "\"" + hostForRelease[host][0].sg + "\"";
								string targetHost = "\"" + host + "\"";
								try
								{
									//NaviCLIの変更対応
									string naviseceCommandFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -disconnecthost -host " + targetHost + " -gname " + sg + " -o";
									string naviseccliCommandFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -disconnecthost -host " + targetHost + " -gname " + sg + " -o";
									output = ExecuteCmd(naviseceCommand, naviseceCommandFull, naviseccliCommandFull);
									// A successful CLI call marks the manager connection as valid.
									ManagerStateUpdate( this.Manager, ConnectionStatus.VALID );
								}
								catch ( CliErrorException e )
								{
									// SG内に誰もいなくても帰ってくるのでスルー
									if ( 372 != e.ErrId )
									{
										// Any other CLI error goes up to the outer
										// CliErrorException handler.
										throw e;
									}
								}
							}
							// Runs after every disconnect. It removes each port registration of
							// the released hosts, passing the HBA as colon-formatted WWNN:WWPN.
							foreach ( string targetSgName in hostForRelease.Keys )
							{
								// ホストからHBAを解除するコマンド
								foreach ( var info in hostForRelease[targetSgName] )
								{
									try
									{
										//NaviCLIの変更対応
										string naviseceCommandFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " port -removeHBA -hbauid "
											+ ZenvoNor.Provider.Clarix.ClarixProviderBase.ToColon( info.wwnn ) + ":"
											+ ZenvoNor.Provider.Clarix.ClarixProviderBase.ToColon( info.wwpn ) + " -o";
										string naviseccliCommandFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " port -removeHBA -hbauid "
											+ ZenvoNor.Provider.Clarix.ClarixProviderBase.ToColon( info.wwnn ) + ":"
											+ ZenvoNor.Provider.Clarix.ClarixProviderBase.ToColon( info.wwpn ) + " -o";
										output = ExecuteCmd(naviseceCommand, naviseceCommandFull, naviseccliCommandFull);
									}
									catch ( CliErrorException exp )
									{
										// HBAが存在しなくても帰ってくるのでスルー
										if ( 84 != exp.ErrId )
										{
											throw exp;
										}
									}
								}
							}

							// Read after the releases, so the storage-group data reflects the
							// removals.
							List<sgInfo> sgInfoAll = new List<sgInfo>();
							//NaviCLIの変更対応
							string naviseceCommandSGInfoFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " getall -sg";
							string naviseccliCommandSGInfoFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " getall -sg";
							output = ExecuteCmd( naviseceCommand, naviseceCommandSGInfoFull, naviseccliCommandSGInfoFull );
							sgInfoAll = GetSGData( output );


							foreach ( var sgName in addingDiskControllerGroup.Keys )
							{
								List<lunInfo> addingLunInfoList = new List<lunInfo>();
								List<hbaInfo> addingHbaInfoList = new List<hbaInfo>();
								foreach ( var existSgInfo in sgInfoAll )
								{
									// When no existing group has this name, both lists stay empty.
									// Every HBA then gets a setpath and every volume counts as
									// unmapped.
									if ( sgName.Equals( existSgInfo.sg ) )
									{
										addingLunInfoList = existSgInfo.lun;
										addingHbaInfoList = existSgInfo.hba;
										break;
									}
								}
								foreach ( var info in si_list )
								{
									// このパーツがホストに登録されているか確認する
									hbaInfo setupedHba = addingHbaInfoList.Find(
										hba => hba.wwnn.Equals( info.Parts.ExpandedAddress ) && hba.wwpn.Equals( info.Parts.Address ) &&
										hba.storageProcessor.Equals( info.DiskController.ExtendedParameters["STO_SPNAME"] ) &&
										hba.portnum.Equals( info.DiskController.ExtendedParameters["STO_PORTNUM"] ) );
									// An HBA counts as already set up only when WWNN, WWPN, SP
									// name and port number all match. Otherwise the path is
									// registered for this host.
									if ( setupedHba.wwnn == null )
									{
										string wwnnColon = ZenvoNor.Provider.Clarix.ClarixProviderBase.ToColon( info.Parts.ExpandedAddress );
										string wwpnColon = ZenvoNor.Provider.Clarix.ClarixProviderBase.ToColon( info.Parts.Address );
										// The -sp argument is the second space-separated token of
										// STO_SPNAME. For example, "SP A" gives "A". A value
										// without a space makes spInfo[1] throw.
										string[] spInfo = info.DiskController.ExtendedParameters["STO_SPNAME"].Split( new char[] { ' ' } );
										//NaviCLIの変更対応
										string naviseceCommandHBAInfoFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -setpath -host " + hostName + " -hbauid " +
										wwnnColon + ":" + wwpnColon + " -sp " + spInfo[1] + " -spport " + info.DiskController.ExtendedParameters["STO_PORTNUM"] + " -o";
										string naviseccliCommandHBAInfoFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -setpath -host " + hostName + " -hbauid " +
										wwnnColon + ":" + wwpnColon + " -sp " + spInfo[1] + " -spport " + info.DiskController.ExtendedParameters["STO_PORTNUM"] + " -o";
										output = ExecuteCmd(naviseceCommand, naviseceCommandHBAInfoFull, naviseccliCommandHBAInfoFull);
										ManagerStateUpdate( this.Manager, ConnectionStatus.VALID );
									}
								}

								// The failover mode from CheckFailOverMode goes into the sethost
								// command for this group.
								int failoverMode = CheckFailOverMode();
								//NaviCLIの変更対応
								string naviseceCommandConnectInfoFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -sethost -host " + hostName + " -type 3 -failovermode " + failoverMode + " -arraycommpath 1 -o";
								string naviseccliCommandConnectInfoFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -sethost -host " + hostName + " -type 3 -failovermode " + failoverMode + " -arraycommpath 1 -o";
								output = ExecuteCmd(naviseceCommand,naviseceCommandConnectInfoFull, naviseccliCommandConnectInfoFull);
								List<diskVolumeInfo> cdviAll = new List<diskVolumeInfo>();
								List<diskVolumeInfo> cdviAllAfterConnect = new List<diskVolumeInfo>();
								List<int> lunAll = new List<int>();
								foreach ( var luninfo in addingLunInfoList )
								{
									// Collects the host LUNs already used in the group. A
									// non-numeric hlu makes Convert.ToInt32 throw.
									lunAll.Add( Convert.ToInt32( luninfo.hlu ) );
								}

								foreach ( var cdvi in addingDiskVolumeGroup[sgName] )
								{
									// GetHluNumber returns the host LUN the volume's array number
									// already has in this group, or -1.
									int lunforLun = GetHluNumber( cdvi.diskVolume.Number, addingLunInfoList );
									if ( -1 != lunforLun )
									{
										// An already mapped volume is accepted when it requested
										// that same LUN or -1. It is recorded with the existing
										// LUN and gets no addhlu. A different requested LUN aborts
										// the whole operation.
										if ( (lunforLun == cdvi.lun) || (-1 == cdvi.lun) )
										{
											diskVolumeInfo connectedInfo = new diskVolumeInfo();
											connectedInfo.diskVolume = cdvi.diskVolume;
											connectedInfo.lun = lunforLun;
											cdviAllAfterConnect.Add( connectedInfo );
											foreach ( DiskController oneManagerWrap in addingDiskControllerGroup[sgName] )
											{
												ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
													DLevel.TRACE,
													string.Format( Resources.TraceDuplicateConnectedDiskVolume, cdvi.diskVolume.Name, oneManagerWrap.Name ) );
											}
										}
										else
										{
											ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
														DLevel.ERROR, string.Format( Resources.ErrorAlreadyConnectedDiskVolumeWithAnotherLun, cdvi.diskVolume.Name, cdvi.lun, lunforLun ) );
											throw new OperationException( string.Format( Resources.ErrorAlreadyConnectedDiskVolumeWithAnotherLun, cdvi.diskVolume.Name, cdvi.lun, lunforLun ) );
										}
									}
									else
									{
										// An explicit LUN is reserved in lunAll, so a later volume
										// cannot take it. For example, with lunAll {0,1}, a
										// request for 1 raises ErrorLunAlreadyExist.
										if ( -1 != cdvi.lun )
										{
											if ( !lunAll.Contains( cdvi.lun ) )
											{
												lunAll.Add( cdvi.lun );
											}
											else
											{
												ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
																			DLevel.ERROR, string.Format( Resources.ErrorLunAlreadyExist, cdvi.diskVolume.Name, cdvi.lun ) );
												throw new OperationException( string.Format( Resources.ErrorLunAlreadyExist, cdvi.diskVolume.Name, cdvi.lun ) );
											}
										}
										// Mapping waits for a second pass, so every explicit LUN
										// is reserved before AutoSelectNumber picks numbers for
										// the -1 requests.
										cdviAll.Add( cdvi );
									}
								}

								string targetAddedSGName = "\"" + sgName + "\"";
								foreach ( var cdvi in cdviAll )
								{
									int hluNumber = 0;
									if ( -1 == cdvi.lun )
									{
										// AutoSelectNumber receives lunAll by ref and picks the
										// number for volumes that did not request one.
										hluNumber = AutoSelectNumber( ref lunAll );
									}
									else
									{
										hluNumber = cdvi.lun;
									}
									//NaviCLIの変更対応
									string naviseceCommandVolumeFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -addhlu -gname " + targetAddedSGName + " -hlu " + hluNumber + " -alu " + cdvi.diskVolume.Number;
									string naviseccliCommandVolumeFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -addhlu -gname " + targetAddedSGName + " -hlu " + hluNumber + " -alu " + cdvi.diskVolume.Number;
									// addhlu maps the array LUN (diskVolume.Number) to the chosen
									// host LUN in the quoted group.
									output = ExecuteCmd(naviseceCommand, naviseceCommandVolumeFull, naviseccliCommandVolumeFull);
									diskVolumeInfo addedInfo = new diskVolumeInfo();
									addedInfo.diskVolume = cdvi.diskVolume;
									addedInfo.lun = hluNumber;
									cdviAllAfterConnect.Add( addedInfo );
								}

								//NaviCLIの変更対応
								string naviseceCommandClientFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -connecthost -host " + hostName + " -gname " + targetAddedSGName + " -o";
								string naviseccliCommandClientFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " storagegroup -connecthost -host " + hostName + " -gname " + targetAddedSGName + " -o";
								// The host is connected to the group after all of its mappings are
								// added.
								output = ExecuteCmd(naviseceCommand, naviseceCommandClientFull, naviseccliCommandClientFull);
								foreach ( DiskController oneManagerWrap in addingDiskControllerGroup[sgName] )
								{
									foreach ( diskVolumeInfo cdvi in cdviAllAfterConnect )
									{
										// Each controller in the group is linked to each volume
										// with its host LUN. Connect is called only when
										// IsDiskVolumeRelation finds no existing relation in the
										// transaction.
										if ( !IsDiskVolumeRelation( cdvi.diskVolume, oneManagerWrap, cdvi.lun, tran ) )
										{
											diskVolumeDao.Connect( oneManagerWrap, cdvi.diskVolume, cdvi.lun );
											ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
												DLevel.TRACE, string.Format( Resources.TraceConnectedDiskVolumeWithLun, cdvi.diskVolume.Name, oneManagerWrap.Name, cdvi.lun ) );
										}
										else
										{
											ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
												DLevel.TRACE, string.Format( Resources.TraceAlreadyConnectedDiskVolume, cdvi.diskVolume.Name, oneManagerWrap.Name ) );
										}
									}
								}

							}
							// When any host was released, the port list and storage-group data are
							// read again after the changes. The results are passed, with the
							// transaction, to AnalyzeSGData.
							if ( 0 < hostForRelease.Keys.Count )
							{
								var spData = new Dictionary<string, List<string>>();
								//NaviCLIの変更対応
								string naviseceCommandAnalyzeSGDataFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " port -list";
								string naviseccliCommandAnalyzeSGDataFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " port -list";
								output = ExecuteCmd( naviseceCommand, naviseceCommandAnalyzeSGDataFull, naviseccliCommandAnalyzeSGDataFull );
								spData = AnalyzeSPData( output );
								//NaviCLIの変更対応
								string naviseceCommandGetAllFull = naviceeCommand + " -h " + diskArrayWrap.IpAddress + " getall -sg";
								string naviseccliCommandGetAllFull = naviseccliCommand + " -h " + diskArrayWrap.IpAddress + " getall -sg";
								output = ExecuteCmd( naviseceCommand, naviseceCommandGetAllFull, naviseccliCommandGetAllFull );
								AnalyzeSGData( output, diskArrayWrap, spData, tran );
							}
						}
						// Reached only when every array has been processed without an exception.
						tran.Commit();
					}
				}
				catch ( CliErrorException e )
				{
					String errorReason = null;
					// For ErrId 0, the connection is marked invalid and the exception message
					// becomes the reason. For other IDs, the connection is marked invalid only
					// when the output shows the agent is not running, and the reason is the
					// formatted error ID.
					if ( 0 == e.ErrId )
					{
						ManagerStateUpdate( this.Manager, ConnectionStatus.INVALID );
						errorReason = e.Message;
					}
					else
					{
						if ( null != e.Output )
						{
							Boolean agentNotRunning = CheckAgentNotRunnning( e.Output );
							if ( agentNotRunning )
							{
								ManagerStateUpdate( this.Manager, ConnectionStatus.INVALID );
							}
						}
						errorReason = string.Format( Resources.ErrorID, e.ErrId );
					}
					ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
										DLevel.ERROR, string.Format( Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, errorReason ) );
					// Every CLI failure leaves this method as an OperationException, which the
					// outer handler converts again.
					throw new OperationException( string.Format( Resources.ErrorNavicliOperationFailed, errorReason ) );
				}
				ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
											DLevel.TRACE, string.Format( Resources.TraceAddStorage, Resources.End ) );
			}
			catch ( Exception e )
			{
				// The result of ParseException is what the caller sees.
				throw ParseException( this.Name, e );
			}
		}
	}
}
