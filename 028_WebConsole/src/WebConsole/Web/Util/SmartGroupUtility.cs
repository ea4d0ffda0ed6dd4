using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// A smart group's conditions between its page and the service: the page sends them as a JSON
    /// array of {"target", "formula", "value"} (names of ConditionTargetType and ConditionFormulaType)
    /// with their join type; the service keeps them as one condition joining the list.
    /// </summary>
    public static class SmartGroupUtility
    {
        /// <summary>A new smart group: no name, no condition.</summary>
        public static SSCSmartGroup GetSSCSmartGroup()
        {
            return new SSCSmartGroup
            {
                name = string.Empty,
                jointype = ConditionJoinType.And.ToString(),
                conditions = new List<Hashtable>(),
                targets = Enum.GetNames(typeof(ConditionTargetType)),
                formulas = Enum.GetNames(typeof(ConditionFormulaType)),
            };
        }

        /// <summary>The smart group of the id with its conditions.</summary>
        public static SSCSmartGroup GetSSCSmartGroup(Guid id)
        {
            IPhysicalGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
            ISmartGroupManager smartGroupManager = SSCUtility.GetManagerByType(typeof(ISmartGroupManager).Name) as ISmartGroupManager;
            SSCSmartGroup smartGroup = GetSSCSmartGroup();
            smartGroup.id = id.ToString("N");
            smartGroup.name = groupManager.QueryResource(id).Name;
            SmartGroupCondition condition = smartGroupManager.GetSmartGroupCondition(id);
            if (condition == null)
            {
                return smartGroup;
            }
            SmartGroupCondition[] list = new SmartGroupCondition[] { condition };
            if (condition.JoinType != ConditionJoinType.None)
            {
                smartGroup.jointype = condition.JoinType.ToString();
                list = condition.ConditionList ?? new SmartGroupCondition[0];
            }
            foreach (SmartGroupCondition item in list)
            {
                Hashtable shown = new Hashtable();
                shown.Add("target", item.TargetType.ToString());
                shown.Add("formula", item.FormulaType.ToString());
                shown.Add("value", item.FormulaValue);
                smartGroup.conditions.Add(shown);
            }
            return smartGroup;
        }

        /// <summary>The join type of its name; And when none is given.</summary>
        public static ConditionJoinType ConvertStringToJoinType(string joinType)
        {
            return string.IsNullOrEmpty(joinType) ? ConditionJoinType.And : (ConditionJoinType)Enum.Parse(typeof(ConditionJoinType), joinType, true);
        }

        /// <summary>The conditions of the JSON array joined by the join type.</summary>
        public static SmartGroupCondition CreateSmartGroupConditionByJosn(string conditions, ConditionJoinType joinType)
        {
            List<SmartGroupCondition> list = new List<SmartGroupCondition>();
            object[] items = string.IsNullOrEmpty(conditions) ? null : new JavaScriptSerializer().DeserializeObject(conditions) as object[];
            foreach (object entry in items ?? new object[0])
            {
                IDictionary<string, object> item = (IDictionary<string, object>)entry;
                list.Add(new SmartGroupCondition
                {
                    Identifier = Guid.NewGuid(),
                    TargetType = (ConditionTargetType)Enum.Parse(typeof(ConditionTargetType), Convert.ToString(item["target"]), true),
                    FormulaType = (ConditionFormulaType)Enum.Parse(typeof(ConditionFormulaType), Convert.ToString(item["formula"]), true),
                    FormulaValue = Convert.ToString(item["value"]),
                    JoinType = ConditionJoinType.None,
                    ConditionList = new SmartGroupCondition[0],
                });
            }
            return new SmartGroupCondition { Identifier = Guid.NewGuid(), JoinType = joinType == ConditionJoinType.None ? ConditionJoinType.And : joinType, ConditionList = list.ToArray() };
        }
    }
}
