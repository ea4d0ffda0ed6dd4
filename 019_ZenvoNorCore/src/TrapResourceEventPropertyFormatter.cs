/*
 * Builds a display string for an SNMP trap event. For each configured source name, it picks a
 * value from the trap, the event data or the machine, optionally cuts it down with a regular
 * expression, and passes the collected values to string.Format in source order. GetFormattedString
 * is the entry point; the get* helpers each read one field and route it through
 * modifyStringByRegex, which keeps the first capture group or the whole match. A failure reading
 * one source becomes an empty string only when the property being built is LogMessage or Message;
 * otherwise it is rethrown, as are format errors. All members are static and the class keeps no
 * state between calls.
 */
using System;
using SystemProvisioning;
using System.Collections.Generic;
using System.Text;
using PlugInBase;
using ZenvoNor.Model;
using System.Net;
using System.Text.RegularExpressions;

namespace ZenvoNor.Core
{
    // SNMPトラップのイベントデータを書式整形する機能を提供します。
    // このクラスは変換方法を限定した書式整形だけに用いる機能を提供します。
    internal class TrapResourceEventPropertyFormatter
    {
        // 出力するプロパティ名です。
        private const String TRAPPROPERTYNAME_ENTERPRISE = "Enterprise";
        /// <summary>
        /// Each name is compared by exact, case-sensitive string equality with source.Value in the
        /// switch below, so a source spelled differently adds no value.
        /// </summary>
        private const String TRAPPROPERTYNAME_AGENTADDRESS = "AgentAddress";
        private const String TRAPPROPERTYNAME_SOURCEADDRESS = "SourceAddress";
        private const String TRAPPROPERTYNAME_TIMESTAMP = "TimeStamp";
        private const String TRAPPROPERTYNAME_COMMUNITY = "Community";
        private const String TRAPPROPERTYNAME_SPECIFICTRAP = "SpecificTrap";
        private const String TRAPPROPERTYNAME_GENERICTRAP = "GenericTrap";
        private const String TRAPPROPERTYNAME_VARIABLEBINDINGS = "VariableBindings";

        /// <summary>
        /// Names whose values come from the event data carried in PropertyFormatData rather than
        /// from the SNMPTrap object.
        /// </summary>
        private const String EVENTDATA_EVENTID = "EventId";
        private const String EVENTDATA_EVENTNAME = "EventName";
        private const String EVENTDATA_CATEGORY = "Category";
        private const String EVENTDATA_LOGMESSAGE = "LogMessage";

        /// <summary>
        /// The dots are part of the literal names matched in the switch; no property path is
        /// walked. Guid and Uuid both read fData.Machine directly, while IpAddress reads
        /// fData.IpAddress.
        /// </summary>
        private const String MACHINEPROPERTYNAME_GUID = "Machine.Guid";
        private const String MACHINEPROPERTYNAME_UUID = "Machine.Uuid";
        private const String MACHINEPROPERTYNAME_IPADDRESS = "Machine.IpAddress";
        private const String MACHINEPROPERTYNAME_NAME = "Machine.Name";
        private const String MACHINEPROPERTYNAME_LOCATION = "Machine.Location";

        // 指定された書式指定文字列に、ソースの並び順で取得した値を埋め込んで書式整形を実行します。
        // 整形文字列は、引数 fStr に指定します。

