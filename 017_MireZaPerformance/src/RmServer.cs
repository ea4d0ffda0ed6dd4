/*
 * Looks up user-facing texts by number in a resource set that is loaded once, then hands each text
 * out through a named static property. The static constructor resolves the resource set for the
 * current UI culture. Every property then calls Str with a fixed integer ID, and Str turns that ID
 * into the resource key. IDs are grouped by range: event-log texts from 1 up, errors and warnings
 * in the 2000s and 3100s, labels and format strings in the 4000s, exception and session texts in
 * the 6000s and 7000s, infrastructure strings from 8000, and script-gathering texts in the 9100s
 * and 9201.
 */
using System;
using System.Net;
using System.Threading;
using System.ServiceModel;
using System.ServiceProcess;
using MireZa.Svif;
using MireZa.UserManagement;
using MireZa.RM.Client;
using System.Diagnostics;
using MireZa.Performance.Utility;

namespace MireZa.Performance
{
	public partial class RmServer {
		/// <summary>
		/// Shared by every property through Str. It is assigned only in the static constructor, so
		/// all lookups for the life of the process read the culture set that was resolved at that
		/// moment.
		/// </summary>
		static System.Resources.ResourceSet rs;

		/// <summary>
		/// The runtime runs a static constructor once, before the first access to any member, so
		/// the first property read loads the resources. A later change to a thread's
		/// CurrentUICulture has no effect on which texts are returned. An exception thrown here
		/// surfaces as a TypeInitializationException on that access and on every later access to
		/// the class.
		/// </summary>
		static RmServer () {
			// The base name must match the embedded resource name in this assembly, which is the
			// namespace plus rm_server. If the resource file or the namespace is renamed without
			// updating this string, every lookup fails.
			System.Resources.ResourceManager rm =
				new System.Resources.ResourceManager (
					"MireZa.Performance.rm_server",
					System.Reflection.Assembly.GetAssembly (
						typeof (RmServer)));

			// createIfNotExists loads the set from the assembly if it is not cached. tryParents
			// walks up the culture chain, for example ja-JP to ja to the neutral resources, until
			// a set is found. The culture used is that of the thread that happened to trigger type
			// initialization.
			rs = rm.GetResourceSet (
				System.Threading.Thread.CurrentThread.CurrentUICulture,
				true, true);
		}

		/// <summary>
		/// Public, so callers can fetch a text by raw ID even when no named property exists for it.
		/// Every property in this class funnels through here.
		/// </summary>
		public static string
		Str (int id)
		{
			// The key is the decimal text of the ID, so Str(2001) reads the entry named "2001".
			// ResourceSet.GetString returns null for an absent key. Because rs holds one culture's
			// set rather than the whole ResourceManager chain, a key missing from that culture is
			// not filled in from a parent culture.
			return rs.GetString (id.ToString ());
		}

