/*
 * Turns a received SNMP trap into a ResourceEvent according to one vendor's rule set.
 * MakeResourceEvent drives the flow in this order: it trims the trap's variable-binding OIDs,
 * checks that every OID the rules need is present, optionally resolves the sending machine from
 * the configuration database, formats the event ID and looks it up in the event definitions, then
 * formats the log message and message. When no machine matching is configured, it also formats a
 * device location and storage node. Each formatted value comes from
 * TrapResourceEventPropertyFormatter through a PropertyFormatData object that collects results as
 * the steps run, so later steps see earlier ones. Any failure along the way yields null instead of
 * an event.
 */
using System;
using SystemProvisioning;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZenvoNor.Core;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Core
{
    using DataAccess = ZenvoNor.ConfigurationManagement.Dao;

    // ベンダ固有ルール
    class VendorSpecificRule
    {
        /// <summary>
        /// Compared with matchCmdbData in specifyMachine to choose how the trap's formatted text is
        /// looked up in the configuration database.
        /// </summary>
        private const string PARAMATTR_IP = "IP"; // IPアドレス（緊急通報だとシャーシのIPアドレス）
        private const string PARAMATTR_UUID = "UUID"; // UUID（緊急通報だとシャーシのUUID）
        private const string PARAMATTR_GUID = "GUID"; // GUID（バックボーンマネージャのGUID）
        private const string PARAMATTR_LOCATION = "LOCATION"; // Location

        /// <summary>
        /// Formatting rules keyed by property name. MakeResourceEvent always reads EventId and
        /// LogMessage, plus Message or the event's MessageReference, and reads DeviceLocation when
        /// no machine matching is configured. A missing key throws KeyNotFoundException, which
        /// MakeResourceEvent turns into null.
        /// </summary>
        private Dictionary<string, REVendorSpecificDataSource> sources;
        private string enterprise;
        /// <summary>
        /// Number of trailing arcs trimOid strips from each variable-binding OID before any rule
        /// parameter is looked up.
        /// </summary>
        private int oidTrimNumber;
        private System.Text.Encoding encoding;
        /// <summary>
        /// The three machine-matching settings. The sending machine is resolved only when all three
        /// are non-null. Device location and node are resolved only when all three are null.
        /// </summary>
        private string matchCmdbData;
        private string matchFormatString;
        private List<REVendorSpecificDataSourceParameter> matchParamList;
        /// <summary>
        /// Event definitions keyed by the formatted event ID; a trap whose ID is not a key produces
        /// no event.
        /// </summary>
        private Dictionary<string, TrapEventDefinition> eventList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sources">ベンダ固有ルールの定義</param>
        /// <param name="enterprise">エンタープライズ</param>
        /// <param name="oidTrimNumber">OID切り上げ数</param>
        /// <param name="encoding">文字コード</param>
        internal VendorSpecificRule(Dictionary<string, REVendorSpecificDataSource> sources, string enterprise, int oidTrimNumber, System.Text.Encoding encoding, Dictionary<string, TrapEventDefinition> eventList,
                                    string matchCmdbData, string matchFormatString, List<REVendorSpecificDataSourceParameter> matchParamList)
        {
            this.sources = sources;
            this.enterprise = enterprise;
            this.oidTrimNumber = oidTrimNumber;
            this.encoding = encoding;
            this.eventList = eventList;
            this.matchCmdbData = matchCmdbData;
            this.matchFormatString = matchFormatString;
            this.matchParamList = matchParamList;
        }

        /// <summary>
        /// リソースイベント作成
        /// </summary>
        /// <param name="args">SNMPトラップ情報</param>
        /// <returns>リソースイベント（作成に失敗した場合はnull）</returns>
        internal ResourceEvent MakeResourceEvent(SNMPTrap args)
        {
            // Every exception in the steps below is logged and turned into a null result,
            // including a missing sources key, a malformed UUID or duplicate trimmed OIDs.
            try
            {
                PropertyFormatData formatData = new PropertyFormatData();

                // Trimming must run first because rule parameter OIDs are matched against the
                // trimmed keys. The trap passed in is modified in place.
                formatData.TrimmedArgs = getTrimmedArgs(args);
                formatData.Encoding = encoding;

                // ベンダ固有ルールのOIDパラメータと一致することの確認
                if (!hasOid1(formatData.TrimmedArgs))
                {
                    EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.INFO, "[1] Trap does not exist oids rule definition required.");
                    // Returning here keeps the formatting steps from indexing a binding that does
                    // not exist.
                    return null;
                }

                // Machine stays null unless matching is configured and succeeds; the target
                // identifier built below depends on it.
                formatData.Machine = null;
                if (matchCmdbData != null && matchFormatString != null && matchParamList != null)
                {
                    // A lookup that finds zero machines, or several by location, returns null, and
                    // the trap is dropped.
                    formatData.Machine = specifyMachine(formatData, matchCmdbData, matchFormatString, matchParamList);
                    if (formatData.Machine == null)
                    {
                        EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.DEBUG, "No machine matches. return null.");
                        return null;
                    }

                    formatData.IpAddress = getMachineIpAddress(formatData.Machine);
                    // getMachineIpAddress signals a missing server definition or monitoring
                    // address with an empty string, not null.
                    if (formatData.IpAddress == "")
                    {
                        EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.DEBUG, "No IP Address set at this machine(" + formatData.Machine.Identifier + "). return null.");
                        return null;
                    }
                }

                // At this point formatData carries the trimmed bindings and the encoding, plus the
                // machine and IP address when they were matched.
                formatData.EventId = getEventId(formatData);
                if (!eventList.ContainsKey(formatData.EventId))
                {
                    EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.DEBUG, "Event ID of this trap(" + formatData.EventId + ") is not defined. return null.");
                    return null;
                }

                formatData.EventName = eventList[formatData.EventId].Message;
                formatData.Category = eventList[formatData.EventId].Category;
                // MessageReference, when set, names the sources entry used for the message in
                // place of the default Message entry.
                formatData.MessageReference = eventList[formatData.EventId].MessageReference;

                // Uses the same key choice as getMessage, so the message's OIDs are verified
                // before it is formatted.
                if (!hasOid2(formatData.TrimmedArgs, (string.IsNullOrEmpty(formatData.MessageReference) ? "Message" : formatData.MessageReference)))
                {
                    EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.INFO, "[2] Trap does not oids rule definition required.");
                    return null;
                }

                // Stored in formatData before the message is formatted; it also becomes the text
                // of the target identifier.
                formatData.LogMessage = getLogMessage(formatData);
                string message = getMessage(formatData);
                
                string deviceLocation = null;
                ModelBase deviceNode = null;
                // Runs only when no machine matching is configured at all. With a partial
                // configuration, both the machine and the device stay null.
                if (matchCmdbData == null && matchFormatString == null && matchParamList == null)
                {
                    deviceLocation = TranslateDeviceLocation(getDeviceLocation(formatData));
                    if (eventList[formatData.EventId].HasNodeIdentifier)
                    {
                        // Node lookup takes the translated location, which for a known disk array
                        // is that array's main IP address.
                        deviceNode = specifyDeviceNode(formatData, deviceLocation, eventList[formatData.EventId]);
                    }
                }

                // リソースイベント
                ResourceEvent eventInfo = new ResourceEvent();

                eventInfo.ProviderId = EventHistoryProviderIdType.SNMPEventLogService.ToString();

                eventInfo.Category = formatData.Category;

                // リソースターゲット情報
                if (formatData.Machine != null)
                {
                    // A resolved machine adds its identifier and UUID to the target; otherwise
                    // only the log message identifies it.
                    eventInfo.Target = new SNMPTargetIdentifier(formatData.LogMessage, formatData.Machine.Identifier, formatData.Machine.Uuid);
                }
                else
                {
                    eventInfo.Target = new SNMPTargetIdentifier(formatData.LogMessage);
                }

                // 対象装置
                eventInfo.TargetDevice = deviceLocation == null ? null :
                    new SNMPTargetDeviceIdentifier(deviceLocation, deviceNode);

                // 詳細情報
                eventInfo.Detail = new ResourceEventDetail();

                // Severity comes from the event definition. A numeric value outside the Severity
                // enum falls back to minor.
                if (Enum.IsDefined(typeof(Severity), eventList[formatData.EventId].Severity))
                {
                    eventInfo.Detail.Severity = eventList[formatData.EventId].Severity;
                }
                else
                {
                    eventInfo.Detail.Severity = Severity.minor;
                    EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.INFO, "Specified severity is not defined.");
                }

                eventInfo.Detail.Id = formatData.EventId;
                eventInfo.Detail.Messages = message;
                // Event time is the trap's own occurrence time, not the time it was processed.
                eventInfo.Detail.Time = formatData.TrimmedArgs.OccurredDate;

                EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.DEBUG, "Resource event is made successfully.");
                return eventInfo;
            }
            catch (Exception ex)
            {
                EventManagerLog.ExceptionLog("VSR.MakeResourceEvent", DLevel.INFO, ex);
                EventManagerLog.DebugLog("VSR.MakeResourceEvent", DLevel.INFO, "Fail in making resource event. return null.");
                return null;
            }
        }

        /// <summary>
        /// マシンに設定されているIPアドレスの取得
        /// </summary>
        /// <param name="machine">マシン情報</param>
        /// <returns>IPアドレス</returns>
        private string getMachineIpAddress(Machine machine)
        {
            // Empty string is the not-found result that MakeResourceEvent checks for.
            string ret = "";

            // The transaction is disposed on every return path, including the early returns inside
            // the block.
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // Two-step lookup: machine to server definition, then server definition to its
                // monitoring IP address. A gap at either step yields the empty string.
                var serverDao = transaction.GetDao<DataAccess.ServerDefinition>();

                // マシンからサーバ定義情報を取得する
                ServerDefinition server = serverDao.Read(machine);
                if (server == null)
                {
                    EventManagerLog.DebugLog("VSR.getMachineIpAddress", DLevel.INFO, "Specified machine(" + machine.Identifier + ") does not related to Server Definition.");
                    return ret;
                }

                DataAccess.IpAddressDefinition ipDao = transaction.GetDao<DataAccess.IpAddressDefinition>();

                // サーバ定義情報から監視IPアドレス定義情報を取得する
                IpAddressDefinition ipAddressDefinition = ipDao.GetMonitoring(server);
                if (ipAddressDefinition == null)
                {
                    EventManagerLog.DebugLog("VSR.getMachineIpAddress", DLevel.INFO, "Specified machine(" + machine.Identifier + ") does not related to IpAddressDefinition via Server Definition.");
                    return ret;
                }

                ret = ipAddressDefinition.IpAddress.ToString();
            }
            
            return ret;
        }

        /// <summary>
        /// OID存在確認（第１引数使用時）
        /// </summary>
        /// <param name="args">SNMPトラップ情報</param>
        /// <returns>存在の可否</returns>
        private bool hasOid1(SNMPTrap args)
        {
            // Only the EventId, LogMessage and DeviceLocation entries are checked here. The
            // message entry depends on the event definition, so hasOid2 checks it later.
            foreach (string key in sources.Keys)
            {
                if (key.Equals("EventId") ||
                    key.Equals("LogMessage") ||
                    key.Equals("DeviceLocation"))
                {
                    foreach (REVendorSpecificDataSourceParameter param in sources[key].ParamList)
                    {
                        // A parameter with an empty OID refers to no variable binding and needs no
                        // check.
                        if (param.Oid != "")
                        {
                            if (!args.SnmpVarBindList.ContainsKey(param.Oid))
                            {
                                EventManagerLog.DebugLog("VSR.hasOid1", DLevel.DEBUG, "Trap variable bindings does not contain specified oid : " + param.Oid);
                                return false;
                            }
                            // Index is zero-based into the values bound to that OID, so with two
                            // values an index of 2 fails.
                            if (param.Index >= args.SnmpVarBindList[param.Oid].Count)
                            {
                                EventManagerLog.DebugLog("VSR.hasOid1", DLevel.DEBUG, "Trap variable bindings does not contain specified index : oid=" + param.Oid + " ValueCount=" + args.SnmpVarBindList[param.Oid].Count + " index=" + param.Index);
                                return false;
                            }
                        }
                    }
                }
            }

            EventManagerLog.DebugLog("VSR.hasOid1", DLevel.DEBUG, "Trap contains all specified oid.");
            return true;
        }

        /// <summary>
        /// OID存在確認（第２引数使用時）
        /// </summary>
        /// <param name="args">SNMPトラップ情報</param>
        /// <param name="propName">プロパティ名</param>
        /// <returns>存在の可否</returns>
        private bool hasOid2(SNMPTrap args, string propName)
        {
            // Unlike hasOid1, checks only one named entry. A name absent from sources throws,
            // which MakeResourceEvent turns into null.
            foreach (REVendorSpecificDataSourceParameter param in sources[propName].ParamList)
            {
                if (param.Oid != "")
                {
                    if (!args.SnmpVarBindList.ContainsKey(param.Oid))
                    {
                        EventManagerLog.DebugLog("VSR.hasOid2", DLevel.DEBUG, "Trap variable bindings does not contain specified oid : " + param.Oid);
                        return false;
                    }
                    if (param.Index >= args.SnmpVarBindList[param.Oid].Count)
                    {
                        EventManagerLog.DebugLog("VSR.hasOid2", DLevel.DEBUG, "Trap variable bindings does not contain specified index : oid=" + param.Oid + " ValueCount=" + args.SnmpVarBindList[param.Oid].Count + " index=" + param.Index);
                        return false;
                    }
                }
            }

            EventManagerLog.DebugLog("VSR.hasOid2", DLevel.DEBUG, "Trap contains all specified oid.");
            return true;
        }

        /// <summary>
        /// メッセージを取得する。
        /// </summary>
        /// <param name="fData">整形に必要なデータ</param>
        /// <returns>メッセージ</returns>
        private string getMessage(PropertyFormatData fData)
        {
            EventManagerLog.DebugLog("VSR.getMessage", DLevel.DEBUG, "called.");

            // Must match the key hasOid2 checked in MakeResourceEvent, so the message reads only
            // bindings that were verified.
            string defkey = "Message";
            if (!String.IsNullOrEmpty(fData.MessageReference))
            {
                defkey = fData.MessageReference;
            }

            var reVSprop = sources[defkey];
            return TrapResourceEventPropertyFormatter.GetFormattedString(reVSprop.FormatString, fData, reVSprop.ParamList, "Message");
        }

        /// <summary>
        /// イベントＩＤを取得
        /// </summary>
        /// <param name="fData">整形に必要なデータ</param>
        /// <returns>イベントＩＤ</returns>
        private string getEventId(PropertyFormatData fData)
        {
            EventManagerLog.DebugLog("VSR.getEventId", DLevel.DEBUG, "called.");

            // The result becomes the key into eventList, so it has to reproduce a defined event ID
            // exactly.
            var reVSprop = sources["EventId"];            
            return TrapResourceEventPropertyFormatter.GetFormattedString(reVSprop.FormatString, fData, reVSprop.ParamList, "EventId");
        }

        /// <summary>
        /// ログメッセージを取得
        /// </summary>
        /// <param name="fData">整形に必要なデータ</param>
        /// <returns>ログメッセージ</returns>
        private string getLogMessage(PropertyFormatData fData)
        {
            EventManagerLog.DebugLog("VSR.getLogMessage", DLevel.DEBUG, "called.");

            var reVSprop = sources["LogMessage"];            
            return TrapResourceEventPropertyFormatter.GetFormattedString(reVSprop.FormatString, fData, reVSprop.ParamList, "LogMessage");
        }

        /// <summary>
        /// 対象装置を取得
        /// </summary>
        /// <param name="fData">整形に必要なデータ</param>
        /// <returns>対象装置</returns>
        private string getDeviceLocation(PropertyFormatData fData)
        {
            EventManagerLog.DebugLog("VSR.getDeviceLocation", DLevel.DEBUG, "called.");

            // The result is passed through TranslateDeviceLocation before MakeResourceEvent uses
            // it.
            var reVSprop = sources["DeviceLocation"];            
            return TrapResourceEventPropertyFormatter.GetFormattedString(reVSprop.FormatString, fData, reVSprop.ParamList, "DeviceLocation");
        }

        /// <summary>
        /// OIDが切り上げられた、VarbindListを取得する。
        /// </summary>
        /// <param name="args">SNMPトラップ情報</param>
        /// <returns>変更後のSNMPトラップ情報</returns>
        private SNMPTrap getTrimmedArgs(SNMPTrap args)
        {
            EventManagerLog.DebugLog("VSR.getTrimmedArgs", DLevel.DEBUG, "called.");

            // A new dictionary is built so that keys can be rewritten; the value lists are the
            // same objects, not copies.
            Dictionary<string, List<Object>> newVarBindList = new Dictionary<string, List<Object>>();
            foreach (KeyValuePair<string, List<Object>> col in args.SnmpVarBindList)
            {
                newVarBindList.Add(trimOid(col.Key), col.Value);
            }

            // The caller's trap object now holds the trimmed keys, and the same object is
            // returned.
            args.SnmpVarBindList = newVarBindList;

            return args;
        }

        /// <summary>
        /// OIDを切り上げる。
        /// </summary>
        /// <param name="rawOid">OID</param>
        /// <returns>切り上げられたOID</returns>
        private string trimOid(string rawOid)
        {
            EventManagerLog.DebugLog("VSR.trimOid", DLevel.DEBUG, "called. param:" + rawOid);

            // 切り上げるべきでないOIDを確認する
            if (rawOid.Equals("1.3.6.1.2.1.1.3.0") || 
                rawOid.Equals("1.3.6.1.6.3.1.1.4.1.0") || 
                rawOid.Equals("1.3.6.1.6.3.1.1.4.3.0") || 
                rawOid.Equals("1.3.6.1.3.1057.1"))
            {
                // These four OIDs are kept whole whatever the trim number, so rules can address
                // them in full form.
                return rawOid;
            }

            string[] oidParams = rawOid.Split(new char[] { '.' }); 
            StringBuilder trimmedOidParamsBuilder = new StringBuilder();
            // cutpoint is the index of the last arc kept. Example: 1.2.3.4.5 with a trim number of
            // 2 has 5 arcs, so cutpoint is 5-2-1=2 and the result is 1.2.3. A trim number of 0
            // returns the OID unchanged. A trim number equal to or greater than the arc count
            // makes cutpoint negative, and the indexing below throws.
            int cutpoint = oidParams.Length - this.oidTrimNumber - 1;
            for (int i = 0; i < cutpoint; i++)
            {
                trimmedOidParamsBuilder.Append(oidParams[i]);
                trimmedOidParamsBuilder.Append(".");
            }
            // The last kept arc is appended without a trailing dot.
            trimmedOidParamsBuilder.Append(oidParams[cutpoint]);

            EventManagerLog.DebugLog("VSR.trimOid", DLevel.DEBUG, "end. return:" + trimmedOidParamsBuilder.ToString());

            return trimmedOidParamsBuilder.ToString();
        }

        /// <summary>
        /// コンフィグレーション管理から特定の参照先文字列を包含しているレコードを抽出し、対象マシンを判定する。
        /// </summary>
        /// <param name="fData">データ</param>
        /// <param name="cmdbData">CMDB情報マッチング形式</param>
        /// <param name="fStr">書式文字列</param>
        /// <param name="matchParamList">REVendorSpecificDataSourceParameter情報</param>
        /// <returns>特定されたマシン情報</returns>
        private Machine specifyMachine(PropertyFormatData fData, string cmdbData, string fStr, List<REVendorSpecificDataSourceParameter> matchParamList)
        {
            // 検索文字列の取得
            string checkString = TrapResourceEventPropertyFormatter.GetFormattedString(fStr, fData, matchParamList, string.Empty);

            // Stays null unless a branch below finds a single machine; a matchCmdbData value other
            // than IP, UUID or LOCATION leaves it null.
            Machine machine = null;

            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var machineDao = transaction.GetDao<DataAccess.Machine>();

                // The formatted text is passed to the lookup as it stands.
                if (cmdbData == PARAMATTR_IP)
                {
                    machine = machineDao.ReadRelatedToServerDefinitionByIpAddress(checkString);
                }
                else if (cmdbData == PARAMATTR_UUID)
                {
                    // The formatted text must parse as a GUID; otherwise the Guid constructor
                    // throws FormatException and MakeResourceEvent returns null.
                    byte[] mid = (new Guid(checkString)).ToByteArray();
                    // SQLServerで比較する際の配列を作成する

                    machine = machineDao.ReadRelatedToServerDefinitionByUuid(Utility.CreateUuidList(mid));
                }
                else if (cmdbData == PARAMATTR_LOCATION)
                {
                    var machineList = new List<Machine>(machineDao.EnumerateRelatedToServerDefinitionByLocation(checkString));

                    // Location must identify exactly one machine. Several matches are reported to
                    // the operation log, and each candidate is written to the debug log; no
                    // machine is chosen.
                    if (machineList.Count != 0)
                    {
                        if (1 < machineList.Count)
                        {
                            EventManagerLog.OperationLog(fData.TrimmedArgs, string.Format(SNMPTrapReceiver.Resource.CannotDetermineMachine, checkString, machineList.Count),
                                EventHistoryProviderIdType.SNMPEventLogService, EventHistoryLevel.None);

                            EventManagerLog.DebugLog("VSR.specifyMachine", DLevel.WARN, machineList.Count.ToString() + " machines are detected. Check following machines' location.");
                            foreach (Machine m in machineList)
                            {
                                EventManagerLog.DebugLog("VSR.specifyMachine", DLevel.WARN, "machine with Uuid:" + m.Uuid + " Name:" + m.Name + " Location:" + m.Location);
                            }
                        }
                        else
                        {
                            machine = machineList[0];
                        }
                    }
                }
                if (machine == null)
                {
                    // Logs the search text and match mode whenever no machine was determined,
                    // whichever branch failed.
                    EventManagerLog.DebugLog("VSR.specifyMachine", DLevel.INFO, "check string:" + checkString + " match:" + cmdbData);
                }
            }

            return machine;
        }

        private string TranslateDeviceLocation(string deviceLocation)
        {
            IPAddress targetIP;
            if( !IPAddress.TryParse( deviceLocation, out targetIP ) )
            {
                return deviceLocation;
            }

            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var diskArrayDao = transaction.GetDao<DataAccess.DiskArray>();

                // The first array in enumeration order that matches wins.
                foreach (DiskArray diskArray in diskArrayDao.Enumerate())
                {
                    if (diskArray.IpAddress != null)
                    {
                        if (diskArray.IpAddress.Equals(targetIP))
                        {
                            return diskArray.IpAddress.ToString();
                        }

                        if (diskArray.ExtendedParameters.ContainsKey("ControllerIPAddress"))
                        {
                            // Entries are compared as exact strings after splitting on commas, so
                            // an entry with surrounding spaces never matches.
                            string[] ctlIpList = diskArray.ExtendedParameters["ControllerIPAddress"].Split(new char[] { ',' });
                            if (ctlIpList.Any(x => targetIP.ToString().Equals(x)))
                            {
                                return diskArray.IpAddress.ToString();
                            }
                        }
                    }
                }
            }
            return deviceLocation;
        }

        /// <summary>
        /// Finds the disk volume or storage pool the trap names, on the disk array at the given
        /// location. It returns null when the location is not an IP address, when no array has that
        /// address, or when the node type is neither DiskVolume nor StoragePool. Otherwise it
        /// returns the matching node; if the identifier cannot be determined or matched, it returns
        /// a new empty node of the requested type.
        /// </summary>
        private ModelBase specifyDeviceNode(PropertyFormatData fData, string deviceLocation, TrapEventDefinition evtDef)
        {
            IPAddress locationIP;
            if( !IPAddress.TryParse( deviceLocation, out locationIP ) )
            {
                return null;
            }
            using ( var transaction = Cmdb.Default.GetTransaction() )
            {
                var diskArrayDao = transaction.GetDao<DataAccess.DiskArray>();
                DiskArray diskArray = null;
                // Only the first array enumerated for the address is used.
                foreach( var da in diskArrayDao.Enumerate( locationIP ) )
                {
                    diskArray = da;
                    break;
                }
                if( diskArray == null )
                {
                    return null;
                }

                //ソース候補ID（ディスクボリュームマネージャNo または ストレージプールマネージャNo）
                object sourceLocation = null;
                // A format or parse failure is swallowed and leaves sourceLocation null, which
                // leads to an empty node rather than an exception.
                try
                {
                    var sourceID = TrapResourceEventPropertyFormatter.GetFormattedString(
                        evtDef.NodeIdentifierFormat, fData, evtDef.NodeIdentifierParams, string.Empty );
                    switch ( evtDef.CmdbData )
                    {
                        // Example: 1A becomes 26 under IDHEX, and 26 under IDDEC is also 26; both
                        // are then compared as the text 26.
                        case "IDHEX":   //装置認識名が16進数のID. 
                            sourceLocation= Convert.ToInt32( sourceID, 16 );
                            break;
                        case "IDDEC":   //装置認識名が10進数のID. 
                            sourceLocation = Convert.ToInt32( sourceID );
                            break;
                        // Any other CmdbData keeps the formatted text. Only the exact value NAME
                        // compares it with node names; other values compare it with numbers or
                        // pool IDs as text.
                        default:        //装置認識名が"NAME"
                            sourceLocation = sourceID;
                            break;
                    }
                }
                catch
                {
                    EventManagerLog.DebugLog("VSR.specifyDeviceNode", DLevel.INFO, "can not use <NodeInformation>" );
                }

                if( evtDef.NodeType == ElementType.DiskVolume )
                {
                    if (sourceLocation == null)
                    {
                        // An empty DiskVolume, not null, is returned for a known node type whose
                        // identifier could not be determined.
                        return new DiskVolume();
                    }

                    var diskVolumeDao = transaction.GetDao<DataAccess.DiskVolume>();
                    foreach ( DiskVolume diskVolume in diskVolumeDao.Enumerate( diskArray ) )
                    {
                        // NAME mode compares names; any other mode compares the volume number as
                        // text with sourceLocation as text.
                        if (evtDef.CmdbData == "NAME" && diskVolume.Name == (string)sourceLocation)
                        {
                            return diskVolume;
                        }
                        else if (evtDef.CmdbData != "NAME" && diskVolume.Number.ToString() == sourceLocation.ToString() )
                        {
                            return diskVolume;
                        }
                    }
                    EventManagerLog.DebugLog("VSR.specifyDeviceNode", DLevel.DEBUG, "target disk volume not found. input: " + sourceLocation.ToString() );
                    return new DiskVolume();
                }
                else if( evtDef.NodeType == ElementType.StoragePool )
                {
                    if (sourceLocation == null)
                    {
                        return new StoragePool();
                    }

                    var storagePoolDao = transaction.GetDao<DataAccess.StoragePool>();
                    foreach ( StoragePool storagePool in storagePoolDao.Enumerate( diskArray ) )
                    {
                        // Pool IDs are compared as text with the identifier's text form, e.g. 26
                        // after an IDHEX value of 1A.
                        if (evtDef.CmdbData == "NAME" && storagePool.Name == (string)sourceLocation)
                        {
                            return storagePool;
                        }
                        else if (evtDef.CmdbData != "NAME" && storagePool.PoolId == sourceLocation.ToString() )
                        {
                            return storagePool;
                        }
                    }
                    EventManagerLog.DebugLog("VSR.specifyDeviceNode", DLevel.DEBUG, "target storagepool not found. input: " + sourceLocation.ToString() );
                    return new StoragePool();
                }
            }
            // Reached only for node types other than DiskVolume and StoragePool.
            return null;
        }
    }
}
