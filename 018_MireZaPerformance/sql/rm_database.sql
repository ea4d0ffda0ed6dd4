-- The resource monitor database (default name rmpfm, see rm_database.xml): the tables and
-- stored procedures that the service (017) and the performance data tool (015) use.
-- Run it once against the empty database named in the database setting.

-- Accounts the service connects to the monitored servers with (user names and passwords as
-- encrypted bytes; no user name, as a group made from PVM without an account has, is NULL).
CREATE TABLE RM_ConnectionSetting (
	ConnectionID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	WindowsUser varbinary(max) NULL DEFAULT 0x,
	WindowsPassword varbinary(max) NOT NULL DEFAULT 0x,
	LinuxUser varbinary(max) NULL DEFAULT 0x,
	LinuxPassword varbinary(max) NOT NULL DEFAULT 0x,
	Protocol int NOT NULL DEFAULT 0,
	SSHAuthenticationType int NOT NULL DEFAULT 0,
	SSHIdentityFile nvarchar(1024) NOT NULL DEFAULT ''
)
GO

-- The service's settings: one row. Periods in minutes, DataBaseSizeCheckSpan in seconds,
-- DataBaseSizeWarningValue in GB.
CREATE TABLE RM_ServiceSetting (
	ServiceSettingID int NOT NULL PRIMARY KEY,
	ConnectionID int NOT NULL,
	SystemProvisioningServerName nvarchar(256) NOT NULL DEFAULT '',
	ReflectPvmFlag int NOT NULL DEFAULT 0,
	ReflectPvmTimeSpan int NOT NULL DEFAULT 60,
	ReflectPvmStartTimeFlag int NOT NULL DEFAULT 0,
	ReflectPvmStartTime datetime NOT NULL DEFAULT '2000-01-01T00:00:00',
	DataBaseSizeWarningValue nvarchar(32) NOT NULL DEFAULT '9',
	DebugLogLevel nvarchar(16) NOT NULL DEFAULT 'Info',
	DebugLogFileMaxSize int NOT NULL DEFAULT 10485760,
	DebugLogFileMaxCount int NOT NULL DEFAULT 5,
	DataSavePeriod int NOT NULL DEFAULT 4320,
	DataBaseSizeCheckSpan int NOT NULL DEFAULT 3600
)
GO

-- Summary intervals: SummaryInterval and SavePeriod in minutes, TableName the summary table.
CREATE TABLE RM_SummarySetting (
	SummaryInterval int NOT NULL PRIMARY KEY,
	SavePeriod int NOT NULL,
	TableName nvarchar(128) NOT NULL
)
GO

CREATE TABLE RM_ServerGroup (
	GroupID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	GroupName nvarchar(256) NOT NULL,
	GatheringFlag int NOT NULL DEFAULT 0,
	SysPvFlag int NOT NULL DEFAULT 0,
	SysPvGroupName nvarchar(768) NULL,
	Memo nvarchar(256) NULL,
	ReflectIPAddress int NOT NULL DEFAULT 0,
	GetConnectionRule int NOT NULL DEFAULT 0,
	SucceedFlag int NOT NULL DEFAULT 0,
	SysPvMadeFlag int NOT NULL DEFAULT 0,
	PvmGroupIdentifier uniqueidentifier NULL,
	ResourceType int NOT NULL DEFAULT 0,
	ConnectionID int NOT NULL
)
GO

-- A server has one ServerID in every group it belongs to.
CREATE TABLE RM_Server (
	GroupID int NOT NULL,
	ServerID int NOT NULL,
	ServerName nvarchar(256) NOT NULL,
	GatheringFlag int NOT NULL DEFAULT 0,
	DeleteFlag int NOT NULL DEFAULT 0,
	DeleteTime datetime NULL,
	Memo nvarchar(256) NULL,
	OSID int NOT NULL DEFAULT 0,
	OSType int NOT NULL DEFAULT 0,
	Weight real NOT NULL DEFAULT 1,
	IPAddress nvarchar(64) NULL,
	GetConnectionRule int NOT NULL DEFAULT 0,
	SucceedFlag int NOT NULL DEFAULT 0,
	SysPvMadeFlag int NOT NULL DEFAULT 0,
	PvmHostIdentifier uniqueidentifier NULL,
	ResourceType int NOT NULL DEFAULT 0,
	ConnectionID int NOT NULL,
	PRIMARY KEY (GroupID, ServerID)
)
GO

