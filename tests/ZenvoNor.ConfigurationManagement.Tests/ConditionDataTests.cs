/*
 * Checks how the condition layer turns a condition name and element type into SQL parts, and how
 * it validates a condition setting. The first test fills a ParamCondition and rebuilds a SELECT
 * DISTINCT with one join from its parts. It runs that query inside a Cmdb.Default transaction, so
 * the generated table, join and column names must really exist in the database. It then checks the
 * filter and tag cloud query made for machines. The second test drives CheckConditionSetting
 * through one success and each kind of rejection.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement.Condition.Core;
using ZenvoNor.Tests;

namespace ZenvoNor.ConfigurationManagement.Tests
{
    /// <summary>
    /// Tests in the shared "pvminf" xunit collection do not run in parallel with each other, so
    /// they never hit the database at the same time.
    /// </summary>
    [Collection("pvminf")]
    public class ConditionDataTests
    {
        [Fact]
        public void ConditionSqlElementIsFilledAndItsQueryRunsOnTheDatabase()
        {
            ParamCondition condition = new ParamCondition();
            ConditionInitializeDataAccess.SetSqlElementData("MachineName", ElementType.ServerInfo, condition);

            Assert.Equal("TBL_ServerDefinition", condition.TableQuery.Name);
            Assert.True(condition.DistinctFlag);
            Assert.Equal(new[] { "TBL_Machine.Name" }, condition.Selects.ToArray());
            TableData join = condition.Froms.Single();
            // The text is built as columns, table, join keyword, joined table and ON condition. It
            // only parses with exactly one join, which Single above enforces.
            string sql = string.Format("SELECT DISTINCT {0} FROM {1} {2} {3} ON {4}", string.Join(", ", condition.Selects.ToArray()), condition.TableQuery.Name, join.Join, join.Name, join.Condition);
            // Only a read runs here, so the transaction is never committed.
            using (Transaction tr = Cmdb.Default.GetTransaction())
            using (SqlDataReader reader = new SqlCommand(sql, tr.Connection, tr.DbTransaction).ExecuteReader())
            {
                // Only the first column's label is checked: the selected TBL_Machine.Name comes
                // back as Name, which shows the query executed.
                Assert.Equal("Name", reader.GetName(0));
            }

            ParamCondition machine = new ParamCondition();
            ConditionInitializeDataAccess.SetSqlElementData("MachineName", ElementType.Machine, machine);
            // For ElementType.Machine the same condition name yields exactly one data filter: an
            // Equal comparison of a bool field against true.
            WhereTargetData filter = machine.DataFilters.Single().Target;
            Assert.Equal(ConditionFormulaType.Equal, filter.Formula);
            Assert.Equal(true, filter.ParamValue);
            Assert.Equal(typeof(bool), filter.TargetField.ValueType);
            Assert.Equal("SELECT Name AS Tag FROM TBL_Machine WHERE Name <> ''", ConditionInitializeDataAccess.GetTagCloudSqlDictionary()[ElementType.Machine]);
        }

        [Fact]
        public void ConditionSettingIsCheckedAgainstViewFormulaAndRange()
        {
            // Each call passes view, condition name, target type, formula and value. GreaterEqual
            // with 3 passes, but 300 breaks the upper limit. The string "high" fails the data
            // type. Match is not allowed for ServiceStartDate. The Search view rejects
            // SensorCurrentStatus. An unknown name is invalid even when its target type is valid.
            Assert.Equal(ConditionUtility.CheckConditionResult.Success,
                ConditionInitializeDataAccess.CheckConditionSetting(ConditionUtility.TargetView.SmartGroup, "SensorCurrentStatus", ConditionTargetType.SensorCurrentStatus, ConditionFormulaType.GreaterEqual, 3));
            Assert.Equal(ConditionUtility.CheckConditionResult.ValueError_Upper,
                ConditionInitializeDataAccess.CheckConditionSetting(ConditionUtility.TargetView.SmartGroup, "SensorCurrentStatus", ConditionTargetType.SensorCurrentStatus, ConditionFormulaType.GreaterEqual, 300));
            Assert.Equal(ConditionUtility.CheckConditionResult.ValueError_DataType,
                ConditionInitializeDataAccess.CheckConditionSetting(ConditionUtility.TargetView.SmartGroup, "SensorCurrentStatus", ConditionTargetType.SensorCurrentStatus, ConditionFormulaType.Equal, "high"));
            Assert.Equal(ConditionUtility.CheckConditionResult.FormulaError_Target,
                ConditionInitializeDataAccess.CheckConditionSetting(ConditionUtility.TargetView.SmartGroup, "ServiceStartDate", ConditionTargetType.ServiceStartDate, ConditionFormulaType.Match, "x"));
            Assert.Equal(ConditionUtility.CheckConditionResult.TargetError_View,
                ConditionInitializeDataAccess.CheckConditionSetting(ConditionUtility.TargetView.Search, "SensorCurrentStatus", ConditionTargetType.SensorCurrentStatus, ConditionFormulaType.Equal, 1));
            Assert.Equal(ConditionUtility.CheckConditionResult.TargetError_Invalid,
                ConditionInitializeDataAccess.CheckConditionSetting(ConditionUtility.TargetView.SmartGroup, "NoSuchCondition", ConditionTargetType.MachineName, ConditionFormulaType.Equal, 1));
            Assert.False(ConditionInitializeDataAccess.IsSupportElementTypeOfCondition("ServiceEndDate", ElementType.Machine));
        }
    }
}