		/* EventLog */
		public static string EvtServiceStart {
			// Service lifecycle texts use IDs 1 to 8 in two parallel runs of four: start, stop,
			// pause, continue, then the matching errors four IDs later. For example,
			// EvtServiceStart is 1 and EvtServiceStartError is 5, and EvtServiceContinue is 4 and
			// EvtServiceContinueError is 8.
			get {
				return Str ( 1);
			}
		}
		public static string EvtServiceStop {
			get {
				return Str ( 2);
			}
		}
		public static string EvtServicePause {
			get {
				return Str ( 3);
			}
		}
		public static string EvtServiceContinue {
			get {
				return Str ( 4);
			}
		}
		public static string EvtServiceStartError {
			get {
				return Str ( 5);
			}
		}
		public static string EvtServiceStopError {
			get {
				return Str ( 6);
			}
		}
		public static string EvtServicePauseError {
			get {
				return Str ( 7);
			}
		}
		public static string EvtServiceContinueError {
			get {
				return Str ( 8);
			}
		}
		public static string EvtUserLogout {
			get {
				return Str ( 9);
			}
		}
		public static string EvtNotExistPfmInf {
			get {
				return Str (10);
			}
		}
		public static string EvtCanotGatherData {
			get {
				return Str (11);
			}
		}
		public static string EvtCanotConnectDB {
			get {
				return Str (12);
			}
		}
		public static string EvtCanotUpdateDB {
			get {
				return Str (13);
			}
		}
		public static string EvtCanotInitDB {
			get {
				return Str (14);
			}
		}
		public static string EvtCanotReferDB {
			get {
				return Str (15);
			}
		}
		public static string EvtCanotSaveInitFile {
			get {
				return Str (16);
			}
		}
		public static string EvtCanotReadInitFile {
			get {
				return Str (17);
			}
		}
		public static string EvtCanotLogon {
			get {
				return Str (18);
			}
		}
		public static string EvtCanotAccessServer {
			get {
				return Str (19);
			}
		}
		public static string EvtCannotInitDebug {
			get {
				return Str (20);
			}
		}
		public static string EvtCannotEndDebug {
			get {
				return Str (21);
			}
		}
		public static string EvtLogonUser {
			get {
				return Str (22);
			}
		}
		public static string EvtLogonUnknownUser {
			get {
				return Str (23);
			}
		}
		public static string EvtErrorOnEnd {
			get {
				return Str (24);
			}
		}
		public static string EvtErrorOnError {
			get {
				return Str (25);
			}
		}
		public static string EvtInternalError {
			get {
				return Str (26);
			}
		}
		public static string EvtCannotFindConsole {
			get {
				return Str (27);
			}
		}
		public static string EvtCannotDeleteOldData {
			get {
				return Str (28);
			}
		}
		public static string EvtStopServiceOnSeriousError {
			get {
				return Str (29);
			}
		}
		public static string EvtCanotUserPvm {
			get {
				return Str (30);
			}
		}
		public static string EvtErrorReflectPvm {
			get {
				return Str (31);
			}
		}
		/// <summary>
		/// Threshold texts 32 to 39 form two runs in the same order: group error, server error,
		/// group warning, server warning, then the four recoveries four IDs later. For example, 32
		/// pairs with 36 and 35 pairs with 39.
		/// </summary>
		public static string EvtThresholdServerGroupError {
			get {
				return Str (32);
			}
		}
		public static string EvtThresholdServerError {
			get {
				return Str (33);
			}
		}
		public static string EvtThresholdServerGroupWarning {
			get {
				return Str (34);
			}
		}
		public static string EvtThresholdServerWarning {
			get {
				return Str (35);
			}
		}
		public static string EvtRecoverFromThresholdServerGroupError {
			get {
				return Str (36);
			}
		}
		public static string EvtRecoverFromThresholdServerError {
			get {
				return Str (37);
			}
		}
		public static string EvtRecoverFromThresholdServerGroupWarning {
			get {
				return Str (38);
			}
		}
		public static string EvtRecoverFromThresholdServerWarning {
			get {
				return Str (39);
			}
		}
		public static string EvtNotExistPfmForOs {
			get {
				return Str (40);
			}
		}
		public static string EvtCanotGatherDataForLinux {
			get {
				return Str (41);
			}
		}
		public static string EvtCanotNotifyToPVM {
			get {
				return Str (42);
			}
		}
		public static string EvtIllegalPfmInf {
			get {
				return Str (43);
			}
		}
		public static string EvtReflectPvm {
			get {
				return Str (44);
			}
		}
		public static string EvtUseExistedConnection {
			get {
				return Str (45);
			}
		}
		public static string EvtCannotDisconnect {
			get {
				return Str (46);
			}
		}
		public static string EvtAddServer {
			get {
				return Str (47);
			}
		}
		public static string EvtRemoveServer {
			get {
				return Str (48);
			}
		}
		public static string EvtMoveServer {
			get {
				return Str (49);
			}
		}
		public static string EvtChangeServerSetting {
			get {
				return Str (50);
			}
		}
		public static string EvtComeToAccessError {
			get {
				return Str (51);
			}
		}
		public static string EvtRecoverFromAccessError {
			get {
				return Str (52);
			}
		}
		public static string EvtAddServerGroup {
			get {
				return Str (53);
			}
		}
		public static string EvtRemoveServerGroup {
			get {
				return Str (54);
			}
		}
		public static string EvtChangeServerGroupSetting {
			get {
				return Str (55);
			}
		}
		public static string EvtChangeGatheringSetting {
			get {
				return Str (56);
			}
		}
		public static string EvtChangeThresholdSetting {
			get {
				return Str (57);
			}
		}
		public static string EvtChangeConfigSetting {
			get {
				return Str (58);
			}
		}
		/// <summary>
		/// The IDs in this block are not contiguous. After 58 the sequence resumes at 62, so a new
		/// event text should take an ID checked against the whole class, not just its neighbours.
		/// </summary>
		public static string EvtCannotCalcEnoughData {
			get {
				return Str (62);
			}
		}
		public static string EvtCannotGatherInTime {
			get {
				return Str (63);
			}
		}
		public static string EvtFailedOutputDegubLog {
			get {
				return Str (64);
			}
		}
		public static string EvtNotPVMNodeNotice {
			get {
				return Str (65);
			}
		}
		public static string EvtSSHError {
			get {
				return Str (66);
			}
		}
		public static string EvtDBSizeWarning {
			get {
				return Str (67);
			}
		}
		public static string EvtThresholdNotifyPVM {
			get {
				return Str (68);
			}
		}
		public static string EvtRecoverFromPerformanceInformationError {
			get {
				return Str (69);
			}
		}
		public static string EvtLinuxPerformanceInformationError {
			get {
				return Str (70);
			}
		}
		/// <summary>
		/// This property uses 75 although it sits among 70 to 74. Position in the file does not
		/// imply ID order, and 75 is taken even though the next property reads 71.
		/// </summary>
		public static string EvtWindowsPerformanceInformationError {
			get {
				return Str(75);
			}
		}
		public static string EvtStopServerGathering {
			get {
				return Str (71);
			}
		}
		public static string EvtRestartServerGathering {
			get {
				return Str (72);
			}
		}
		public static string EvtStopServerGroupGathering {
			get {
				return Str (73);
			}
		}
		public static string EvtRestartServerGroupGathering {
			get {
				return Str (74);
			}
		}
		/// <summary>
		/// The error text takes 77 and its recovery, just below, takes 76. The order is the reverse
		/// of the order the two appear in.
		/// </summary>
		public static string EvtDataProviderAccessError {
			get {
				return Str (77);
			}
		}
		public static string EvtDataProviderAccessErrorRecover {
			get {
				return Str (76);
			}
		}
		/// <summary>
		/// The notify-threshold texts 78 to 85 repeat the 32 to 39 layout with an offset of 46. For
		/// example, ThresholdServerGroupError 32 maps to 78, and
		/// RecoverFromThresholdServerGroupError 36 maps to 82.
		/// </summary>
		public static string EvtThresholdServerGroupNotifyError {
			get {
				return Str (78);
			}
		}
		public static string EvtThresholdServerNotifyError {
			get {
				return Str (79);
			}
		}
		public static string EvtThresholdServerGroupNotifyWarning {
			get {
				return Str (80);
			}
		}
		public static string EvtThresholdServerNotifyWarning {
			get {
				return Str (81);
			}
		}
		public static string EvtRecoverFromThresholdServerGroupNotifyError {
			get {
				return Str (82);
			}
		}
		public static string EvtRecoverFromThresholdServerNotifyError {
			get {
				return Str (83);
			}
		}
		public static string EvtRecoverFromThresholdServerGroupNotifyWarning {
			get {
				return Str (84);
			}
		}
		public static string EvtRecoverFromThresholdServerNotifyWarning {
			get {
				return Str (85);
			}
		}