-- Performance indicators (CounterID) and their built-in, Linux and custom definitions.
CREATE TABLE RM_PerformanceInformation (
	CounterID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Title nvarchar(256) NOT NULL,
	DefinitionFlag int NOT NULL,
	Description nvarchar(1024) NULL
)
GO

CREATE TABLE RM_BuiltinPerformanceInformation (
	BuiltinID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	CounterID int NOT NULL,
	ResourceID int NOT NULL,
	PerformanceIndexID int NOT NULL,
	MeasurementObject nvarchar(128) NULL
)
GO

CREATE TABLE RM_LinuxPerformanceInformation (
	EntityID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	CounterID int NOT NULL,
	ResourceID int NOT NULL,
	PerformanceIndexID int NOT NULL,
	MeasurementObject nvarchar(128) NULL
)
GO

CREATE TABLE RM_CustomPerformanceInformation (
	EntityID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	CounterID int NOT NULL,
	CategoryName nvarchar(128) NOT NULL,
	CounterName nvarchar(max) NOT NULL,
	InstanceName nvarchar(max) NOT NULL,
	ProviderType int NOT NULL DEFAULT 0
)
GO

-- Which indicator is collected on which node (group or server), every GatheringTimeSpan.
CREATE TABLE RM_PerformanceCollectTarget (
	TargetID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	PerformanceInformationID int NOT NULL,
	NodeID int NOT NULL,
	TargetNodeType int NOT NULL,
	GatheringTimeSpan int NOT NULL,
	PvmFlag int NOT NULL DEFAULT 0
)
GO

CREATE TABLE RM_ThresholdMethod (
	MethodID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	MethodName nvarchar(max) NOT NULL,
	CounterID int NOT NULL,
	StatisticalMethod int NOT NULL,
	CheckCount int NOT NULL,
	OverCount int NOT NULL,
	RenoticeFlag int NOT NULL,
	IntervalCount int NOT NULL,
	PVMGroupID uniqueidentifier NULL
)
GO

CREATE TABLE RM_Threshold (
	ThresholdID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	MethodID int NOT NULL,
	CheckDirection int NOT NULL,
	ErrorLevel int NOT NULL,
	ThresholdValue real NOT NULL,
	NoticeToPVMFlag int NOT NULL DEFAULT 0,
	NoticeToPVMID int NOT NULL DEFAULT 0,
	RecoverNoticeToPVMID int NOT NULL DEFAULT 0,
	MessageShowFlag int NOT NULL DEFAULT 0
)
GO

CREATE TABLE RM_ThresholdTarget (
	TargetID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	MethodID int NOT NULL,
	NodeID int NOT NULL,
	TargetNodeType int NOT NULL
)
GO

-- Collected values; written with "INSERT RM_PerformanceData VALUES(...)", so the column order
-- counts.
CREATE TABLE RM_PerformanceData (
	GroupID int NOT NULL,
	ServerID int NOT NULL,
	CounterID int NOT NULL,
	Datetime datetime NOT NULL,
	Data real NOT NULL
)
GO
CREATE INDEX IX_RM_PerformanceData_Datetime ON RM_PerformanceData (Datetime)
GO

-- Summary tables, one per RM_SummarySetting row; written by bulk copy, so the column order
-- counts. Datetime is the middle of the interval.
CREATE TABLE RM_Summary10Minutes (
	GroupID int NOT NULL,
	ServerID int NOT NULL,
	CounterID int NOT NULL,
	Datetime datetime NOT NULL,
	DataNum bigint NOT NULL,
	DataTotal real NOT NULL,
	SquareTotal float NOT NULL,
	Maximum real NOT NULL,
	Minimum real NOT NULL
)
GO
CREATE INDEX IX_RM_Summary10Minutes_Datetime ON RM_Summary10Minutes (Datetime)
GO

CREATE TABLE RM_Summary1Hour (
	GroupID int NOT NULL,
	ServerID int NOT NULL,
	CounterID int NOT NULL,
	Datetime datetime NOT NULL,
	DataNum bigint NOT NULL,
	DataTotal real NOT NULL,
	SquareTotal float NOT NULL,
	Maximum real NOT NULL,
	Minimum real NOT NULL
)
GO
CREATE INDEX IX_RM_Summary1Hour_Datetime ON RM_Summary1Hour (Datetime)
GO

