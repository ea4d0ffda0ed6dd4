/*
 * Detaches a machine's disk volumes and HBAs from IP-SAN storage groups via the navicli/naviseccli
 * command line, then records the disconnects in the configuration database. Worker resolves the
 * machine and host name from the profile and collects HBA-to-volume data with CreateHbaInfo. It
 * matches HBAs to Clarix disk controllers of the manager's arrays, then groups controllers by
 * storage group name. For each group it reads the storage-group listing, removes each volume's HLU
 * and marks the volume disconnected in the database. If no LUN remains, it also disconnects the
 * host and removes its HBAs. All database changes commit in one transaction after the CLI work;
 * CLI failures update the manager's connection state and become OperationException.
 */
using System;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Model;
using dao = ZenvoNor.ConfigurationManagement.Dao;
using cmdb = ZenvoNor.ConfigurationManagement;
using System.Collections.Generic;
using System.Security.Permissions;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
	/// <summary>
	/// RemoveStorage Operation for IP-SAN Storage.
	/// </summary>
	public class RemoveStorage : ClarixProviderBase, IRemoveStorage
	{
		/// <summary>
		/// The profile given at construction; its ComputerSystemProfile TargetID selects the
		/// machine whose storage is removed.
		/// </summary>
		MachineProfile machineProfile;

		public MachineProfile MachineProfile {
			get { return machineProfile; }
		}

		public RemoveStorage(ZenvoNor.Model.Manager manager, ZenvoNor.Model.MachineProfile machineProfile)
			: base(manager, false)
		{
			this.machineProfile = machineProfile;
		}
		
		protected override void Worker () {
			try{
				// Maps each of the manager's disk arrays to the controller/HBA/volume sets found
				// for it; arrays with an empty list end up with nothing to disconnect.
				Dictionary<DiskArray, List<storageInfo>> diskArraylist = new Dictionary<DiskArray, List<storageInfo>>();
				ClarixProviderLog.DebugLog (MethodBase.GetCurrentMethod ().ReflectedType.Name, DLevel.TRACE, string.Format (Resources.TraceRemoveStorage, Resources.Start));
				string result = null;
				try {
				using (cmdb.Transaction tran = cmdb.Cmdb.Default.GetTransaction()) {
	                        dao.DiskArray  diskArrayDao = tran.GetDao<dao.DiskArray>();
        	                        dao.DiskController diskControllerDao = tran.GetDao<dao.DiskController>();
                	                dao.DiskVolume  diskVolumeDao = tran.GetDao<dao.DiskVolume>();
                        	                dao.DiskVolumeDetail diskVolumeDetailDao = tran.GetDao<dao.DiskVolumeDetail>();
                                	dao.Machine machineDao = tran.GetDao<dao.Machine>();
					dao.ServerDefinition serverDao = tran.GetDao<dao.ServerDefinition>();

					// TargetID must be a GUID string; otherwise the Guid constructor throws and
					// the outer catch passes the error to ParseException.
					Guid machineId = new Guid(machineProfile.ComputerSystemProfile.ExtendedParameters["TargetID"]);
					var machine = machineDao.Read(machineId);
					var serverDef = serverDao.Read(machine);

					string hostname = serverDef.HostName;

					List<DiskArray> referenceDiskArrays = new List<DiskArray>();

					//HBAに紐付くLUN/必要ならMachineに紐付くLUNを切断
					Dictionary<Parts, List<diskVolumeInfo>> hbaInfoList = CreateHbaInfo (Manager, machineProfile, ref referenceDiskArrays, tran);

					// A non-empty pending list only raises an Information event listing its
					// entries; removal continues either way.
					if (0 != HBAIsDeletePendingList.Count) {
						NotifyMessage (EventHistoryLevel.Information, string.Format (Resources.TraceDeletePending, Resources.HBA, CreateHBADeletePendingMsg ()));
					}
					if (0 != DiskVolumeIsDeletePendingList.Count) {
						NotifyMessage (EventHistoryLevel.Information, string.Format (Resources.TraceDeletePending, Resources.DiskVolume, CreateDiskVolumeDeletePendingMsg ()));
					}

					// Every array of the manager gets an entry up front, so the later indexer and
					// GetDiskArrayInfo lookups find a key even when no HBA matches.
					var diskArrayListTemp = diskArrayDao.Enumerate(Manager);

					foreach(DiskArray diskArray in diskArrayListTemp){
						diskArraylist.Add(diskArray, new List<storageInfo>());
					}
	
					//diskarray/controller/hbaを特定
					foreach (Parts hba in hbaInfoList.Keys) {
						var diskControllerList = diskControllerDao.Enumerate(hba);
						foreach(DiskController diskControllerTemp in diskControllerList){
		                                                // Controllers whose array is missing or not of the
		                                                // Clarix type are skipped.
		                                                var diskArray = diskArrayDao.Read(diskControllerTemp);
							if(null != diskArray && Resources.Clarix == diskArray.Type){
								foreach(var diskArrayTemp in diskArraylist.Keys){
									Guid guid = diskArrayTemp.ElementId;
                                                                        // Arrays are matched by ElementId rather than by
                                                                        // object identity.
                                                                        if(guid.Equals(diskArray.ElementId)){
										List<diskVolumeInfo> diskvolumelist = new List<diskVolumeInfo>();
										foreach(diskVolumeInfo diskvol in  hbaInfoList[hba]){
											guid = diskArrayTemp.ElementId;
											// Keeps only this HBA's volumes that live on the same
											// array as the controller; each volume's array is read
											// from the database.
											if(guid.Equals(diskArrayDao.Read(diskvol.diskVolume).ElementId)){
												diskvolumelist.Add(diskvol);
											}
										}
										// No volume of this HBA sits on this controller's array,
										// so the controller is left out.
										if(0 == diskvolumelist.Count){
											// HBAAddStorage等から候補のDiskControllerが渡ってくるため、共有のDiskControllerが存在する場合NGとなる。共有のDiskControllerが存在しない場合を正常とする
											ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceNotConnectWithDiskController, diskControllerTemp.Name));					
										} else {
											storageInfo tempinfo;
											tempinfo.diskController = diskControllerTemp;
											tempinfo.parts = hba;
											tempinfo.diskVolumeInfoList = new List<diskVolumeInfo>(diskvolumelist);
											diskArraylist[diskArrayTemp].Add(tempinfo);
											// The break ends the scan of arrays once this
											// controller has been recorded, so a controller/HBA
											// pair is added at most once.
											break;
										}
									}
								}
							}
						}
					}
					string Cmd = null;
					string CmdEncPassword = null;
					string CmdDecPassword = null;

					foreach (DiskArray da in referenceDiskArrays) {
						//diskarray/controller/hbaを特定
	                                         DiskArray DiskArrayRef = GetDiskArrayInfo (da, new List<DiskArray> (diskArraylist.Keys));
						if(null != DiskArrayRef){
							List<storageInfo> storageInfolist = new List<storageInfo>(diskArraylist[DiskArrayRef]);
							if(0 == storageInfolist.Count){
								// HBAAddStorage等から候補のDiskControllerが渡ってくるため、共有のDiskControllerが存在する場合NGとなる。共有のDiskControllerが存在しない場合を正常とする。
								ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceNotDisconnectWithDiskArray, DiskArrayRef.Name));
							} else {
								//diskvol/hbalistを生成
								Dictionary<string,List<DiskController>> diskControllerDictionaryList = new Dictionary<string,List<DiskController>>();
								Dictionary<string,List<diskVolumeInfo>> diskVolumeInfoDictionaryList = new Dictionary<string,List<diskVolumeInfo>>();
								foreach(storageInfo temp in storageInfolist){
									// The storage group name is the controller name up to its last
									// "(". For example, "Grp(A)" gives "Grp". A name without "("
									// makes LastIndexOf return -1 and Substring throw.
									int index = temp.diskController.Name.LastIndexOf("(");
									string controllerName = temp.diskController.Name.Substring(0, index);
									if(false == diskControllerDictionaryList.ContainsKey(controllerName)) {
										List<DiskController> diskControllers = new List<DiskController>();
										diskControllers.Add(temp.diskController);
										diskControllerDictionaryList.Add(controllerName, diskControllers);
										diskVolumeInfoDictionaryList.Add(controllerName, temp.diskVolumeInfoList);
									} else {
										// Controllers and volumes sharing a group name are merged,
										// with duplicates dropped by the name checks, so each
										// storage group is processed once.
										if (false == IsDiskControllerByName(diskControllerDictionaryList[controllerName], temp.diskController)) {
											diskControllerDictionaryList[controllerName].Add(temp.diskController);
										}

										foreach(diskVolumeInfo diskVolumeTemp in temp.diskVolumeInfoList) {
											if (false == IsDiskVoulumeByName(diskVolumeInfoDictionaryList[controllerName], diskVolumeTemp)) {
												diskVolumeInfoDictionaryList[controllerName].Add(diskVolumeTemp);
											}
										}
									}
								}
								// With naviseccli, Cmd embeds the decoded password and
								// CmdDecPassword embeds the stored password, while CmdEncPassword
								// holds the executable name; ExecuteCmd receives all three.
								if(IsNaviseccli(DiskArrayRef)) {
									CmdEncPassword = "naviseccli.exe";
									Cmd = "-User " + DiskArrayRef.UserId + " -Password " + Encoding.Decode(DiskArrayRef.Password) + " -Scope " + DiskArrayRef.Scope;
									CmdDecPassword  = "-User " + DiskArrayRef.UserId + " -Password " + DiskArrayRef.Password + " -Scope " + DiskArrayRef.Scope;
								} else {
									// For navicli no credential prefix is used, so every command
									// starts directly with " -h ".
									CmdEncPassword = "navicli.exe";
                                                                        Cmd = "";
                                                                        CmdDecPassword = "";
								}
								var sgInfoList = new List<sgInfo>();
								string cmd = Cmd + " -h " + DiskArrayRef.IpAddress + " getall -sg";
								string cmdDecpwd = CmdDecPassword + " -h " + DiskArrayRef.IpAddress + " getall -sg";

								// Only this getall -sg output is parsed; later commands overwrite
								// result without reading it.
								result = ExecuteCmd(CmdEncPassword, cmd, cmdDecpwd);

								// SG情報分析
								sgInfoList = GetSGData(result);
								foreach(string controllerName in diskControllerDictionaryList.Keys){
									//sglun/hba
									List<lunInfo> lunInfolist = new List<lunInfo>();
									List<hbaInfo> hbaInfoListTemp = new List<hbaInfo>();
									// The first storage group whose name equals the controller
									// name supplies the LUN and HBA lists. If none matches, both
									// lists stay empty, every volume gets HLU -1, and the
									// all-disconnected test below passes trivially.
									foreach (sgInfo tempSgInfo in sgInfoList) {
										if (controllerName.Equals(tempSgInfo.sg)) {
											lunInfolist = tempSgInfo.lun;
											hbaInfoListTemp = tempSgInfo.hba;
											break;
										}
									}

									// Double quotes keep a group name containing spaces as a
									// single CLI argument.
									string sgName = '"' + controllerName + '"';

									//hlu切断
									List<diskVolumeInfo> removeddiskvolumelist = new List<diskVolumeInfo>();
									foreach (diskVolumeInfo diskVolumeInfoTemp in diskVolumeInfoDictionaryList[controllerName]){
										int hluNumber = 0;
										hluNumber = GetHluNumber(diskVolumeInfoTemp.diskVolume.Number,lunInfolist);
										// An HLU of -1 means the volume has no HLU in this group.
										// It is counted as removed without a CLI call, so its
										// database link is still cleared below.
										if (hluNumber == -1) {
											removeddiskvolumelist.Add(diskVolumeInfoTemp);
											foreach (DiskController controller in diskControllerDictionaryList[controllerName]) {
												// ストレージ情報はDeleteMachine等でIsDeletePending="True"になるため、取得されない。この場合にもHLU切断は必要のため、共有のDiskControllerを判断しない。
												ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod ().ReflectedType.Name, DLevel.TRACE, string.Format (Resources.TraceDuplicateDisconnectedDiskVolume, diskVolumeInfoTemp.diskVolume.Name, controller.Name));
											}
											continue;
										}
										try {
											string CmdRemoveHLU = Cmd + " -h " + DiskArrayRef.IpAddress + " storagegroup -removehlu -gname " + sgName + " -hlu " + hluNumber + " -o";
											string CmdDecPwdRemoveHLU = CmdDecPassword + " -h " + DiskArrayRef.IpAddress + " storagegroup -removehlu -gname " + sgName + " -hlu " + hluNumber + " -o";
											result = ExecuteCmd(CmdEncPassword, CmdRemoveHLU, CmdDecPwdRemoveHLU);
										} catch (CliErrorException e) {
											//HLU/ALU Pair not
											if (66 != e.ErrId) {
												throw e;
											}
											bool result2 = CheckLunAlreadyRemove(e.Output);
											if (false == result2) {
												throw e;
											}
										}
										// Reached after a successful removal or a tolerated error
										// 66.
										removeddiskvolumelist.Add(diskVolumeInfoTemp);
									}
									//hlu切断リスト
									foreach(DiskController tempDiskController in diskControllerDictionaryList[controllerName]) {
										foreach(diskVolumeInfo temp in removeddiskvolumelist){
											// The database link is cut only where
											// IsDiskVolumeRelation reports one, so re-running the
											// removal just logs the already-disconnected case.
											if (IsDiskVolumeRelation(temp.diskVolume,tempDiskController,tran)) {
												DiskVolumeCollection DiskVolumeCollection = new DiskVolumeCollection();
												DiskVolumeCollection.Add(temp.diskVolume);
												diskVolumeDao.Disconnect(tempDiskController, DiskVolumeCollection);
												ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod ().ReflectedType.Name, DLevel.TRACE, string.Format (Resources.TraceDisconnectedDiskVolume, temp.diskVolume.Name, tempDiskController.Name));
											} else {
												ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod ().ReflectedType.Name, DLevel.TRACE, string.Format (Resources.TraceAlreadyDisconnectedDiskVolume, temp.diskVolume.Name, tempDiskController.Name));											
											}
										}
									}
	
									//全部切断済か？
									bool disconnectAlluFlg = true;
									// Every ALU in the group must belong to a removed volume. For
									// example, with ALUs 5 and 7 and only 5 removed, the flag
									// turns false and the host stays connected.
									foreach (lunInfo temp in lunInfolist){
										if(!IsAluNumber(Convert.ToInt32(temp.alu), removeddiskvolumelist)){
											disconnectAlluFlg = false;
											break;
										}
									}
									//全部切っていたら
									if (disconnectAlluFlg) {
										try {
											string CmdDisconnectHost = Cmd + " -h " + DiskArrayRef.IpAddress + " storagegroup -disconnecthost -host " + hostname + " -gname " + sgName + " -o";
											string CmdDecPwdDisconnectHost = CmdDecPassword + " -h " + DiskArrayRef.IpAddress + " storagegroup -disconnecthost -host " + hostname + " -gname " + sgName + " -o";
											result = ExecuteCmd(CmdEncPassword, CmdDisconnectHost, CmdDecPwdDisconnectHost);
											// A successful CLI call shows the manager is
											// reachable, so its state is set to ON.
											ManagerStateUpdate(Manager, ConnectionStatus.ON);
										} catch (CliErrorException e) {
											//host not found
											if (372 != e.ErrId) {
												throw e;
											}
										}
	
										//ハードを切断
										//ハードのすべてのパスを切る
										var hbaRemoveList = new List<string>();
										foreach (hbaInfo hba in hbaInfoListTemp) {
											var wwnn = ToColon(hba.wwnn);
											var wwpn = ToColon(hba.wwpn);
											// SPA、SPBに共通するHBA情報があるため重複させない
											if (false == hbaRemoveList.Contains(wwnn + ":" + wwpn)) {
												hbaRemoveList.Add(wwnn + ":" + wwpn);
												try {
													string CmdRemoveHba = Cmd + " -h " + DiskArrayRef.IpAddress + " port -removeHBA -hbauid " + wwnn + ":" + wwpn + " -o";
													string CmdDecPwdRemoveHba = CmdDecPassword + " -h " + DiskArrayRef.IpAddress + " port -removeHBA -hbauid " + wwnn + ":" + wwpn + " -o";
													result = ExecuteCmd(CmdEncPassword, CmdRemoveHba, CmdDecPwdRemoveHba);
												} catch (CliErrorException e) {
													// Host HBA doesn't exist.
													if (84 != e.ErrId) {
														throw e;
													}
												}
											}
										}
									}
								}
							}
						}
					}

					// Reached only when no exception escaped, so all database disconnects from
					// every group are committed together.
					tran.Commit ();
				}
			} catch(CliErrorException e) {
				string errmes;
				// ErrId 0 marks the manager OFF and reports the exception message as is.
				if(0 == e.ErrId){
					ManagerStateUpdate(Manager, ConnectionStatus.OFF);
					errmes = e.Message;
				} else {
					if (null != e.Output) {
						// For other codes the manager goes OFF only when CheckAgentNotRunnning
						// finds that condition in the output; the report shows just the error
						// number.
						bool isAgentNotRunning = CheckAgentNotRunnning(e.Output);
						if(isAgentNotRunning) {
							ManagerStateUpdate(Manager, ConnectionStatus.OFF);
						}
					}
	                                errmes = string.Format (Resources.ErrorID, e.ErrId);
				}
				ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod ().ReflectedType.Name, DLevel.ERROR, string.Format (Resources.ErrorNavicliOperationFailed, errmes));
				NotifyMessage (EventHistoryLevel.Information, string.Format (Resources.ErrorNavicliOperationFailed, errmes));
				// This OperationException is itself caught by the enclosing catch and passed
				// through ParseException.
				throw new OperationException(string.Format (Resources.ErrorNavicliOperationFailed, errmes));
			}
			ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod ().ReflectedType.Name, DLevel.TRACE, string.Format (Resources.TraceRemoveStorage, Resources.End));
		} catch(Exception e) {
			throw ParseException(this.Name, e);
		}
		}

		//HLU/ALU対応リスト作成構造体
		struct storageInfo {
			public DiskController diskController;
			public Parts parts;
			public List<diskVolumeInfo> diskVolumeInfoList;
		}
	}
}
