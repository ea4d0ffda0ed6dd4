/*
 * Loads condition definitions from an embedded XSD and XML resource pair into one process-wide
 * DataSet, built once and on demand. It then answers questions against that data: which comparison
 * formulas, views and element types a condition class supports, what its initial value and bounds
 * are, and which SQL fragments it contributes. LoadInitialData fills the shared _initialData under
 * a lock. Most lookups trigger it through LookupConditionListRow or LookupElementTypeRow, while
 * GetTagCloudSqlDictionary needs it to have run already. SetInitDataToInheritedClasses walks an
 * inheritance list past ParamCondition and copies each later class's ConditionSqlElement row and
 * its ordered child rows into one ParamCondition. CheckConditionSetting chains the view, formula
 * and value-range checks and returns the first failure it meets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZenvoNor.ConfigurationManagement.Condition.Core
{
    using Encoding = System.Text.Encoding;

    /// <summary>
    /// 条件設定のデータ読み込み関係クラス
    /// </summary>
    internal class ConditionInitializeDataAccess
    {
        /// <summary>
        /// XMLファイルのファイル名
        /// </summary>
        private const string _XML_DATA_FILE_NAME = "ConditionInitialData.xml";

        /// <summary>
        /// XSDファイルのファイル名
        /// </summary>
        private const string _XSD_DATA_FILE_NAME = "ConditionInitialData.xsd";

        /// <summary>
        /// SQL要素定義値の、列の分割文字（スラッシュ）。データベースからの返却値取得用。
        /// </summary>
        private const char _SPLIT_ELEMENT_COLUMN_VALUE = '/';

        /// <summary>
        /// 初期データのデータセット
        /// </summary>
        private static DataSet _initialData = null;

        /// <summary>
        /// 初期データのロックオブジェクト
        /// </summary>
        private static object _initialDataLock = new object();

        /// <summary>
        /// 比較式の、データベースからの返却値に対して返却行文字列を取得するためのディクショナリ
        /// </summary>
        private static Dictionary<ConditionFormulaType, string> _rowNameOfFormula = new Dictionary<ConditionFormulaType, string>()
        {
            {ConditionFormulaType.BeginWith, "IsBeginWith"},
            {ConditionFormulaType.EndsWith, "IsEndsWith"},
            {ConditionFormulaType.Equal, "IsEqual"},
            {ConditionFormulaType.NotEqual, "IsNotEqual"},
            {ConditionFormulaType.NotMatch, "IsNotMatch"},
            {ConditionFormulaType.Match, "IsMatch"},
            {ConditionFormulaType.LessEqual, "IsLessEqual"},
            {ConditionFormulaType.GreaterEqual, "IsGreaterEqual"},
            {ConditionFormulaType.Any, "IsAny"},
            {ConditionFormulaType.NotAny, "IsNotAny"},
            {ConditionFormulaType.Empty, "IsEmpty"},
            {ConditionFormulaType.NotEmpty, "IsNotEmpty"}
        };

        /// <summary>
        /// XML定義クラス（メンバ定数名で使用する等、回避すべき箇所では使用しないこと）
        /// </summary>
        private class XmlDefine
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public class TableName
            {
                /// <summary>
                /// These strings must equal the table names defined by the embedded XSD, because
                /// every Tables[...] lookup below uses them and an unknown name gives a null table
                /// instead of data.
                /// </summary>
                public const string ConditionList = "ConditionList";
                public const string Rel_SupportedElementType = "Rel_SupportedElementType";
                public const string ElementType = "ElementType";
                public const string ConditionSqlElement = "ConditionSqlElement";
                public const string SelectsElement = "SelectsElement";
                public const string FromsElement = "FromsElement";
                public const string CrossJoinTypes = "CrossJoinTypes";
                public const string GroupbyElement = "GroupbyElement";
                public const string DataFilters = "DataFilters";
            }

            /// <summary>
            /// リレーション名
            /// </summary>
            public class ReleasionShipName
            {
                /// <summary>
                /// These strings must equal the relation names in the XSD; GetChildRows uses them
                /// to reach the child rows of a ConditionList or ConditionSqlElement row.
                /// </summary>
                public const string ConditionList_Rel_SupportedElementType = "ConditionList_Rel_SupportedElementType";
                public const string ElementType_Rel_SupportedElementType = "ElementType_Rel_SupportedElementType";
                public const string ConditionList_ConditionSqlElement = "ConditionList_ConditionSqlElement";
                public const string ConditionSqlElement_SelectsElement = "ConditionSqlElement_SelectsElement";
                public const string ConditionSqlElement_FromsElement = "ConditionSqlElement_FromsElement";
                public const string ConditionSqlElement_CrossJoinTypes = "ConditionSqlElement_CrossJoinTypes";
                public const string ConditionSqlElement_GroupbyElement = "ConditionSqlElement_GroupbyElement";
                public const string ConditionSqlElement_DataFilters = "ConditionSqlElement_DataFilters";
            }

            /// <summary>
            /// 条件リストテーブル
            /// </summary>
            public class ConditionList
            {
                /// <summary>
                /// ID is the key that Rel_SupportedElementType and ConditionSqlElement rows point
                /// back to, and ClassName is the text LookupConditionListRow filters on.
                /// </summary>
                public const string ID = "ID";
                public const string ClassName = "ClassName";
                /// <summary>
                /// IsAbstractClass rows are left out of EnumerateConditionXmlData. IsBitComparison
                /// chooses between bit-mask and list matching for enum values in
                /// checkConditionSetting.
                /// </summary>
                public const string IsAbstractClass = "IsAbstractClass";
                public const string IsBitComparison = "IsBitComparison";
                public const string InitialValue = "InitialValue";
                public const string InitialValueType = "InitialValueType";
                /// <summary>
                /// Each Is* column holds one bool per comparison formula. Their names equal the
                /// values of _rowNameOfFormula and the keys of formulaFieldNames, so renaming one
                /// here means renaming it in both maps.
                /// </summary>
                public const string IsBeginWith = "IsBeginWith";
                public const string IsEndsWith = "IsEndsWith";
                public const string IsEqual = "IsEqual";
                public const string IsNotEqual = "IsNotEqual";
                public const string IsNotMatch = "IsNotMatch";
                public const string IsMatch = "IsMatch";
                public const string IsLessEqual = "IsLessEqual";
                public const string IsGreaterEqual = "IsGreaterEqual";
                public const string IsAny = "IsAny";
                public const string IsNotAny = "IsNotAny";
                public const string IsEmpty = "IsEmpty";
                public const string IsNotEmpty = "IsNotEmpty";
                /// <summary>
                /// For numeric and DateTime types these are inclusive bounds. For enum types
                /// MinValue holds a comma-separated list of accepted members, and MaxValue is not
                /// read.
                /// </summary>
                public const string MinValue = "MinValue";
                public const string MaxValue = "MaxValue";
                /// <summary>
                /// Read as an int bit mask and ANDed with the numeric value of a TargetView.
                /// </summary>
                public const string SupportedView = "SupportedView";
            }

            /// <summary>
            /// 指定可能要素定義テーブル
            /// </summary>
            public class Rel_SupportedElementType
            {
                /// <summary>
                /// Each link row ties one ConditionList ID to one ElementType ID; IsSupport can
                /// switch a link off by being false.
                /// </summary>
                public const string ConditionListID = "ConditionListID";
                public const string ElementTypeID = "ElementTypeID";
                public const string IsSupport = "IsSupport";
            }

            /// <summary>
            /// 指定可能要素種別テーブル
            /// </summary>
            public class ElementType
            {
                public const string ID = "ID";
                public const string Element = "Element";
                /// <summary>
                /// BaseSelects holds several select items in one string, separated by the slash in
                /// _SPLIT_ELEMENT_COLUMN_VALUE.
                /// </summary>
                public const string BaseSelects = "BaseSelects";
                public const string BaseFrom = "BaseFrom";
                public const string TagCloud_TargetTable = "TagCloud_TargetTable";
            }

            /// <summary>
            /// 条件SQL要素テーブル
            /// </summary>
            public class ConditionSqlElement
            {
                public const string ID = "ID";
                public const string ConditionListID = "ConditionListID";
                /// <summary>
                /// ElementType here holds the enum member name as text, compared against
                /// Enum.GetName output and parsed back with Enum.Parse.
                /// </summary>
                public const string ElementType = "ElementType";
                public const string DistinctFlag = "DistinctFlag";
                public const string TableQuery_Join = "TableQuery_Join";
                public const string TableQuery_Name = "TableQuery_Name";
                public const string TableQuery_Condition = "TableQuery_Condition";
                public const string TagCloudSql = "TagCloudSql";
            }

            /// <summary>
            /// Select定義テーブル
            /// </summary>
            public class SelectsElement
            {
                public const string ID = "ID";
                public const string ConditionSqlElementID = "ConditionSqlElementID";
                /// <summary>
                /// No gives the order in which Select entries are appended; the same role is played
                /// by No in the From, CrossJoin, GroupBy and DataFilters tables.
                /// </summary>
                public const string No = "No";
                public const string Select = "Select";
            }

            /// <summary>
            /// From定義テーブル
            /// </summary>
            public class FromsElement
            {
                public const string ID = "ID";
                public const string ConditionSqlElementID = "ConditionSqlElementID";
                public const string No = "No";
                /// <summary>
                /// One From row becomes one TableData with the same Join, Name and Condition parts.
                /// </summary>
                public const string Join = "Join";
                public const string Name = "Name";
                public const string Condition = "Condition";
            }

            /// <summary>
            /// CrossJoin定義テーブル
            /// </summary>
            public class CrossJoinTypes
            {
                public const string ID = "ID";
                public const string ConditionSqlElementID = "ConditionSqlElementID";
                public const string No = "No";
                public const string CrossJoinType = "CrossJoinType";
            }

            /// <summary>
            /// GroupBy定義テーブル
            /// </summary>
            public class GroupbyElement
            {
                public const string ID = "ID";
                public const string ConditionSqlElementID = "ConditionSqlElementID";
                public const string No = "No";
                public const string GroupBy = "GroupBy";
            }

            /// <summary>
            /// 要素抽出条件定義テーブル
            /// </summary>
            public class DataFilters
            {
                public const string ID = "ID";
                public const string ConditionSqlElementID = "ConditionSqlElementID";
                public const string No = "No";
                public const string Join = "Join";
                /// <summary>
                /// Target_Field, Target_ValueType and Target_InitialValue build the TargetColumn;
                /// Target_Formula and Target_Value become the comparison and its parameter.
                /// </summary>
                public const string Target_Field = "Target_Field";
                public const string Target_Formula = "Target_Formula";
                public const string Target_IsBitComparison = "Target_IsBitComparison";
                public const string Target_Value = "Target_Value";
                public const string Target_ValueType = "Target_ValueType";
                public const string Target_InitialValue = "Target_InitialValue";
            }
        }

        /// <summary>
        /// 初期データの読み込み
        /// </summary>
        internal static void LoadInitialData()
        {
            // The lock keeps two threads from building the DataSet at once. The null test inside
            // it turns every call after a successful load into a quick return.
            lock (_initialDataLock)
            {
                if (_initialData != null)
                {
                    return;
                }
                // GetManifestResourceStream(Type, string) scopes the file name by the namespace of
                // the given type, so both resources must be embedded under this class's namespace.
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                Type currentAssemblyType = typeof(ConditionInitializeDataAccess);

                try
                {
                    // The field is assigned before reading so the catch can reset it; until then
                    // other callers blocked on the lock see nothing.
                    _initialData = new DataSet();
                    // The schema is read before the data so that columns get their declared types.
                    // The later "is bool" and "is int" tests depend on this, since without a
                    // schema XML values load as strings. A missing resource gives a null stream,
                    // and the StreamReader constructor then throws, which lands in the catch.
                    using (StreamReader xsdStreamReader = new StreamReader(currentAssembly.GetManifestResourceStream(currentAssemblyType, _XSD_DATA_FILE_NAME), Encoding.GetEncoding("utf-8")))
                    {
                        _initialData.ReadXmlSchema(xsdStreamReader);
                    }
                    using (StreamReader xmlStreamReader = new StreamReader(currentAssembly.GetManifestResourceStream(currentAssemblyType, _XML_DATA_FILE_NAME), Encoding.GetEncoding("utf-8")))
                    {
                        // ReadXml fills the tables and relations the schema just defined.
                        _initialData.ReadXml(xmlStreamReader);
                    }
                }
                catch (Exception e)
                {
                    // Resetting to null discards a partly filled DataSet, so the next caller tries
                    // the whole load again instead of reading incomplete tables.
                    _initialData = null;
                    string errorMessage = e.Message != null ? e.Message : string.Empty;
                    // The message adds a likely cause to the original text, and the original
                    // exception is kept as the inner exception.
                    string message = string.Format("XML Import Files failed. - Resource may not be embedded. ( {0} )", errorMessage);
                    throw new FileLoadException(message, e);
                }
            }
        }

        /// <summary>
        /// 条件リストから、指定クラス情報を取得
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <returns>指定クラスデータ行</returns>
        internal static DataRow LookupConditionListRow(string className)
        {
            // Every lookup goes through here, so the first lookup from any caller pays for loading
            // the resources.
            LoadInitialData();

            // The class name is placed inside single quotes in a DataTable.Select expression; for
            // className Foo the filter is ClassName='Foo'.
            string filter = string.Format("{0}='{1}'", XmlDefine.ConditionList.ClassName, className);
            DataRow[] selectedRows = _initialData.Tables[XmlDefine.TableName.ConditionList].Select(filter);
            // An unknown class gives null rather than an exception; callers decide whether that
            // means false, an error result or a throw.
            if (selectedRows.Length == 0)
            {
                return null;
            }
            // If several rows share a ClassName, only the first row Select returns is used.
            return selectedRows[0];
        }

        /// <summary>
        /// 指定クラスの、指定式が含まれているかを確認する
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="formula">比較式</param>
        /// <returns>true:含まれている, false:含まれていない</returns>
        /// <exception cref="FormatException">対象行の取得に失敗した場合、かつ、比較式が見つからない場合。</exception>
        internal static bool IsSupportComparisonOfCondition(string className, ConditionFormulaType formula)
        {
            // A formula with no column mapping counts as unsupported rather than as an error.
            if (!_rowNameOfFormula.ContainsKey(formula))
            {
                return false;
            }
            string fieldName = _rowNameOfFormula[formula];
            // The formula map is checked before the row lookup, so an unmapped formula never
            // triggers loading.
            DataRow targetRow = LookupConditionListRow(className);
            if (targetRow == null)
            {
                return false;
            }
            object retVal = targetRow[fieldName];
            // With the XSD typing the column as bool, a DBNull or other value means the definition
            // row is incomplete, and that is reported as FormatException instead of a silent
            // false.
            if (retVal == null || retVal == DBNull.Value || !(retVal is bool))
            {
                string errorMessage = string.Format("Row information on operator '{0}' is Not Found.", fieldName);
                throw new FormatException(errorMessage);
            }

            return (bool)retVal;
        }

        /// <summary>
        /// 指定クラスの、指定表示箇所での使用可否を確認する
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="targetView">表示箇所</param>
        /// <returns>確認結果</returns>
        internal static ConditionUtility.CheckConditionResult checkSupportViewOfCondition(string className, ConditionUtility.TargetView targetView)
        {
            // checkSupportViewOfCondition is the first step of CheckConditionSetting, so an
            // unknown class is reported here as TargetError_Invalid before any formula or value
            // check.
            DataRow targetRow = LookupConditionListRow(className);
            if (targetRow == null)
            {
                return ConditionUtility.CheckConditionResult.TargetError_Invalid;
            }

            string fieldName = XmlDefine.ConditionList.SupportedView;
            object retVal = targetRow[fieldName];
            // SupportedView must hold an int; DBNull or another type throws instead of being read
            // as unsupported.
            if (retVal == null || retVal == DBNull.Value || !(retVal is int))
            {
                string errorMessage = string.Format("Row information on operator '{0}' is Not Found.", fieldName);
                throw new FormatException(errorMessage);
            }

            // Example: SupportedView 5 (binary 101) with a TargetView of 4 gives 5 & 4 = 4, which
            // is supported; a TargetView of 2 gives 0, which returns TargetError_View.
            bool isExist = ((int)retVal & Convert.ToInt32(targetView)) != 0 ? true : false;
            if (!isExist)
            {
                return ConditionUtility.CheckConditionResult.TargetError_View;
            }

            return ConditionUtility.CheckConditionResult.Success;
        }

        /// <summary>
        /// 指定クラスの初期値を、指定パラメーター型条件クラスに設定する
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="targetParamCond">初期化条件パラメータ</param>
        internal static void SetConditionInitializeData(string className, ParamCondition targetParamCond)
        {
            // A class without a ConditionList row leaves targetParamCond unchanged, with no error.
            DataRow targetRow = LookupConditionListRow(className);
            if (targetRow == null)
            {
                return;
            }

            try
            {
                // InitialValue can be parsed only after its type has been resolved, so it is read
                // only inside this branch. A row without InitialValueType also leaves InitialValue
                // unset.
                object retVal = targetRow[XmlDefine.ConditionList.InitialValueType];
                if (retVal != null && retVal != DBNull.Value && retVal is string)
                {
                    // A type name that cannot be resolved throws, and the catch below rewraps it.
                    Type valueType = SqlElementExtract.GetTypeOnCurrentDomain((string)retVal);
                    if (valueType == null)
                    {
                        string errormessage = string.Format("Data type applicable on current domains does not exist. [Type: {0}]", retVal);
                        throw new FormatException(errormessage);
                    }
                    // The type is stored even when InitialValue itself is DBNull; in that case
                    // InitialValue keeps whatever it held before.
                    targetParamCond.InitialValueType = valueType;

                    string subRetVal = string.Empty;
                    retVal = targetRow[XmlDefine.ConditionList.InitialValue];
                    if (retVal != null && retVal != DBNull.Value && retVal is string)
                    {
                        subRetVal = (string)retVal;
                        // The text is turned into a value of valueType by
                        // DetoxicateUtility.ConvertStringToTrueValue.
                        targetParamCond.InitialValue = DetoxicateUtility.ConvertStringToTrueValue(subRetVal, valueType);
                    }
                }

                // BitComparison is set whether or not the type branch ran, and only when the
                // column holds a real bool.
                retVal = targetRow[XmlDefine.ConditionList.IsBitComparison];
                if (retVal != null && retVal != DBNull.Value && retVal is bool)
                {
                    targetParamCond.BitComparison = (bool)retVal;
                }
            }
            catch (Exception e)
            {
                // Every failure in this block, including the FormatException thrown above, is
                // wrapped again; the specific message survives only as the inner exception.
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 指定可能要素種別から、指定要素種別情報を取得
        /// </summary>
        /// <param name="id">指定ID</param>
        /// <returns>指定要素種別データ行</returns>
        internal static DataRow LookupElementTypeRow(int id)
        {
            LoadInitialData();

            // The numeric ID is written into the filter as quoted text; for id 3 the filter is
            // ID='3'.
            string filter = string.Format("{0}='{1}'", XmlDefine.ElementType.ID, id.ToString());
            DataRow[] selectedRows = _initialData.Tables[XmlDefine.TableName.ElementType].Select(filter);
            if (selectedRows.Length == 0)
            {
                return null;
            }
            return selectedRows[0];
        }

        /// <summary>
        /// 指定可能要素種別から、指定要素種別情報を取得
        /// </summary>
        /// <param name="elementType">要素種別</param>
        /// <returns>指定要素種別データ行</returns>
        internal static DataRow LookupElementTypeRow(ElementType elementType)
        {
            LoadInitialData();

            // The row is matched by the enum member name, not by its numeric value, so Element
            // entries must be spelled exactly like the ElementType members.
            string elementName = Enum.GetName(typeof(ElementType), Convert.ToInt32(elementType));
            string filter = string.Format("{0}='{1}'", XmlDefine.ElementType.Element, elementName);
            DataRow[] selectedRows = _initialData.Tables[XmlDefine.TableName.ElementType].Select(filter);
            if (selectedRows.Length == 0)
            {
                return null;
            }
            return selectedRows[0];
        }

        /// <summary>
        /// 指定要素種別のベースSQl情報を、指定要素種別情報から取得する
        /// </summary>
        /// <param name="elementType">要素種別</param>
        /// <param name="baseSelects">Select文</param>
        /// <param name="baseFrom">From文</param>
        /// <param name="tagCloud_TargetTable">タグクラウド用ターゲットテーブル名</param>
        internal static void GetBaseInfoOfElementType(ElementType elementType, out List<string> baseSelects, out string baseFrom, out string tagCloud_TargetTable)
        {
            // The outputs are set first, so an unknown element type gives an empty list and two
            // empty strings rather than unassigned values.
            baseSelects = new List<string>();
            baseFrom = string.Empty;
            tagCloud_TargetTable = string.Empty;

            DataRow targetRow = LookupElementTypeRow(elementType);
            if (targetRow == null)
            {
                return;
            }

            string subRetVal = string.Empty;
            object retVal = targetRow[XmlDefine.ElementType.BaseSelects];
            // An empty BaseSelects is skipped so that it does not add one empty select item.
            if (retVal != null && retVal != DBNull.Value && retVal is string && ((string)retVal).Length > 0)
            {
                // Example: "A.Col1/B.Col2" gives two entries, A.Col1 and B.Col2. Split keeps empty
                // segments, so a doubled or trailing slash adds an empty entry.
                string[] selectStrings = ((string)retVal).Split(new char[] { _SPLIT_ELEMENT_COLUMN_VALUE });
                foreach (string select in selectStrings)
                {
                    baseSelects.Add(select);
                }
            }

            retVal = targetRow[XmlDefine.ElementType.BaseFrom];
            if (retVal != null && retVal != DBNull.Value && retVal is string)
            {
                baseFrom = (string)retVal;
            }

            retVal = targetRow[XmlDefine.ElementType.TagCloud_TargetTable];
            if (retVal != null && retVal != DBNull.Value && retVal is string)
            {
                tagCloud_TargetTable = (string)retVal;
            }
        }

        /// <summary>
        /// 条件リストから、指定クラス情報の指定可能要素定義情報を取得し、指定要素が含まれているかを確認する
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="elementType">要素種別</param>
        /// <returns>true:含まれている, false:含まれていない</returns>
        internal static bool IsSupportElementTypeOfCondition(string className, ElementType elementType)
        {
            // The name is worked out once and then compared with the Element column of each linked
            // ElementType row.
            string elementName = Enum.GetName(typeof(ElementType), Convert.ToInt32(elementType));

            DataRow targetRow = LookupConditionListRow(className);
            if (targetRow == null)
            {
                return false;
            }

            // Each child row is a link row. Its ElementTypeID is resolved to an ElementType row,
            // and that row's name decides the match.
            foreach (DataRow supportrow in targetRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionList_Rel_SupportedElementType))
            {
                if (supportrow != null)
                {
                    object retVal = supportrow[XmlDefine.Rel_SupportedElementType.IsSupport];
                    // Only an explicit false in IsSupport excludes a link. A DBNull or non-bool
                    // value is treated as supported, so the check goes on.
                    if (retVal == null || retVal == DBNull.Value || !(retVal is bool) || (bool)retVal)
                    {
                        retVal = supportrow[XmlDefine.Rel_SupportedElementType.ElementTypeID];
                        if (retVal != null && retVal != DBNull.Value && retVal is int)
                        {
                            // Each link costs one more Select on the ElementType table, and a link
                            // to a missing ID is skipped rather than reported.
                            DataRow elementTypeRow = LookupElementTypeRow((int)retVal);
                            if (elementTypeRow != null)
                            {
                                retVal = elementTypeRow[XmlDefine.ElementType.Element];
                                if (retVal != null && retVal != DBNull.Value && retVal is string && ((string)retVal).Equals(elementName))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 指定される要素種別が、指定条件クラスで対応しているか。
        /// </summary>
        /// <param name="inheritClassTypeList">フィルタリングクラスの継承ツリー</param>
        /// <param name="value">要素種別</param>
        /// <returns>対応している場合は、真。</returns>
        internal static bool IsSupportElementTypeOfConditionList(List<Type> inheritClassTypeList, ElementType value)
        {
            // Entries up to and including ParamCondition are skipped, and only the classes after
            // it are asked. Example: for [Object, ParamCondition, A, B] the result is true if A or
            // B lists the element type. If ParamCondition is absent, nothing is checked and the
            // result is false.
            bool isBeginInheritPart = false;
            foreach (Type inheritClassType in inheritClassTypeList)
            {
                if (!isBeginInheritPart)
                {
                    if (inheritClassType.Equals(typeof(ParamCondition)))
                    {
                        isBeginInheritPart = true;
                    }
                    continue;
                }
                else
                {
                    if (IsSupportElementTypeOfCondition(inheritClassType.Name, value))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 条件リストから、指定クラス情報の条件SQL要素リレーションを参照し、指定要素種別に該当する行情報を取得する。
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="elementType">要素種別</param>
        /// <returns>指定された行情報。該当なしの場合は、null。</returns>
        internal static DataRow LookupConditionSqlElementRow(string className, ElementType elementType)
        {
            string elementName = Enum.GetName(typeof(ElementType), Convert.ToInt32(elementType));

            DataRow targetRow = LookupConditionListRow(className);
            if (targetRow == null)
            {
                return null;
            }

            foreach (DataRow supportrow in targetRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionList_ConditionSqlElement))
            {
                if (supportrow != null)
                {
                    object retVal = supportrow[XmlDefine.ConditionSqlElement.ElementType];
                    if (retVal != null && retVal != DBNull.Value && retVal is string && ((string)retVal).Equals(elementName))
                    {
                        return supportrow;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 条件リストのSQL要素から、指定クラス情報の指定要素種別を取得し、指定継承クラスのExtractプロパティ内の条件SQL定義項をセットする。
        /// </summary>
        /// <param name="elementType">SQLを抽出する要素の種別</param>
        /// <param name="targetParamCond">条件SQL定義項をセットする、条件クラス</param>
        /// <param name="inheritClassTypeList">条件クラスの継承クラスリスト</param>
        internal static void SetInitDataToInheritedClasses(ElementType elementType, ParamCondition targetParamCond, List<Type> inheritClassTypeList)
        {
            bool isBeginInheritPart = false;
            // Support is checked over the whole chain before anything is written, so an
            // unsupported element type throws without partly filling targetParamCond.
            if (!IsSupportElementTypeOfConditionList(inheritClassTypeList, elementType))
            {
                // The last entry in the list is named as the target class in the message.
                string message = string.Format("Specified 'ElementType' is not supported. [ElementType: {0}][TargetName: {1}]", elementType, inheritClassTypeList[inheritClassTypeList.Count - 1].Name);
                throw new NotSupportedException(message);
            }

            // The same skip rule as IsSupportElementTypeOfConditionList is used, so exactly the
            // classes checked above are applied, in list order. Lists are appended and non-empty
            // TableQuery parts override earlier ones, so later classes extend or replace what
            // earlier classes set.
            foreach (Type inheritClassType in inheritClassTypeList)
            {
                if (!isBeginInheritPart)
                {
                    if (inheritClassType.Equals(typeof(ParamCondition)))
                    {
                        isBeginInheritPart = true;
                    }
                    continue;
                }

                // A class in the chain without a ConditionSqlElement row for this element type is
                // skipped quietly inside SetSqlElementData.
                SetSqlElementData(inheritClassType.Name, elementType, targetParamCond);
            }
        }

        /// <summary>
        /// 条件リストから、指定クラス情報の指定要素種別から、指定パラメーター型条件クラスに指定SQL要素行の設定値をセットする
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="elementType">要素種別</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        internal static void SetSqlElementData(string className, ElementType elementType, ParamCondition targetParamCond)
        {
            // No matching ConditionSqlElement row means this class contributes nothing for the
            // element type.
            DataRow targetRow = LookupConditionSqlElementRow(className, elementType);
            if (targetRow == null)
            {
                return;
            }

            // SQL要素から条件パラメータへ編集
            setSqlElementData_ConditionSqlElement(targetRow, targetParamCond);
            // Each setter reads the child rows of the same ConditionSqlElement row through its own
            // relation and writes its own ParamCondition members. Each one wraps its failures as
            // FormatException, so a failure in one stops the ones after it.
            setSqlElementData_SelectsElement(targetRow, targetParamCond);
            setSqlElementData_FromsElement(targetRow, targetParamCond);
            setSqlElementData_CrossJoinTypes(targetRow, targetParamCond);
            setSqlElementData_GroupbyElement(targetRow, targetParamCond);
            setSqlElementData_DataFilters(targetRow, targetParamCond);
        }


        /// <summary>
        /// 指定行の指定列を、指定する条件に属しているか確認し、元の値、もしくは指定された指定型の既定値を返却。
        /// 指定行の指定列が属していない条件へ指定されている場合は、指定する既定値を返却。
        /// </summary>
        /// <param name="targetRow">指定行</param>
        /// <param name="columnName">指定列</param>
        /// <param name="castType">条件する型</param>
        /// <param name="defValue">属していない場合に返却する既定値</param>
        /// <returns>取得値</returns>
        private static object getColumnData(DataRow targetRow, string columnName, Type castType, object defValue)
        {
            // The stored type must equal castType exactly, not merely be assignable to it. DBNull,
            // null or a value of another type, such as a string where a bool is expected, returns
            // defValue.
            object retVal = targetRow[columnName];
            if (retVal == null || retVal == DBNull.Value || !castType.Equals(retVal.GetType()))
            {
                return defValue;
            }

            return retVal;
        }

        /// <summary>
        /// 指定SQL要素から、指定パラメーター型条件クラスに指定SQL要素定義情報の設定値をセットする
        /// </summary>
        /// <param name="targetRow">追加先条件SQL要素</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        private static void setSqlElementData_ConditionSqlElement(DataRow targetRow, ParamCondition targetParamCond)
        {
            try
            {
                // DISTINCT句の編集
                object retValObject = getColumnData(targetRow, XmlDefine.ConditionSqlElement.DistinctFlag, typeof(bool), null);
                // The null default tells an absent DistinctFlag apart from false, so an absent
                // flag keeps the value an earlier class set.
                if (retValObject != null)
                {
                    targetParamCond.DistinctFlag = (bool)retValObject;
                }

                // 集計時TagCloudSqlの編集
                retValObject = getColumnData(targetRow, XmlDefine.ConditionSqlElement.TagCloudSql, typeof(string), null);
                // TagCloudSqlPart is likewise replaced only when this row has the column;
                // otherwise the earlier value stays.
                if (retValObject != null)
                {
                    targetParamCond.TagCloudSqlPart = (string)retValObject;
                }

                // FROM句共通情報の編集
                TableData tableData = new TableData();
                // Missing parts become empty strings, which the merge below treats as "not given".
                tableData.Condition = (string)getColumnData(targetRow, XmlDefine.ConditionSqlElement.TableQuery_Condition, typeof(string), string.Empty);
                tableData.Name = (string)getColumnData(targetRow, XmlDefine.ConditionSqlElement.TableQuery_Name, typeof(string), string.Empty);
                tableData.Join = (string)getColumnData(targetRow, XmlDefine.ConditionSqlElement.TableQuery_Join, typeof(string), string.Empty);
                // The first class to contribute creates TableQuery. Later classes replace only the
                // parts they fill in. Example: a base row with Name T1 followed by a derived row
                // with empty Name and Condition x leaves Name T1 and sets Condition to x.
                if (targetParamCond.TableQuery == null)
                {
                    targetParamCond.TableQuery = tableData;
                }
                else
                {
                    targetParamCond.TableQuery.Join = !string.IsNullOrEmpty(tableData.Join) ? tableData.Join : targetParamCond.TableQuery.Join;
                    targetParamCond.TableQuery.Name = !string.IsNullOrEmpty(tableData.Name) ? tableData.Name : targetParamCond.TableQuery.Name;
                    targetParamCond.TableQuery.Condition = !string.IsNullOrEmpty(tableData.Condition) ? tableData.Condition : targetParamCond.TableQuery.Condition;
                }

            }
            catch (Exception e)
            {
                // The cast and assignment failures above all surface as the same FormatException,
                // with the cause kept inside.
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 指定SQL要素から、指定パラメーター型条件クラスに指定SQL要素のSelect情報の設定値をセットする
        /// </summary>
        /// <param name="parentRow">追加先条件SQL要素</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        private static void setSqlElementData_SelectsElement(DataRow parentRow, ParamCondition targetParamCond)
        {
            try
            {
                // SELECT句依存情報のパース
                List<string> selectsElement = targetParamCond.Selects;
                // The existing list is reused, so Select entries from earlier classes in the chain
                // stay and this class's entries follow them.
                if (selectsElement == null)
                {
                    selectsElement = new List<string>();
                }

                // NO順に並び変え
                var Query = from r in parentRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionSqlElement_SelectsElement)
                            orderby r[XmlDefine.SelectsElement.No]
                            select r;

                // Rows arrive sorted by No, so entries are appended in the order the definition
                // gives rather than in table order.
                foreach (DataRow selectsDefineRow in Query)
                {
                    // データベースからの結果取得
                    string dataSelect = (string)getColumnData(selectsDefineRow, XmlDefine.SelectsElement.Select, typeof(string), string.Empty);

                    // 格納
                    selectsElement.Add(dataSelect);
                }

                // Assigning the list back matters when it was newly created above; otherwise it is
                // the same list that was read.
                targetParamCond.Selects = selectsElement;
            }
            catch (Exception e)
            {
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 指定SQL要素から、指定パラメーター型条件クラスに指定SQL要素のFrom情報の設定値をセットする
        /// </summary>
        /// <param name="parentRow">追加先条件SQL要素</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        private static void setSqlElementData_FromsElement(DataRow parentRow, ParamCondition targetParamCond)
        {
            try
            {
                // FROM句依存情報のパース
                List<TableData> fromsElement = targetParamCond.Froms;
                // As with Selects, From entries from earlier classes are kept and this class's
                // joins are appended after them.
                if (fromsElement == null)
                {
                    fromsElement = new List<TableData>();
                }

                // NO順に並び変え
                var Query = from r in parentRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionSqlElement_FromsElement)
                            orderby r[XmlDefine.FromsElement.No]
                            select r;

                foreach (DataRow fromsDefineRow in Query)
                {
                    // データベースからの結果取得
                    TableData joinData = new TableData();
                    // Each part falls back to an empty string, so a From row with a missing column
                    // still adds one TableData.
                    joinData.Join = (string)getColumnData(fromsDefineRow, XmlDefine.FromsElement.Join, typeof(string), string.Empty);
                    joinData.Name = (string)getColumnData(fromsDefineRow, XmlDefine.FromsElement.Name, typeof(string), string.Empty);
                    joinData.Condition = (string)getColumnData(fromsDefineRow, XmlDefine.FromsElement.Condition, typeof(string), string.Empty);

                    // 格納
                    fromsElement.Add(joinData);
                }

                // Assigning back makes sure a list created here reaches the condition.
                targetParamCond.Froms = fromsElement;
            }
            catch (Exception e)
            {
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 指定SQL要素から、指定パラメーター型条件クラスに指定SQL要素のCrossJoin情報の設定値をセットする
        /// </summary>
        /// <param name="parentRow">追加先条件SQL要素</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        private static void setSqlElementData_CrossJoinTypes(DataRow parentRow, ParamCondition targetParamCond)
        {
            try
            {
                // クロス結合依存情報のパース
                List<string> crossJoinTypes = targetParamCond.CrossJoinTypes;
                // Existing CrossJoinTypes entries are kept and new ones appended in No order.
                if (crossJoinTypes == null)
                {
                    crossJoinTypes = new List<string>();
                }

                // NO順に並び変え
                var Query = from r in parentRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionSqlElement_CrossJoinTypes)
                            orderby r[XmlDefine.CrossJoinTypes.No]
                            select r;

                foreach (DataRow selectsDefineRow in Query)
                {
                    // データベースからの結果取得
                    string dataCrossJoinType = (string)getColumnData(selectsDefineRow, XmlDefine.CrossJoinTypes.CrossJoinType, typeof(string), string.Empty);

                    // 格納
                    crossJoinTypes.Add(dataCrossJoinType);
                }

                targetParamCond.CrossJoinTypes = crossJoinTypes;
            }
            catch (Exception e)
            {
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 指定SQL要素から、指定パラメーター型条件クラスに指定SQL要素のGroupBy情報の設定値をセットする
        /// </summary>
        /// <param name="parentRow">追加先条件SQL要素</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        private static void setSqlElementData_GroupbyElement(DataRow parentRow, ParamCondition targetParamCond)
        {
            try
            {
                // GroupBy句依存情報のパース
                List<string> groupbyElement = targetParamCond.Groupbys;
                // Existing GroupBy entries are kept, and this class's entries follow in No order.
                if (groupbyElement == null)
                {
                    groupbyElement = new List<string>();
                }

                // NO順に並び変え
                var Query = from r in parentRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionSqlElement_GroupbyElement)
                            orderby r[XmlDefine.GroupbyElement.No]
                            select r;

                foreach (DataRow groupbyDefineRow in Query)
                {
                    // データベースからの結果取得
                    string dataGroupBy = (string)getColumnData(groupbyDefineRow, XmlDefine.GroupbyElement.GroupBy, typeof(string), string.Empty);

                    // 格納
                    groupbyElement.Add(dataGroupBy);
                }

                targetParamCond.Groupbys = groupbyElement;
            }
            catch (Exception e)
            {
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 指定SQL要素から、指定パラメーター型条件クラスに指定SQL要素のDataFilters情報の設定値をセットする
        /// </summary>
        /// <param name="parentRow">追加先条件SQL要素</param>
        /// <param name="targetParamCond">SQL要素をセットする条件クラス</param>
        private static void setSqlElementData_DataFilters(DataRow parentRow, ParamCondition targetParamCond)
        {
            try
            {
                // Filters from earlier classes in the chain are kept, and this class's filters are
                // appended in No order.
                List<DataFilters> dataFilters = targetParamCond.DataFilters;
                if (dataFilters == null)
                {
                    dataFilters = new List<DataFilters>();
                }

                // NO順に並び変え
                var Query = from r in parentRow.GetChildRows(XmlDefine.ReleasionShipName.ConditionSqlElement_DataFilters)
                            orderby r[XmlDefine.DataFilters.No]
                            select r;

                // Each child row becomes one DataFilters object made of an optional join operator
                // and one WHERE target.
                foreach (DataRow allowInspionDefineRow in Query)
                {
                    DataFilters filter = new DataFilters();

                    // Join情報の編集
                    string strJoin = (string)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Join, typeof(string), string.Empty);
                    // An empty Join leaves join null, meaning this filter carries no operator
                    // linking it to the one before.
                    ConditionJoinType? join = null;
                    if (!string.IsNullOrEmpty(strJoin))
                    {
                        // The comparison ignores case against the enum names, so "and", "And" and
                        // "AND" all give ConditionJoinType.And; any other text, such as "xor",
                        // throws FormatException.
                        if (strJoin.ToUpper() == ((ConditionJoinType)ConditionJoinType.And).ToString().ToUpper())
                        {
                            join = ConditionJoinType.And;
                        }
                        else if (strJoin.ToUpper() == ((ConditionJoinType)ConditionJoinType.Or).ToString().ToUpper())
                        {
                            join = ConditionJoinType.Or;
                        }
                        else
                        {
                            string message = string.Format("Specified join operator is not supported. [Join: {0}]", strJoin.ToString());
                            throw new FormatException(message);
                        }
                    }

                    // WHERE対象となるコラム情報の編集
                    WhereTargetData whereTargetbject = new WhereTargetData();
                    string valField = (string)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Target_Field, typeof(string), string.Empty);
                    // A missing Target_IsBitComparison defaults to false, so the column is treated
                    // as a plain value rather than flags.
                    bool valIsFlags = (bool)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Target_IsBitComparison, typeof(bool), false);
                    string valValueType = (string)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Target_ValueType, typeof(string), string.Empty);
                    string valInitialValue = (string)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Target_InitialValue, typeof(string), string.Empty);
                    // The initial value text goes through
                    // SqlElementExtract.SpecialTagToLiteralValue before conversion, as
                    // Target_Value does below; Target_Field and Target_Formula do not.
                    valInitialValue = SqlElementExtract.SpecialTagToLiteralValue(valInitialValue);

                    // The resolved type is used for both the initial value and the comparison
                    // value, so both strings must be convertible to it.
                    Type fieldType = SqlElementExtract.GetTypeOnCurrentDomain(valValueType);
                    if (fieldType == null)
                    {
                        string message = string.Format("Data type applicable on current domains does not exist. [Type: {0}]", valValueType);
                        throw new FormatException(message);
                    }

                    // fieldInitialValue and the field's type and flag setting are bundled into one
                    // TargetColumn for the WHERE target.
                    object fieldInitialValue = DetoxicateUtility.ConvertStringToTrueValue(valInitialValue, fieldType);
                    TargetColumn targetFiled = new TargetColumn(valField, fieldType, valIsFlags, fieldInitialValue);
                    whereTargetbject.TargetField = targetFiled;

                    // WHERE対象となる値コントロール情報の編集
                    string strFormula = (string)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Target_Formula, typeof(string), string.Empty);
                    string strValue = (string)getColumnData(allowInspionDefineRow, XmlDefine.DataFilters.Target_Value, typeof(string), string.Empty);
                    strValue = SqlElementExtract.SpecialTagToLiteralValue(strValue);
                    // The formula text is converted to ConditionFormulaType by the same utility
                    // and then cast. If the conversion does not give that enum, the cast throws
                    // and the general catch wraps it.
                    object condFormula = DetoxicateUtility.ConvertStringToTrueValue(strFormula, typeof(ConditionFormulaType));
                    object condValue = DetoxicateUtility.ConvertStringToTrueValue(strValue, fieldType);
                    whereTargetbject.Formula = (ConditionFormulaType)condFormula;
                    whereTargetbject.ParamValue = condValue;

                    // Join and target are filled only after every conversion has succeeded, so a
                    // bad row throws before it is added to the list.
                    filter.Join = join;
                    filter.Target = whereTargetbject;

                    dataFilters.Add(filter);
                }

                targetParamCond.DataFilters = dataFilters;
            }
            catch (FormatException)
            {
                // FormatExceptions raised above keep their specific message, and only other
                // exceptions are wrapped in the general one.
                throw;
            }
            catch (Exception e)
            {
                throw new FormatException("SQL Extraction and construction of structure member failed.", e);
            }
        }

        /// <summary>
        /// 条件SQL定義定義テーブルから、IOlist型ごとのタグクラウド用SQLディクショナリの取得を行う。
        /// </summary>
        /// <returns>IOlist型ごとのタグクラウド用SQLディクショナリ</returns>
        internal static Dictionary<ElementType, string> GetTagCloudSqlDictionary()
        {
            // The data is not loaded here; some earlier lookup must have triggered
            // LoadInitialData, or the else branch throws InvalidOperationException.
            Dictionary<ElementType, string> reDictionary = new Dictionary<ElementType, string>();
            if (_initialData != null)
            {
                // 条件SQLテーブルの行数分ループを回す
                DataTable dt = _initialData.Tables[XmlDefine.TableName.ConditionSqlElement];
                foreach (DataRow row in dt.Rows)
                {
                    // Enum.Parse reads the stored member name, and a name that ElementType does
                    // not define throws.
                    ElementType keyType = (ElementType)Enum.Parse(typeof(ElementType), row["ElementType"].ToString());
                    object workTag = row["TagCloudSql"];
                    // A DBNull TagCloudSql converts to an empty string, so rows without tag cloud
                    // SQL are skipped by this length test.
                    if (workTag != null && workTag.ToString().Length > 0)
                    {
                        // 特殊タグを展開
                        string localReValue = SqlElementExtract.SpecialTagToLiteralValue(workTag.ToString());

                        // KeyTypeが存在するかチェック
                        if (reDictionary.ContainsKey(keyType))
                        {
                            // Several rows for one element type are joined in table order; rows
                            // with SQL a and then b give "a UNION ALL b".
                            reDictionary[keyType] = reDictionary[keyType] + " UNION ALL " + localReValue;
                        }
                        else
                        {
                            reDictionary[keyType] = localReValue;
                        }
                    }
                }
            }
            else
            {
                string message = string.Format("The Condition definition file is not read.");
                throw new InvalidOperationException(message);
            }
            return reDictionary;
        }

        /// <summary>
        /// 表示箇所情報を含めた条件設定内容の妥当性を確認する
        /// </summary>
        /// <param name="view">画面区分</param>
        /// <param name="targetClassName">設定先条件クラス名</param>
        /// <param name="target">設定先項目</param>
        /// <param name="formula">設定先比較式</param>
        /// <param name="value">設定先値</param>
        /// <returns>確認結果</returns>
        internal static ConditionUtility.CheckConditionResult CheckConditionSetting(ConditionUtility.TargetView view, string targetClassName, ConditionTargetType target, ConditionFormulaType formula, object value)
        {
            // The checks run in a fixed order (view, formula, value) and the first failure is
            // returned. An unknown class therefore ends here as TargetError_Invalid.
            ConditionUtility.CheckConditionResult rt = checkSupportViewOfCondition(targetClassName, view);
            if (rt != ConditionUtility.CheckConditionResult.Success)
            {
                return rt;
            }

            // This call can also throw FormatException when the row's formula column is not a
            // bool, instead of returning a result.
            if (!IsSupportComparisonOfCondition(targetClassName, formula))
            {
                return ConditionUtility.CheckConditionResult.FormulaError_Target;
            }

            // Empty and NotEmpty skip the value check entirely, so any value, including null,
            // passes for them.
            if (formula != ConditionFormulaType.Empty && formula != ConditionFormulaType.NotEmpty)
            {
                // Only the class's own row is checked here, not its inheritance chain.
                rt = checkConditionSetting(targetClassName, value);
                if (rt != ConditionUtility.CheckConditionResult.Success)
                {
                    return rt;
                }
            }

            return ConditionUtility.CheckConditionResult.Success;
        }

        /// <summary>
        /// 条件設定内容の妥当性を確認する
        /// </summary>
        /// <param name="className">クラス名</param>
        /// <param name="value">設定値</param>
        /// <returns>確認結果</returns>
        private static ConditionUtility.CheckConditionResult checkConditionSetting(string className, object value)
        {
            DataRow targetRow = null;
            // GetConditionValueType throws if the class or its InitialValueType cannot be
            // resolved. The view check has already confirmed the row exists.
            Type valueType = GetConditionValueType(className, out targetRow);

            object minValue = targetRow[XmlDefine.ConditionList.MinValue];
            object maxValue = targetRow[XmlDefine.ConditionList.MaxValue];

            // ConditionUtility.ConvertValue turns the raw value into the class's value type; a
            // null result is reported as a data type error.
            object checkValue = ConditionUtility.ConvertValue(value, valueType);
            if (checkValue == null)
            {
                return ConditionUtility.CheckConditionResult.ValueError_DataType;
            }

            // string, bool and Guid skip all range checks. So does any other type not named in the
            // branches below, such as decimal, which passes straight to Success.
            if (valueType != typeof(string) && valueType != typeof(bool) && valueType != typeof(Guid))
            {
                if (valueType == typeof(int) || valueType == typeof(long) || valueType == typeof(double))
                {
                    // Bounds are inclusive and compared as doubles. Example: with MinValue 1 and
                    // MaxValue 10, a value of 0 gives ValueError_Lower, 11 gives ValueError_Upper,
                    // and 1 or 10 passes. A DBNull bound is not checked.
                    if (minValue != null && minValue != DBNull.Value)
                    {
                        // The stored bound is converted to double before the comparison, so int
                        // and long values are also compared as doubles.
                        double dMinValue = (double)ConditionUtility.ConvertValue(minValue, typeof(double));
                        if (dMinValue > Convert.ToDouble(checkValue))
                        {
                            return ConditionUtility.CheckConditionResult.ValueError_Lower;
                        }
                    }
                    if (maxValue != null && maxValue != DBNull.Value)
                    {
                        double dMaxValue = (double)ConditionUtility.ConvertValue(maxValue, typeof(double));
                        if (dMaxValue < Convert.ToDouble(checkValue))
                        {
                            return ConditionUtility.CheckConditionResult.ValueError_Upper;
                        }
                    }
                }
                else if (valueType == typeof(DateTime))
                {
                    if (minValue != null && minValue != DBNull.Value)
                    {
                        // The DateTime bounds are converted with the class's own value type and
                        // compared inclusively, like the numeric ones.
                        DateTime dMinValue = (DateTime)ConditionUtility.ConvertValue(minValue, valueType);
                        if (dMinValue > Convert.ToDateTime(checkValue))
                        {
                            return ConditionUtility.CheckConditionResult.ValueError_Lower;
                        }
                    }
                    if (maxValue != null && maxValue != DBNull.Value)
                    {
                        DateTime dMaxValue = (DateTime)ConditionUtility.ConvertValue(maxValue, valueType);
                        if (dMaxValue < Convert.ToDateTime(checkValue))
                        {
                            return ConditionUtility.CheckConditionResult.ValueError_Upper;
                        }
                    }
                }
                else if (valueType.IsEnum)
                {
                    // Only values the enum defines pass. A combined flags value that has no member
                    // of its own, such as 3 when only 1 and 2 are named, is rejected here before
                    // the bit test below.
                    if (!Enum.IsDefined(valueType, checkValue))
                    {
                        return ConditionUtility.CheckConditionResult.ValueError_DataType;
                    }

                    // For enums, MinValue is a comma-separated list of accepted member values;
                    // without it every defined value is accepted.
                    if (minValue != null && minValue != DBNull.Value)
                    {
                        string[] values = minValue.ToString().Split(new char[] { Convert.ToChar(",") });
                        // IsBitComparison chooses the test: a bit mask built from the list, or
                        // exact membership in the list.
                        bool isBitComparisonValue = Convert.ToBoolean(targetRow[XmlDefine.ConditionList.IsBitComparison]);

                        if (isBitComparisonValue)
                        {
                            // containsZero records whether 0 is listed, because 0 always fits
                            // inside any mask and would otherwise pass.
                            bool containsZero = false;
                            int tmpValue = 0;
                            int allValue = 0;
                            for (int i = 0; i < values.Length; i++)
                            {
                                tmpValue = (int)ConditionUtility.ConvertValue(values[i], valueType);
                                // The entries are added up to form the mask; for distinct
                                // single-bit values the sum equals their bitwise OR.
                                allValue += tmpValue;
                                if (tmpValue == 0)
                                {
                                    containsZero = true;
                                }
                            }
                            // Example: the list "1,2,4" gives a mask of 7. A value of 5 passes,
                            // because 5 | 7 = 7. A value of 8 fails, because 8 | 7 = 15. A value
                            // of 0 fails unless 0 is listed.
                            if ((((int)checkValue | allValue) != allValue) || ((int)checkValue == 0 && !containsZero))
                            {
                                return ConditionUtility.CheckConditionResult.ValueError_Accept;
                            }
                        }
                        else
                        {
                            // Without bit comparison, the value must equal one listed entry
                            // exactly; the list "1,3" rejects 2 with ValueError_Accept.
                            bool isMatch = false;
                            for (int i = 0; i < values.Length; i++)
                            {
                                int tmpValue = (int)ConditionUtility.ConvertValue(values[i], valueType);
                                if ((int)checkValue == tmpValue)
                                {
                                    isMatch = true;
                                    break;
                                }
                            }
                            if (!isMatch)
                            {
                                return ConditionUtility.CheckConditionResult.ValueError_Accept;
                            }
                        }
                    }
                }
            }

            return ConditionUtility.CheckConditionResult.Success;
        }

        /// <summary>
        /// 指定条件クラスの、条件種別を返却する。
        /// </summary>
        /// <param name="className">指定条件クラス名</param>
        /// <param name="targetRow">条件リスト上の指定クラスのデータ行</param>
        /// <returns>条件種別</returns>
        internal static Type GetConditionValueType(string className, out DataRow targetRow)
        {
            //条件種別
            targetRow = LookupConditionListRow(className);
            // Unlike LookupConditionListRow, a missing class is an error here, because callers
            // need both the row and the type.
            if (targetRow == null)
            {
                throw new FormatException(string.Format("Target information on operator '{0}' is Not Found.", className));
            }
            // The InitialValueType text is resolved to a Type, and a name that does not resolve
            // throws FormatException.
            Type valueType = SqlElementExtract.GetTypeOnCurrentDomain(targetRow[XmlDefine.ConditionList.InitialValueType].ToString());
            if (valueType == null)
            {
                throw new FormatException(string.Format("Row information on operator '{0}' is Not Found.", XmlDefine.ConditionList.InitialValueType));
            }

            return valueType;
        }

        /// <summary>
        /// 条件XMLファイルのXML要素のデータセット
        /// </summary>
        /// <returns>条件XMLファイルのXML要素のデータセット</returns>
        internal static Dictionary<string, ConditionXmlData> EnumerateConditionXmlData()
        {
            Dictionary<string, ConditionXmlData> returnValue = new Dictionary<string, ConditionXmlData>();
            // The load is triggered here if needed, unlike GetTagCloudSqlDictionary, which throws
            // when nothing has been loaded.
            if (_initialData == null)
            {
                LoadInitialData();
            }
            DataTable tagnameTable = _initialData.Tables[XmlDefine.TableName.ConditionList];
            DataTable elementTable = _initialData.Tables[XmlDefine.TableName.ConditionSqlElement];

            foreach (DataRow row in tagnameTable.Rows)
            {
                // Abstract classes are left out, so the result holds only classes that can be used
                // directly.
                if (!Convert.ToBoolean(row[XmlDefine.ConditionList.IsAbstractClass]))
                {
                    // SQL element rows are found with a numeric filter on ConditionListID rather
                    // than through the relation; an ID of 7 gives the filter "ConditionListID =
                    // 7".
                    DataRow[] targetRows = elementTable.Select(XmlDefine.ConditionSqlElement.ConditionListID + " = " + Convert.ToInt32(row[XmlDefine.ConditionList.ID]));
                    ConditionXmlData data = new ConditionXmlData();
                    data.ConditionName = row[XmlDefine.ConditionList.ClassName].ToString();
                    data.ValueType = SqlElementExtract.GetTypeOnCurrentDomain(row[XmlDefine.ConditionList.InitialValueType].ToString());
                    data.IsFlags = Convert.ToBoolean(row[XmlDefine.ConditionList.IsBitComparison]);
                    // A DBNull bound converts to an empty string, so a missing bound shows up as
                    // empty text rather than null.
                    data.MinValue = row[XmlDefine.ConditionList.MinValue].ToString();
                    data.MaxValue = row[XmlDefine.ConditionList.MaxValue].ToString();
                    data.SupportElements = new Dictionary<ElementType, SupportedElement>();
                    foreach (DataRow elementRow in targetRows)
                    {
                        // If two rows of one class share an element type, the later row replaces
                        // the earlier one in SupportElements.
                        ElementType type = (ElementType)Enum.Parse(typeof(ElementType), elementRow[XmlDefine.ConditionSqlElement.ElementType].ToString());
                        data.SupportElements[type] = new SupportedElement(type, elementRow[XmlDefine.ConditionSqlElement.TagCloudSql].ToString());
                    }
                    data.SupportFormulas = new Dictionary<ConditionFormulaType, bool>();
                    // formulaFieldNames is the reverse of _rowNameOfFormula. Both list the same
                    // twelve column and formula pairs, so the enumeration and the single-formula
                    // check read the same columns.
                    foreach (KeyValuePair<string, ConditionFormulaType> formulaField in formulaFieldNames)
                    {
                        // Each Is* column is converted with Convert.ToBoolean, giving every class
                        // an entry for all twelve formulas.
                        data.SupportFormulas[formulaField.Value] = Convert.ToBoolean(row[formulaField.Key]);
                    }
                    // Entries are keyed by class name, so a duplicated ClassName keeps only the
                    // last row read.
                    returnValue[data.ConditionName] = data;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 比較式の、メンバ名からデータベースからの返却値に対して返却行文字列を取得するためのディクショナリ
        /// </summary>
        private static Dictionary<string, ConditionFormulaType> formulaFieldNames = new Dictionary<string, ConditionFormulaType>()
        {
            {"IsBeginWith", ConditionFormulaType.BeginWith},
            {"IsEndsWith", ConditionFormulaType.EndsWith},
            {"IsEqual", ConditionFormulaType.Equal},
            {"IsNotEqual", ConditionFormulaType.NotEqual},
            {"IsNotMatch", ConditionFormulaType.NotMatch},
            {"IsMatch", ConditionFormulaType.Match},
            {"IsLessEqual", ConditionFormulaType.LessEqual},
            {"IsGreaterEqual", ConditionFormulaType.GreaterEqual},
            {"IsAny", ConditionFormulaType.Any},
            {"IsNotAny", ConditionFormulaType.NotAny},
            {"IsEmpty", ConditionFormulaType.Empty},
            {"IsNotEmpty", ConditionFormulaType.NotEmpty}
        };
    }
}