		/// <summary>
		/// ID 86 continues the event-log sequence. The disk-array variant further down takes 87.
		/// </summary>
		public static string EvtCanotGatherByExecutingScript
		{
			get
			{
				return Str(86);
			}
		}

		/* Error, Warning */
		public static string ErrIllegalPortNo {
			// Error and warning texts occupy 2001 to 2088, grouped by tens. 2031 to 2039 cover
			// connection to the other system and its lookups, 2041 to 2045 spans and limits, 2051
			// to 2055 node tree names, 2061 to 2066 network and login, 2071 to 2075 display
			// ranges, and 2081 to 2087 threshold definitions. 2088 is declared far below, under
			// counter information.
			get {
				return Str (2001);
			}
		}
		public static string ErrCanotReadBuiltinPfmXml {
			get {
				return Str (2002);
			}
		}
		public static string ErrCanotReadLinuxPfmXml {
			get {
				return Str (2003);
			}
		}
		public static string ErrRMObjectSingleton {
			get {
				return Str (2004);
			}
		}
		public static string ErrCanotReadOSInf {
			get {
				return Str (2005);
			}
		}
		public static string ErrDisconnectServer {
			get {
				return Str (2006);
			}
		}
		public static string ErrCanotReadEsxPfmXml {
			get {
				return Str (2008);
			}
		}
		public static string ErrCanotReadDataBaseXml {
			get {
				return Str (2009);
			}
		}
		public static string ErrIllegalPfmInfID {
			get {
				return Str (2011);
			}
		}
		public static string ErrIllegadPfmData {
			get {
				return Str (2012);
			}
		}
		public static string ErrTooShortGatheringSpan {
			get {
				return Str (2013);
			}
		}
		public static string ErrCounterInfoNotFound {
			get {
				return Str (2014);
			}
		}
		public static string ErrCannotCollectEsxPerfData {
			get {
				return Str (2015);
			}
		}
		public static string ErrFailedCollectEsxPerfInfoData {
			get {
				return Str (2016);
			}
		}
		public static string ErrTimeoutOccuredGatheringPfmData {
			get {
				return Str (2017);
			}
		}
		public static string ErrHostServerNotExist {
			get {
				return Str (2018);
			}
		}
		public static string ErrHaveNoInfoFromPVM {
			get {
				return Str (2019);
			}
		}
		/// <summary>
		/// 2021 follows 2019, and no property here uses 2020. The same holds for 2007 and 2010
		/// earlier in this block.
		/// </summary>
		public static string ErrMustAdminLogon {
			get {
				return Str (2021);
			}
		}
		public static string ErrCanotConnectPvm {
			get {
				return Str (2031);
			}
		}
		public static string ErrNotExistPvmGroup {
			get {
				return Str (2032);
			}
		}
		public static string ErrCanotMoveServerFromPVM {
			get {
				return Str (2033);
			}
		}
		public static string ErrCanotNotifyAboutNoPVMServer {
			get {
				return Str (2034);
			}
		}
		public static string ErrCanotNotifyAboutNoPVMGroup {
			get {
				return Str (2035);
			}
		}
		public static string ErrNowReflectingPvmResouces {
			get {
				return Str (2036);
			}
		}
		public static string ErrCanotGetIPAddressInfo {
			get {
				return Str (2037);
			}
		}
		public static string ErrCannotGetPowerUsageByIPMI {
			get {
				return Str (2038);
			}
		}
		public static string ErrCannotGetVirtualManager {
			get {
				return Str (2039);
			}
		}
		public static string ErrIllegalGatherSpan {
			get {
				return Str (2041);
			}
		}
		public static string ErrIllegalDeleteSpan {
			get {
				return Str (2042);
			}
		}
		public static string ErrIllegalSavePeriod {
			get {
				return Str (2043);
			}
		}
		public static string ErrNotExistPfmInf {
			get {
				return Str (2044);
			}
		}
		public static string ErrExceedMaxPfmInf {
			get {
				return Str (2045);
			}
		}
		public static string ErrIllegalNodeName {
			get {
				return Str (2051);
			}
		}
		public static string ErrNotExistNodeInLevel {
			get {
				return Str (2052);
			}
		}
		public static string ErrNotExistNode {
			get {
				return Str (2053);
			}
		}
		public static string ErrExistNode {
			get {
				return Str (2054);
			}
		}
		public static string ErrExistPvmGroup {
			get {
				return Str (2055);
			}
		}
		public static string ErrConnectTimeout {
			get {
				return Str (2061);
			}
		}
		public static string ErrLoginTimeout {
			get {
				return Str (2062);
			}
		}
		public static string ErrLoginError {
			get {
				return Str (2063);
			}
		}
		public static string ErrTimeout {
			get {
				return Str (2064);
			}
		}
		public static string ErrIllegalProtocol {
			get {
				return Str (2065);
			}
		}
		public static string ErrCannotResolveHostName {
			get {
				return Str (2066);
			}
		}
		public static string ErrIllegalDisplaySpan {
			get {
				return Str (2071);
			}
		}
		public static string ErrIllegalPlotSpan {
			get {
				return Str (2072);
			}
		}
		public static string ErrIllegalDisplayStartTime {
			get {
				return Str (2073);
			}
		}
		public static string ErrIllegalDisplayEndTime {
			get {
				return Str (2074);
			}
		}
		public static string ErrIllegalNodeLevel {
			get {
				return Str (2075);
			}
		}
		public static string ErrThresholdMethodNotExist {
			get {
				return Str (2081);
			}
		}
		public static string ErrThresholdMethodAlreadyExist {
			get {
				return Str (2082);
			}
		}
		public static string ErrThresholdTargetAlreadyExist {
			get {
				return Str (2083);
			}
		}
		public static string ErrCancelIllegalMethod {
			get {
				return Str (2084);
			}
		}
		public static string ErrCancelIllegalTarget {
			get {
				return Str (2085);
			}
		}
		public static string ErrThresholdTargetNotExist {
			get {
				return Str (2086);
			}
		}
		public static string ErrPfmTitleExist {
			get {
				return Str (2087);
			}
		}