        internal static string GetFormattedString(string fStr, //format 
                                                PropertyFormatData fData, //Event Data 
                                                List<REVendorSpecificDataSourceParameter> sources, //format param
                                                string propertyName) //異常時ログで利用したい
        {
            EventManagerLog.DebugLog("TREPF.GetFormattedString", DLevel.TEST, "FormatString:" + fStr);
            try
            {
                //Source配列
                List<Object> dst = new List<Object>();

                // Each recognised source appends exactly one element to dst, so its position among
                // the recognised sources becomes its {n} index in fStr. For example, sources
                // [Enterprise, Community] make {0} the enterprise and {1} the community. A source
                // whose Value matches no case appends nothing, so every later value moves down one
                // index.
                foreach (REVendorSpecificDataSourceParameter source in sources)
                {
                    try
                    {
                        switch (source.Value)
                        {
                            case TRAPPROPERTYNAME_ENTERPRISE:
                                dst.Add(getEnterprise(fData.TrimmedArgs, source));
                                break;

                            case TRAPPROPERTYNAME_AGENTADDRESS:
                                dst.Add(getAgentAddress(fData.TrimmedArgs, source));
                                break;

                            case TRAPPROPERTYNAME_SOURCEADDRESS:
                                dst.Add(getSourceAddress(fData.TrimmedArgs, source));
                                break;
                            case TRAPPROPERTYNAME_TIMESTAMP:
                                dst.Add(getTimeStamp(fData.TrimmedArgs, source));
                                break;

                            case TRAPPROPERTYNAME_SPECIFICTRAP:
                                dst.Add(getSpecificTrap(fData.TrimmedArgs, source));
                                break;

                            case TRAPPROPERTYNAME_GENERICTRAP:
                                dst.Add(getGenericTrap(fData.TrimmedArgs, source));
                                break;

                            case TRAPPROPERTYNAME_VARIABLEBINDINGS:
                                dst.Add(getVariableBindings(fData.TrimmedArgs, source, fData.Encoding));
                                break;

                            case TRAPPROPERTYNAME_COMMUNITY:
                                dst.Add(getCommunity(fData.TrimmedArgs, source));
                                break;

                            case EVENTDATA_EVENTID:
                                dst.Add(getEventId(fData.EventId, source));
                                break;
                            case EVENTDATA_EVENTNAME:
                                dst.Add(getEventName(fData.EventName, source));
                                break;
                            case EVENTDATA_CATEGORY:
                                // Category is appended as the object itself without regex editing,
                                // so any format specifier in fStr applies to its own type.
                                EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + fData.Category.ToString());
                                dst.Add(fData.Category);
                                break;
                            case EVENTDATA_LOGMESSAGE:
                                dst.Add(getLogMessage(fData.LogMessage, source));
                                break;

                            //ここから下はEventアイテムで参照可能なプロパティ
                            case MACHINEPROPERTYNAME_GUID:
                                // Identifier and Uuid are likewise appended as objects with no
                                // regex step, unlike the other machine properties.
                                EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + fData.Machine.Identifier.ToString());
                                dst.Add(fData.Machine.Identifier);
                                break;
                            case MACHINEPROPERTYNAME_UUID:
                                EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + fData.Machine.Uuid.ToString());
                                dst.Add(fData.Machine.Uuid);
                                break;
                            case MACHINEPROPERTYNAME_IPADDRESS:
                                // The IP address comes from the event data's own IpAddress field,
                                // not from the Machine object used by the neighbouring cases.
                                dst.Add(getIpAddress(fData.IpAddress, source));
                                break;
                            case MACHINEPROPERTYNAME_NAME:
                                dst.Add(getMachineName(fData.Machine.Name, source));
                                break;
                            case MACHINEPROPERTYNAME_LOCATION:
                                dst.Add(getLocation(fData.Machine, source));
                                break;
                        }
                    }
                    catch
                    {
                        //LogMessage変数のパース失敗時は空文字列を設定する。
                        if (propertyName == EVENTDATA_LOGMESSAGE || propertyName == "Message")
                        {
                            // Appending an empty string in place of the failed value keeps every
                            // later value at the index fStr expects.
                            dst.Add(string.Empty);
                            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "Exception occurred at reading parameter of " + propertyName + ", source name: " + source.Value + ". Set empty string.");
                            continue;
                        }
                        else
                        {
                            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "Exception occurred at reading parameter of " + propertyName + ", source name: " + source.Value + ". Rethrow exception.");
                            // For any other property, the exception from this source ends the
                            // whole call. A FormatException rethrown here is caught by the outer
                            // handler and logged as an invalid format string.
                            throw;
                        }
                    }
                }

                object[] format = dst.ToArray();
                // string.Format throws FormatException if fStr is malformed or refers to an index
                // at or beyond dst's length. For example, with two sources, "{2}" fails.
                return string.Format(fStr, format);

            }
            catch (FormatException fe)
            {
                //ここで起きた例外は、パースが通った後に起きる例外なので書式整形に失敗したと考えられる
                EventManagerLog.DebugLog("TREPF.GetFormattedString", DLevel.FAULT, "Invalid format string:" + fStr);
                // This handler also receives FormatException from Convert.ToInt32 or
                // Convert.ToUInt64 rethrown by the inner loop, so the preceding log line does not
                // always mean fStr itself is malformed.
                EventManagerLog.ExceptionLog("TREPF.GetFormattedString", DLevel.FAULT, fe);
                throw;
            }
        }

        private static string getEnterprise(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            string dst = modifyStringByRegex(args.Enterprise, source);
            EventManagerLog.DebugLog("TREPF.TrapEnterprise", DLevel.TEST, "return:" + dst);
            return dst;
        }

        private static string getAgentAddress(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            // The address is turned into its string form before the regex runs, so a pattern can
            // pick out parts of it as text.
            string dst = modifyStringByRegex(args.AgentAddress.ToString(), source);
            EventManagerLog.DebugLog("TREPF.TrapAgentAddress", DLevel.TEST, "return:" + dst);
            return dst;
        }
        private static string getSourceAddress(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            string dst = modifyStringByRegex(args.SourceAddress.ToString(), source);
            EventManagerLog.DebugLog("TREPF.TrapSourceAddress", DLevel.TEST, "return:" + dst);
            return dst;
        }
        private static UInt64 getTimeStamp(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            // The regex result must parse as an unsigned 64-bit number. For example, timestamp
            // 123456 with regex ^(\d{3}) gives "123", then 123. A result with non-digits makes
            // Convert throw FormatException.
            UInt64 dst = Convert.ToUInt64(modifyStringByRegex(args.Timestamp.ToString(), source));
            EventManagerLog.DebugLog("TREPF.TrapTimeStamp", DLevel.TEST, "return:" + dst.ToString());
            return dst;
        }
        private static int getSpecificTrap(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            // Same pattern as the timestamp, but parsed as a signed 32-bit int, so the returned
            // value stays numeric for numeric format specifiers.
            int dst = Convert.ToInt32(modifyStringByRegex(args.SpecificTrap.ToString(), source));
            EventManagerLog.DebugLog("TREPF.TrapSpecificTrap", DLevel.TEST, "return:" + dst.ToString());
            return dst;
        }
        private static int getGenericTrap(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            int dst = Convert.ToInt32(modifyStringByRegex(args.GenericTrap.ToString(), source));
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + dst.ToString());
            return dst;
        }
        private static object getVariableBindings(SNMPTrap args, REVendorSpecificDataSourceParameter source, System.Text.Encoding enc)
        {
            // The value is looked up first by source.Oid and then by source.Index. A null entry
            // yields an empty string without regex editing. The type tests then run in order, and
            // each numeric branch returns a number of its original width.
            if (args.SnmpVarBindList[source.Oid][source.Index] == null)
            {
                return "";
            }
            else if (args.SnmpVarBindList[source.Oid][source.Index] is Int32)
            {
                // Numeric values go through their string form so the regex can cut digits, and are
                // then parsed back. A pattern that leaves non-digit text makes Convert throw, and
                // the caller's catch decides what happens next.
                int dst = Convert.ToInt32(modifyStringByRegex(args.SnmpVarBindList[source.Oid][source.Index].ToString(), source));
                EventManagerLog.DebugLog("TREPF.TrapVariableBindings", DLevel.TEST, "return(int):" + dst.ToString());
                return dst;
            }
            else if (args.SnmpVarBindList[source.Oid][source.Index] is UInt32)
            {
                UInt32 dst = Convert.ToUInt32(modifyStringByRegex(args.SnmpVarBindList[source.Oid][source.Index].ToString(), source));
                EventManagerLog.DebugLog("TREPF.TrapVariableBindings", DLevel.TEST, "return(int):" + dst.ToString());
                return dst;
            }
            else if (args.SnmpVarBindList[source.Oid][source.Index] is UInt64)
            {
                UInt64 dst = Convert.ToUInt64(modifyStringByRegex(args.SnmpVarBindList[source.Oid][source.Index].ToString(), source));
                EventManagerLog.DebugLog("TREPF.TrapVariableBindings", DLevel.TEST, "return(int):" + dst.ToString());
                return dst;
            }
            else if (args.SnmpVarBindList[source.Oid][source.Index] is IPAddress)
            {
                // An IPAddress value is returned as text, not as an IPAddress object, after regex
                // editing.
                String dst = modifyStringByRegex(args.SnmpVarBindList[source.Oid][source.Index].ToString(), source);
                EventManagerLog.DebugLog("TREPF.TrapVariableBindings", DLevel.TEST, "return(string):" + dst);
                return dst;
            }
            else if (args.SnmpVarBindList[source.Oid][source.Index] is String)
            {
                String dst = modifyStringByRegex(args.SnmpVarBindList[source.Oid][source.Index].ToString(), source);
                EventManagerLog.DebugLog("TREPF.TrapVariableBindings", DLevel.TEST, "return(string):" + dst);
                return dst;
            }
            else
            {
                //バイト列の値は指定されたエンコーディングで文字列に変換する。
                string tmp = enc.GetString((byte[])args.SnmpVarBindList[source.Oid][source.Index]);
                // A value that matches none of the earlier types is cast to byte[] on the previous
                // line. Any other type throws InvalidCastException there, which reaches the
                // caller's catch. The bytes are decoded with the event's Encoding before the regex
                // runs.
                String dst = modifyStringByRegex(tmp, source);
                EventManagerLog.DebugLog("TREPF.TrapVariableBindings", DLevel.TEST, "return(string):" + dst);
                return dst;
            }
        }

        private static String getCommunity(SNMPTrap args, REVendorSpecificDataSourceParameter source)
        {
            // Community is already text, so it is edited by the regex directly with no conversion.
            string dst = modifyStringByRegex(args.Community, source);
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + dst.ToString());
            return dst;
        }

        private static String getEventId(String eventId, REVendorSpecificDataSourceParameter source)
        {
            // The event id is kept as a string after editing, unlike the numeric trap fields, so
            // it is not parsed.
            string dst = modifyStringByRegex(eventId, source);
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + dst.ToString());
            return dst;
        }

        private static String getEventName(String eventName, REVendorSpecificDataSourceParameter source)
        {
            string dst = modifyStringByRegex(eventName, source);
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + dst.ToString());
            return dst;
        }

        private static String getLogMessage(String logMessage, REVendorSpecificDataSourceParameter source)
        {
            // This is the value used for the LogMessage source name. Its failure handling in the
            // caller depends on the propertyName being built, not on this source.
            string dst = modifyStringByRegex(logMessage, source);
            EventManagerLog.DebugLog("TREPF.TrapEnterprise", DLevel.TEST, "return:" + dst);
            return dst;
        }

        //↓ここから下Eventアイテムで参照可能なプロパティ

        private static string getIpAddress(String ipAddress, REVendorSpecificDataSourceParameter source)
        {
            string dst = modifyStringByRegex(ipAddress, source);
            // The log records the input before regex editing, not the returned value.
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + ipAddress);
            return dst;
        }

        private static string getMachineName(String machineName, REVendorSpecificDataSourceParameter source)
        {
            string dst = modifyStringByRegex(machineName, source);
            // As with the IP address, the logged value is the name before regex editing.
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + machineName);
            return dst;
        }

        private static string getLocation(Machine machine, REVendorSpecificDataSourceParameter source)
        {
            string dst = modifyStringByRegex(machine.Location, source);
            // The log records the unedited Location, while the edited value is returned.
            EventManagerLog.DebugLog("TREPF.TrapGenericTrap", DLevel.TEST, "return:" + machine.Location.ToString());
            return dst;
        }

        /// <summary>
        /// 文字列を正規表現で編集可能にするメソッド。
        /// </summary>
        /// <param name="str">編集前の文字列</param>
        /// <param name="source">正規表現式を持つソース定義</param>
        /// <returns>編集後の文字列</returns>
        private static String modifyStringByRegex(String str, REVendorSpecificDataSourceParameter source)
        {
            EventManagerLog.DebugLog("TREPF.modifyString", DLevel.TEST, "called.");

            String dst = str;
            // An empty pattern returns the input unchanged and constructs no Regex.
            if (source.Regex != "")
            {
                // A new Regex is built on every call with default options, so matching is
                // case-sensitive and only the first match is used.
                Regex rg = new Regex(source.Regex);
                Match match = rg.Match(dst);
                // When nothing matches, the original string is returned unchanged rather than an
                // empty one. For example, "ifIndex=42" with pattern x(\d) stays "ifIndex=42".
                if (match.Success)
                {
                    // Groups always includes group 0, the whole match, so a count above 1 means
                    // the pattern has at least one capture group. Only group 1 is used. For
                    // example, "ifIndex=42" with =(\d+) gives "42", and with \d+ it also gives
                    // "42", via the whole match.
                    if (match.Groups.Count > 1)
                    {
                        // If group 1 is optional and did not take part in the match, its Value is
                        // an empty string, which is returned.
                        dst = match.Groups[1].Value;
                    }
                    else
                    {
                        dst = match.Value;
                    }
                }
            }
            EventManagerLog.DebugLog("TREPF.modifyString", DLevel.TEST, "end. return:" + dst);
            return dst;
        }
    }
}