CREATE TABLE RM_Summary1Day (
	GroupID int NOT NULL,
	ServerID int NOT NULL,
	CounterID int NOT NULL,
	Datetime datetime NOT NULL,
	DataNum bigint NOT NULL,
	DataTotal real NOT NULL,
	SquareTotal float NOT NULL,
	Maximum real NOT NULL,
	Minimum real NOT NULL
)
GO
CREATE INDEX IX_RM_Summary1Day_Datetime ON RM_Summary1Day (Datetime)
GO

-- Stored procedures the service's table adapters insert through; each returns the new row's
-- identity in @Identity.
CREATE PROCEDURE InsertServerGroup
	@GroupName nvarchar(256), @GatheringFlag int, @SysPvFlag int, @SysPvGroupName nvarchar(768),
	@Memo nvarchar(256), @ReflectIPAddress int, @GetConnectionRule int, @SucceedFlag int,
	@SysPvMadeFlag int, @PvmGroupIdentifier uniqueidentifier, @ResourceType int,
	@Identity int OUTPUT, @ConnectionID int OUTPUT
AS
BEGIN
	-- Every group gets its own (empty) connection setting.
	INSERT INTO RM_ConnectionSetting DEFAULT VALUES
	SET @ConnectionID = SCOPE_IDENTITY()
	INSERT INTO RM_ServerGroup (GroupName, GatheringFlag, SysPvFlag, SysPvGroupName, Memo,
		ReflectIPAddress, GetConnectionRule, SucceedFlag, SysPvMadeFlag, PvmGroupIdentifier,
		ResourceType, ConnectionID)
	VALUES (@GroupName, @GatheringFlag, @SysPvFlag, @SysPvGroupName, @Memo,
		@ReflectIPAddress, @GetConnectionRule, @SucceedFlag, @SysPvMadeFlag, @PvmGroupIdentifier,
		@ResourceType, @ConnectionID)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertServer
	@ServerID int, @GroupID int, @ServerName nvarchar(256), @GatheringFlag int, @DeleteFlag int,
	@DeleteTime datetime, @Memo nvarchar(256), @OSID int, @OSType int, @Weight real,
	@IPAddress nvarchar(64), @GetConnectionRule int, @SucceedFlag int, @SysPvMadeFlag int,
	@PvmHostIdentifier uniqueidentifier, @ResourceType int,
	@Identity int OUTPUT, @ConnectionID int OUTPUT
AS
BEGIN
	-- A server added to another group keeps its ServerID; a new server gets the next one.
	IF @ServerID IS NULL OR @ServerID <= 0
		SET @ServerID = (SELECT ISNULL(MAX(ServerID), 0) + 1 FROM RM_Server)
	INSERT INTO RM_ConnectionSetting DEFAULT VALUES
	SET @ConnectionID = SCOPE_IDENTITY()
	INSERT INTO RM_Server (GroupID, ServerID, ServerName, GatheringFlag, DeleteFlag, DeleteTime,
		Memo, OSID, OSType, Weight, IPAddress, GetConnectionRule, SucceedFlag, SysPvMadeFlag,
		PvmHostIdentifier, ResourceType, ConnectionID)
	VALUES (@GroupID, @ServerID, @ServerName, @GatheringFlag, @DeleteFlag, @DeleteTime,
		@Memo, @OSID, @OSType, @Weight, @IPAddress, @GetConnectionRule, @SucceedFlag, @SysPvMadeFlag,
		@PvmHostIdentifier, @ResourceType, @ConnectionID)
	SET @Identity = @ServerID
END
GO