		/* Etc */
		public static string SeriousLevel {
			// General labels start at 4001 and are grouped by tens. 4011 to 4016 are severity and
			// log labels, 4021 to 4023 connection credentials, 4031 to 4036 tree object labels,
			// 4041 to 4047 statistic names, 4051 an address label, 4061 to 4063 server role names,
			// and 4071 to 4076 logging formats.
			get {
				return Str (4001);
			}
		}
		public static string SeriousError {
			get {
				return Str (4011);
			}
		}
		public static string Error {
			get {
				return Str (4012);
			}
		}
		public static string Warning {
			get {
				return Str (4013);
			}
		}
		public static string Information {
			get {
				return Str (4014);
			}
		}
		public static string LogName {
			get {
				return Str (4015);
			}
		}
		public static string Detail {
			get {
				return Str (4016);
			}
		}
		public static string MachineName {
			get {
				return Str (4021);
			}
		}
		public static string UserAccount {
			get {
				return Str (4022);
			}
		}
		public static string Password {
			get {
				return Str (4023);
			}
		}
		public static string Specify {
			get {
				return Str (4031);
			}
		}
		public static string ServerGroupName {
			get {
				return Str (4032);
			}
		}
		public static string ServerName {
			get {
				return Str (4033);
			}
		}
		public static string ServerGroup {
			get {
				return Str (4034);
			}
		}
		public static string Server {
			get {
				return Str (4035);
			}
		}
		public static string Children {
			get {
				return Str (4036);
			}
		}
		public static string Maximum {
			get {
				return Str (4041);
			}
		}
		public static string UpperRange {
			get {
				return Str (4042);
			}
		}
		public static string Average {
			get {
				return Str (4043);
			}
		}
		public static string LowerRange {
			get {
				return Str (4044);
			}
		}
		public static string Minimum {
			get {
				return Str (4045);
			}
		}
		public static string WeightAverage {
			get {
				return Str (4046);
			}
		}
		public static string Summation {
			get {
				return Str (4047);
			}
		}
		public static string IPAddress {
			get {
				return Str (4051);
			}
		}
		public static string SystemProvisioningServerName {
			get {
				return Str (4061);
			}
		}
		public static string SystemMonitorServerName {
			get {
				return Str (4062);
			}
		}
		public static string RootName {
			get {
				return Str (4063);
			}
		}
		/// <summary>
		/// The logging formats pair a trace and a non-trace variant for errors (4072 and 4073) and
		/// for warnings (4074 and 4075). Information has only the non-trace form, 4076. The
		/// placeholder layout of each format lives in the resource text, not in code.
		/// </summary>
		public static string LoggingTimeFormatString {
			get {
				return Str (4071);
			}
		}
		public static string LoggingErrorMessageTraceFormatString {
			get {
				return Str (4072);
			}
		}
		public static string LoggingErrorMessageFormatString {
			get {
				return Str (4073);
			}
		}
		public static string LoggingWarningMessageTraceFormatString {
			get {
				return Str (4074);
			}
		}
		public static string LoggingWarningMessageFormatString {
			get {
				return Str (4075);
			}
		}
		public static string LoggingInfoMessageFormatString {
			get {
				return Str (4076);
			}
		}

