using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Condition.Core
{
    /// <summary>
    /// A condition's SQL parts, filled from the condition data (ConditionInitialData.xml) for one
    /// element type: the table it starts from, the selected columns, the joined tables, cross
    /// join types, group-by columns and the fixed filters; with the value type and initial value
    /// of the compared column.
    /// </summary>
    internal class ParamCondition
    {
        public Type InitialValueType { get; set; }
        public object InitialValue { get; set; }
        public bool BitComparison { get; set; }
        public bool DistinctFlag { get; set; }
        public string TagCloudSqlPart { get; set; }
        public TableData TableQuery { get; set; }
        public List<string> Selects { get; set; }
        public List<TableData> Froms { get; set; }
        public List<string> CrossJoinTypes { get; set; }
        public List<string> Groupbys { get; set; }
        public List<DataFilters> DataFilters { get; set; }
    }

    /// <summary>A table of a condition's query: how it is joined, its name and its join condition.</summary>
    internal class TableData
    {
        public string Join { get; set; }
        public string Name { get; set; }
        public string Condition { get; set; }
    }

    /// <summary>A fixed filter of a condition's query, joined to the previous one by And or Or.</summary>
    internal class DataFilters
    {
        public ConditionJoinType? Join { get; set; }
        public WhereTargetData Target { get; set; }
    }

    /// <summary>A comparison of a column with a value.</summary>
    internal class WhereTargetData
    {
        public TargetColumn TargetField { get; set; }
        public ConditionFormulaType Formula { get; set; }
        public object ParamValue { get; set; }
    }

    /// <summary>A compared column: its name, the type of its values, whether it is compared bit by bit, its initial value.</summary>
    internal class TargetColumn
    {
        public TargetColumn(string field, Type valueType, bool isFlags, object initialValue)
        {
            Field = field;
            ValueType = valueType;
            IsFlags = isFlags;
            InitialValue = initialValue;
        }

        public string Field { get; private set; }
        public Type ValueType { get; private set; }
        public bool IsFlags { get; private set; }
        public object InitialValue { get; private set; }
    }

    /// <summary>What the condition data says of one condition: its value type and range, the element types and formulas it supports.</summary>
    internal class ConditionXmlData
    {
        public string ConditionName { get; set; }
        public Type ValueType { get; set; }
        public bool IsFlags { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public Dictionary<ElementType, SupportedElement> SupportElements { get; set; }
        public Dictionary<ConditionFormulaType, bool> SupportFormulas { get; set; }
    }

    /// <summary>An element type a condition applies to, with its tag-cloud SQL.</summary>
    internal class SupportedElement
    {
        public SupportedElement(ElementType elementType, string tagCloudSql)
        {
            ElementType = elementType;
            TagCloudSql = tagCloudSql;
        }

        public ElementType ElementType { get; private set; }
        public string TagCloudSql { get; private set; }
    }

    /// <summary>Checks and conversions of condition values.</summary>
    internal static class ConditionUtility
    {
        /// <summary>The result of checking a condition's setting.</summary>
        internal enum CheckConditionResult
        {
            Success,
            TargetError_Invalid,
            TargetError_View,
            FormulaError_Target,
            ValueError_DataType,
            ValueError_Lower,
            ValueError_Upper,
            ValueError_Accept
        }

        /// <summary>The views a condition can be used on (the condition data's SupportedView is a mask of these).</summary>
        [Flags]
        internal enum TargetView
        {
            SmartGroup = 1,
            Search = 2,
            Policy = 4
        }

        /// <summary>The value as the type, or null when it cannot be one.</summary>
        internal static object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                return null;
            }
            try
            {
                return DetoxicateUtility.ConvertStringToTrueValue(Convert.ToString(value, CultureInfo.InvariantCulture), type);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }

    /// <summary>Turns the condition data's text into values.</summary>
    internal static class DetoxicateUtility
    {
        /// <summary>The text as a value of the type: enums by name or number, Guid, DateTime, bool and numbers invariantly; empty text gives null for other types than string.</summary>
        internal static object ConvertStringToTrueValue(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(Guid))
            {
                return new Guid(value);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Reads the condition data's SQL parts.</summary>
    internal static class SqlElementExtract
    {
        private static readonly KeyValuePair<string, string>[] SpecialTags =
        {
            new KeyValuePair<string, string>("[lt]", "<"),
            new KeyValuePair<string, string>("[gt]", ">"),
            new KeyValuePair<string, string>("[quot]", "\""),
            new KeyValuePair<string, string>("[apos]", "'"),
            new KeyValuePair<string, string>("[amp]", "&")
        };

        /// <summary>The type of the name among the assemblies loaded in the current domain, or null.</summary>
        internal static Type GetTypeOnCurrentDomain(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
        }

        /// <summary>The SQL text with the data file's special tags ([lt], [gt], [quot], [apos], [amp]) turned into their characters.</summary>
        internal static string SpecialTagToLiteralValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            foreach (KeyValuePair<string, string> tag in SpecialTags)
            {
                value = value.Replace(tag.Key, tag.Value);
            }
            return value;
        }
    }
}