CREATE PROCEDURE InsertPerformanceInformation
	@Title nvarchar(256), @DefinitionFlag int, @Description nvarchar(1024), @Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description)
	VALUES (@Title, @DefinitionFlag, @Description)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertBuiltinPerformanceInformation
	@CounterID int, @ResourceID int, @PerformanceIndexID int, @MeasurementObject nvarchar(128),
	@Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject)
	VALUES (@CounterID, @ResourceID, @PerformanceIndexID, @MeasurementObject)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertLinuxPerformanceInformation
	@CounterID int, @ResourceID int, @PerformanceIndexID int, @MeasurementObject nvarchar(128),
	@Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_LinuxPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject)
	VALUES (@CounterID, @ResourceID, @PerformanceIndexID, @MeasurementObject)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertCustomPerformanceInformation
	@CounterID int, @CategoryName nvarchar(128), @CounterName nvarchar(max),
	@InstanceName nvarchar(max), @ProviderType int, @Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_CustomPerformanceInformation (CounterID, CategoryName, CounterName, InstanceName, ProviderType)
	VALUES (@CounterID, @CategoryName, @CounterName, @InstanceName, @ProviderType)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertPerformanceCollectTarget
	@PerformanceInformationID int, @NodeID int, @TargetNodeType int, @GatheringTimeSpan int,
	@PvmFlag int, @Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_PerformanceCollectTarget (PerformanceInformationID, NodeID, TargetNodeType, GatheringTimeSpan, PvmFlag)
	VALUES (@PerformanceInformationID, @NodeID, @TargetNodeType, @GatheringTimeSpan, @PvmFlag)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertThresholdMethod
	@MethodName nvarchar(max), @CounterID int, @StatisticalMethod int, @CheckCount int,
	@OverCount int, @RenoticeFlag int, @IntervalCount int, @PVMGroupID uniqueidentifier,
	@Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_ThresholdMethod (MethodName, CounterID, StatisticalMethod, CheckCount, OverCount,
		RenoticeFlag, IntervalCount, PVMGroupID)
	VALUES (@MethodName, @CounterID, @StatisticalMethod, @CheckCount, @OverCount,
		@RenoticeFlag, @IntervalCount, @PVMGroupID)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertThreshold
	@MethodID int, @CheckDirection int, @ErrorLevel int, @ThresholdValue float,
	@NoticeToPVMFlag int, @NoticeToPVMID int, @RecoverNoticeToPVMID int, @MessageShowFlag int,
	@Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_Threshold (MethodID, CheckDirection, ErrorLevel, ThresholdValue, NoticeToPVMFlag,
		NoticeToPVMID, RecoverNoticeToPVMID, MessageShowFlag)
	VALUES (@MethodID, @CheckDirection, @ErrorLevel, @ThresholdValue, @NoticeToPVMFlag,
		@NoticeToPVMID, @RecoverNoticeToPVMID, @MessageShowFlag)
	SET @Identity = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE InsertThresholdTarget
	@MethodID int, @NodeID int, @TargetNodeType int, @Identity int OUTPUT
AS
BEGIN
	INSERT INTO RM_ThresholdTarget (MethodID, NodeID, TargetNodeType)
	VALUES (@MethodID, @NodeID, @TargetNodeType)
	SET @Identity = SCOPE_IDENTITY()
END
GO

-- Initial settings: collected data kept 3 days; summaries of 10 minutes kept 1 week, of 1 hour
-- kept 30 days, of 1 day kept 365 days.
INSERT INTO RM_ConnectionSetting DEFAULT VALUES
INSERT INTO RM_ServiceSetting (ServiceSettingID, ConnectionID) VALUES (1, 1)
INSERT INTO RM_SummarySetting (SummaryInterval, SavePeriod, TableName) VALUES (10, 10080, 'RM_Summary10Minutes')
INSERT INTO RM_SummarySetting (SummaryInterval, SavePeriod, TableName) VALUES (60, 43200, 'RM_Summary1Hour')
INSERT INTO RM_SummarySetting (SummaryInterval, SavePeriod, TableName) VALUES (1440, 525600, 'RM_Summary1Day')

-- The built-in indicators (rm_builtinperformance.xml), one per value, under its title: the consoles
-- and the management server's settings choose them by that title.
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'CPU Usage (%)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Physical Memory Space Ratio (%)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Current Power (W)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Resource Pool CPU Usage (%)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Disk Free Space (MB)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Disk Free Space Ratio (%)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Network Transfer Rate (Byte/sec)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Network Receive Rate (Byte/sec)', 0, N'')
INSERT INTO RM_PerformanceInformation (Title, DefinitionFlag, Description) VALUES (N'Network Send Rate (Byte/sec)', 0, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (1, 1, 1, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (2, 2, 62, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (3, 3, 101, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (4, 4, 200, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (5, 5, 27, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (6, 5, 28, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (7, 6, 41, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (8, 6, 42, N'')
INSERT INTO RM_BuiltinPerformanceInformation (CounterID, ResourceID, PerformanceIndexID, MeasurementObject) VALUES (9, 6, 43, N'')
GO