		/* Exp */
		public static string FailedToAccessDataProvider {
			// The 6000s hold texts used when building exception messages: 6001 is an access
			// failure, and 6002 and 6003 are names substituted into such messages.
			get {
				return Str (6001);
			}
		}
		public static string SystemProvisioning {
			get {
				return Str (6002);
			}
		}
		public static string PhysicalMachine {
			get {
				return Str (6003);
			}
		}
		/// <summary>
		/// The 7000 range holds session and host texts. The upper-case names follow a different
		/// naming convention from the rest of the class, but they resolve through Str like every
		/// other property.
		/// </summary>
		public static string XEN_UNKNOWN_ERROR {
			get {
				return Str (7000);
			}
		}

		public static string SESSION_AUTHENTICATION_FAILED {
			get {
				return Str (7001);
			}
		}
		public static string SESSION_INVALID {
			get {
				return Str (7002);
			}
		}
		public static string SESSION_NOT_REGISTERED {
			get {
				return Str (7003);
			}
		}
		public static string HOST_IS_SLAVE {
			get {
				return Str (7006);
			}
		}
		/// <summary>
		/// 7004 is declared between 7006 and 7005. Within this range, as elsewhere, IDs are not
		/// kept in declaration order.
		/// </summary>
		public static string ErrCannotCollectXenPerfData
		{
			get
			{
				return Str(7004);
			}
		}

		public static string ErrMachineNotLive {
			get {
				return Str (7005);
			}
		}
		public static string ErrHostIsNotLive {
			get {
				return Str (7007);
			}
		}

		/* PVMインフラ(仮想ビュー)情報文字列 */
		/* App_configフォルダ配下のメッセージIDが(8000以上)で始まる情報は、*/
		/* PVM仮想ビューから取得した情報のため、マルチ言語処理を行っては    */
		/* ならず、値は固定であるので変更しないこと。                     　              */
		public static string PvmThreHighLoadMethNameString
		{
			// IDs from 8000 go through the same culture-resolved set and the same fallback as
			// every other ID. Keeping these values unchanged across languages therefore depends
			// entirely on the resource files, since Str treats them no differently.
			get
			{
				return Str(8000);
			}
		}
		public static string PvmThreLowLoadMethNameString
		{
			get
			{
				return Str(8001);
			}
		}
		public static string PvmPerInfoCPUString
		{
			get
			{
				return Str(8002);
			}
		}
		public static string PvmHardwareStatusReady
		{
			get
			{
				return Str(8003);
			}
		}
		public static string PvmHardwareStatusFaulted
		{
			get
			{
				return Str(8004);
			}
		}
		public static string PvmHardwareStatusDegraded
		{
			get
			{
				return Str(8005);
			}
		}
		public static string PvmServerStatusUnknown
		{
			get
			{
				return Str(8006);
			}
		}
		public static string PvmServerCpuNum
		{
			get
			{
				return Str(8007);
			}
		}
		public static string PvmServerCpuClock 
		{
			get
			{
				return Str(8008);
			}
		}
		public static string PvmServerCpuType 
		{
			get
			{
				return Str(8009);
			}
		}
		public static string PvmServerKind 
		{
			get
			{
				return Str(8010);
			}
		}
		public static string PvmPowerStatus 
		{
			get
			{
				return Str(8011);
			}
		}
		public static string PvmHardwareStatus 
		{
			get
			{
				return Str(8012);
			}
		}
		public static string PvmOperatingSystemStatus 
		{
			get
			{
				return Str(8013);
			}
		}
		public static string PvmPhysicalServer
		{
			get
			{
				return Str(8014);
			}
		}
		public static string PvmVirtualMachine 
		{
			get
			{
				return Str(8015);
			}
		}
		public static string PvmPowerStatusSuspend 
		{
			get
			{
				return Str(8016);
			}
		}
		public static string PvmVMServerName 
		{
			get
			{
				return Str(8017);
			}
		}
		public static string PvmVMSType 
		{
			get
			{
				return Str(8018);
			}
		}
		public static string PvmCpuClockUnit 
		{
			get
			{
				return Str(8019);
			}
		}
		public static string VMSEsxName 
		{
			get
			{
				return Str(8020);
			}
		}
		public static string VMSXenName 
		{
			get
			{
				return Str(8021);
			}
		}
		public static string VMSHyperVName
		{
			get
			{
				return Str(8022);
			}
		}
		/// <summary>
		/// VMSKvmName uses 8025 and is declared before 8023 and 8024. The virtualization-product
		/// names are 8020, 8021, 8022 and 8025.
		/// </summary>
		public static string VMSKvmName
		{
			get
			{
				return Str(8025);
			}
		}
		public static string PvmServerStatusCollection 
		{
			get
			{
				return Str(8023);
			}
		}
		public static string OSUnknown 
		{
			get
			{
				return Str(8024);
			}
		}
		/// <summary>
		/// 8026 and 8027 are a memory-size label and its unit, paralleling the CPU clock label 8008
		/// and its unit 8019.
		/// </summary>
		public static string PvmServerMemorySize
		{
			get
			{
				return Str(8026);
			}
		}
		public static string PvmMemorySizeUnit
		{
			get
			{
				return Str(8027);
			}
		}
		/* App_configフォルダ配下のメッセージIDが(8000以上)で始まる情報は、*/
		/* PVM仮想ビューから取得した情報のため、マルチ言語処理を行っては    */
		/* ならず、値は固定であるので変更しないこと。                     　              */
		/* サーバグループ監視状態 */
		public static string PvmGroupMonitoringEnable
		{
			// 8031 to 8035 describe group monitoring state and execution status. They sit under
			// the same fixed-value rule stated for the 8000 range.
			get
			{
				return Str(8031);
			}
		}
		public static string PvmGroupMonitoringDisable
		{
			get
			{
				return Str(8032);
			}
		}
		public static string PvmExecuteStatus
		{
			get
			{
				return Str(8033);
			}
		}
		public static string PvmExecuteStatusInProcess
		{
			get
			{
				return Str(8034);
			}
		}
		public static string PvmExecuteStatusAbort
		{
			get
			{
				return Str(8035);
			}
		}
		/* 情報区分 */
		public static string LowerWarning
		{
			// 8041 to 8044 name the four threshold categories: lower warning, lower error, upper
			// warning and upper error, in that ID order.
			get
			{
				return Str(8041);
			}
		}
		public static string LowerError
		{
			get
			{
				return Str(8042);
			}
		}
		public static string UpperWarning
		{
			get
			{
				return Str(8043);
			}
		}
		public static string UpperError
		{
			get
			{
				return Str(8044);
			}
		}
		/* それ以外 */
		public static string SystemProvisioningThreMethodName
		{
			// 8061 stands apart from the 8000-range groups above. Its value falls under the same
			// fixed-value rule, because that rule is keyed on the ID range.
			get
			{
				return Str(8061);
			}
		}

		/* Physical Management System information */
		public static string ErrCannotGetPartsInformation
		{
			// This error text takes 8071, inside the range marked above as fixed, whereas other
			// error texts use the 2000s or 3100s.
			get
			{
				return Str(8071);
			}
		}

		/* Counter information */
		public static string ErrCannotGetCounterInformation
		{
			// 2088 continues the 2001 to 2087 error sequence, whose previous member is
			// ErrPfmTitleExist at 2087.
			get
			{
				return Str(2088);
			}
		}

		/* Disk Array */
		public static string EvtCanotGatherByExecutingScriptForDiskArray
		{
			// 87 follows the script-gathering event text at 86 and covers the disk-array case.
			get
			{
				return Str(87);
			}
		}

		/* Script gathering message */
		public static string ErrIllegadScriptOutput
		{
			// Script-gathering texts take 9101 to 9114. These include output and error-code
			// labels, access-method names, timeout and missing-output errors, variable errors, and
			// message labels.
			get
			{
				return Str(9101);
			}
		}
		public static string ScriptOutput
		{
			get
			{
				return Str(9102);
			}
		}
		public static string ErrorCode
		{
			get
			{
				return Str(9103);
			}
		}
		public static string WindowsSSHAccess
		{
			get
			{
				return Str(9104);
			}
		}
		public static string ErrNoMetricOutput
		{
			get
			{
				return Str(9105);
			}
		}
		public static string ErrExecuteScripTimeout
		{
			get
			{
				return Str(9106);
			}
		}
		/// <summary>
		/// 9107 is the disk-array counterpart of 9105, in the same way that event 87 pairs with 86.
		/// </summary>
		public static string ErrNoMetricOutputForDiskArray
		{
			get
			{
				return Str(9107);
			}
		}
		public static string ErrCustomVariableNotDefined
		{
			get
			{
				return Str(9108);
			}
		}
		public static string ErrNotReflectedMachine
		{
			get
			{
				return Str(9109);
			}
		}
		public static string ErrInvalidBuiltinVariable
		{
			get
			{
				return Str(9110);
			}
		}
		public static string ErrShowErrorCodeMsg
		{
			get
			{
				return Str(9111);
			}
		}
		/// <summary>
		/// 9112 to 9114 are labels rather than errors, so callers may combine them into longer
		/// messages.
		/// </summary>
		public static string MsgNode
		{
			get
			{
				return Str(9112);
			}
		}
		public static string MsgPerformance
		{
			get
			{
				return Str(9113);
			}
		}
		public static string MsgDetailRefernce
		{
			get
			{
				return Str(9114);
			}
		}
		/// <summary>
		/// 90 and 91 separate custom and built-in gathering failures for the same host type.
		/// </summary>
		public static string EvtCanotGatherESXCustomPfmInfData
		{
			get
			{
				return Str(90);
			}
		}
		public static string EvtCanotGatherESXBuiltInPfmInfData
		{
			get
			{
				return Str(91);
			}
		}
		/// <summary>
		/// 9201 starts a separate hundred from the 9100 script block, though it is another
		/// access-method name like 9104.
		/// </summary>
		public static string WindowsWMIAccess
		{
			get
			{
				return Str(9201);
			}
		}
		/// <summary>
		/// Disk-array and volume threshold texts 93 to 108 use four runs of four with fixed
		/// offsets. Crossings are 93 to 96, recoveries add 4 (97 to 100), notifies add 8 (101 to
		/// 104), and notify recoveries add 12 (105 to 108). For example, DiskArrayError 93 maps to
		/// 97, 101 and 105.
		/// </summary>
		public static string EvtThresholdDiskArrayError
		{
			get
			{
				return Str(93);
			}
		}
		public static string EvtThresholdDiskVolumeError
		{
			get
			{
				return Str(94);
			}
		}
		public static string EvtThresholdDiskArrayWarning
		{
			get
			{
				return Str(95);
			}
		}
		public static string EvtThresholdDiskVolumeWarning
		{
			get
			{
				return Str(96);
			}
		}
		public static string EvtRecoverFromThresholdDiskArrayError
		{
			get
			{
				return Str(97);
			}
		}
		public static string EvtRecoverFromThresholdDiskVolumeError
		{
			get
			{
				return Str(98);
			}
		}
		public static string EvtRecoverFromThresholdDiskArrayWarning
		{
			get
			{
				return Str(99);
			}
		}
		public static string EvtRecoverFromThresholdDiskVolumeWarning
		{
			get
			{
				return Str(100);
			}
		}
		public static string EvtThresholdDiskArrayNotifyError
		{
			get
			{
				return Str(101);
			}
		}
		public static string EvtThresholdDiskVolumeNotifyError
		{
			get
			{
				return Str(102);
			}
		}
		public static string EvtThresholdDiskArrayNotifyWarning
		{
			get
			{
				return Str(103);
			}
		}
		public static string EvtThresholdDiskVolumeNotifyWarning
		{
			get
			{
				return Str(104);
			}
		}
		public static string EvtRecoverFromThresholdDiskArrayNotifyError
		{
			get
			{
				return Str(105);
			}
		}
		public static string EvtRecoverFromThresholdDiskVolumeNotifyError
		{
			get
			{
				return Str(106);
			}
		}
		public static string EvtRecoverFromThresholdDiskArrayNotifyWarning
		{
			get
			{
				return Str(107);
			}
		}
		public static string EvtRecoverFromThresholdDiskVolumeNotifyWarning
		{
			get
			{
				return Str(108);
			}
		}
		/// <summary>
		/// 109 closes the disk-array block. The reflection texts just below then drop back to 88
		/// and 89.
		/// </summary>
		public static string EvtDiskArrayRecoverFromPerformanceInformationError
		{
			get
			{
				return Str(109);
			}
		}
		public static string EvtErrorReflectPvmGroupInfo
		{
			get
			{
				return Str(88);
			}
		}
		public static string EvtErrorReflectPvmDiskArrayinfo
		{
			get
			{
				return Str(89);
			}
		}
		/// <summary>
		/// 110 to 113 pair an error with its recovery, first for local scripts and then for remote
		/// ones.
		/// </summary>
		public static string EvtLocalScriptPerformanceError
		{
			get
			{
				return Str(110);
			}
		}
		public static string EvtLocalScriptRecoverFromPerformanceError
		{
			get
			{
				return Str(111);
			}
		}
		public static string EvtRemoteScriptPerformanceError
		{
			get
			{
				return Str(112);
			}
		}
		public static string EvtRemoteScriptRecoverFromPerformanceError
		{
			get
			{
				return Str(113);
			}
		}
		/// <summary>
		/// 114 sits in the event-log range although the name has no Evt prefix.
		/// </summary>
		public static string ReadSSHEncodeSettingWarning
		{
			get
			{
				return Str(114);
			}
		}
		/// <summary>
		/// 115 to 117 cover resource-pool reflection and information errors, with 117 the recovery
		/// of 116.
		/// </summary>
		public static string EvtErrorReflectResourcePoolGroupInfo
		{
			get
			{
				return Str(115);
			}
		}
		public static string EvtResourcePoolPerformanceInformationError
		{
			get
			{
				return Str(116);
			}
		}
		public static string EvtResourcePoolRecoverFromPerformanceInformationError
		{
			get
			{
				return Str(117);
			}
		}
		/// <summary>
		/// Resource-pool threshold texts 118 to 125 are ordered differently from the disk-array
		/// block. Each error or warning is followed by its notify form, then the recovery and its
		/// notify form: 118, 119, 120, 121 for error and 122 to 125 for warning. Offsets from the
		/// other threshold blocks therefore do not apply here.
		/// </summary>
		public static string EvtThresholdResourcePoolError
		{
			get
			{
				return Str(118);
			}
		}
		public static string EvtThresholdResourcePoolNotifyError
		{
			get
			{
				return Str(119);
			}
		}
		public static string EvtRecoverFromThresholdResourcePoolError
		{
			get
			{
				return Str(120);
			}
		}
		public static string EvtRecoverFromThresholdResourcePoolNotifyError
		{
			get
			{
				return Str(121);
			}
		}
		public static string EvtThresholdResourcePoolWarning
		{
			get
			{
				return Str(122);
			}
		}
		public static string EvtThresholdResourcePoolNotifyWarning
		{
			get
			{
				return Str(123);
			}
		}
		public static string EvtRecoverFromThresholdResourcePoolWarning
		{
			get
			{
				return Str(124);
			}
		}
		public static string EvtRecoverFromThresholdResourcePoolNotifyWarning
		{
			get
			{
				return Str(125);
			}
		}
		/// <summary>
		/// 4037 extends the 4031 to 4036 tree-label group with a resource-pool group label.
		/// </summary>
		public static string ResourcePoolGroupName
		{
			get
			{
				return Str(4037);
			}
		}

		// 「リフレクションできなかったサーバグループ ID:%0」
		public static string ErrReflectServerGroup
		{
			// The 3100 range covers only reflection and data-provider failures. 3101 to 3103 each
			// take one ID argument in the resource text, according to the comments above them.
			get
			{
				return Str(3101);
			}
		}

		// 「リフレクションできなかったディスクアレイ ID:%0」
		public static string ErrReflectDiakArray
		{
			get
			{
				return Str(3102);
			}
		}

		// 「リフレクションできなかったリソースプール ID:%0」
		public static string ErrReflectResourcePool
		{
			get
			{
				return Str(3103);
			}
		}

		// 「リソーステーブルの構成情報の取得に失敗しました。」
		public static string ErrFailedGetResourceTypeSetting
		{
			get
			{
				return Str(3104);
			}
		}

		// 「指定ターゲットに対するDataProviderのインスタンス生成に失敗しました。」
		public static string ErrFailedCreatDataProvider
		{
			get
			{
				return Str(3105);
			}
		}

		// 「リフレクションで使用するXMLファイルの取得に失敗しました。」
		public static string ErrCanotReadReflectionSettingXml
		{
			get
			{
				return Str(3106);
			}
		}

		// 「指定されたリソースプールのパフォーマンス情報取得に失敗しました。」
		public static string ErrFailedGetResourcePoolPerfData
		{
			// 3107 is the last ID in the 3100 run. A new text of this kind would take 3108 once
			// that is checked against the resource file.
			get
			{
				return Str(3107);
			}
		}
	}
}
