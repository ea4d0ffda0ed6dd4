/*
 * Defines the object model that XmlSerializer fills from a report definition XML document: a
 * report element with attributes and a list of tables, each table with optional sort, condition,
 * join, distribution, ratio and calculation elements and a list of columns. Flag and type
 * attributes are kept as raw strings and read through [XmlIgnore] properties that use the
 * case-insensitive helpers in DefinitionBase. Derived values (the table and column lookup maps,
 * the CultureInfo and the range labels) are built on first access and cached in private fields, so
 * changes made to the serialized properties after that first access are not reflected.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// 帳票の定義情報の基底クラスです。
    /// </summary>
    public class DefinitionBase
    {
        /// <summary>
        /// 2つの文字列が同値であるかどうかを判断します。
        /// </summary>
        /// <param name="s">比較元の文字列</param>
        /// <param name="t">比較先の文字列</param>
        /// <returns>比較元の文字列と比較先の文字列が同値であるかどうか（大文字と小文字を無視）。</returns>
        protected bool IsSame(string s, string t)
        {
            // Compares lower-cased copies, so "AND" matches "and"; a null on either side gives
            // false, even when both are null.
            return s != null && t != null && s.ToLower() == t.ToLower();
        }

        /// <summary>
        /// 文字列が、"true"を意味するかどうか判別します。
        /// </summary>
        /// <param name="s">文字列</param>
        /// <returns>文字列が、"true"を意味するかどうか。null は falseを意味します</returns>
        protected bool IsTrue(string s)
        {
            // Only the text true in any letter case counts; values such as "1", "yes" or an empty
            // string give false.
            return s != null && s.ToLower() == "true";
        }
    }

    /// <summary>
    /// 帳票の定義情報です。
    /// </summary>
    [XmlRoot("report")]
    public class ReportDefinition : DefinitionBase
    {
        /// <summary>
        /// 帳票名。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// キー。
        /// </summary>
        [XmlAttribute("id")]
        public string Id { get; set; }

        /// <summary>
        /// テンプレートファイルのパス。
        /// </summary>
        [XmlAttribute("template")]
        public string Template { get; set; }

        /// <summary>
        /// ドキュメントの出力形式。
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// ドキュメントのロケール。
        /// </summary>
        [XmlAttribute("culture")]
        public string Culture { get; set; }

        /// <summary>
        /// 表定義情報群。
        /// </summary>
        [XmlArray("tables")]
        [XmlArrayItem("table")]
        public TableDefinition[] Tables { get; set; }

        /// <summary>
        /// ロケールの情報。
        /// </summary>
        private CultureInfo cultureInfo;

        /// <summary>
        /// 表定義情報マップ。
        /// </summary>
        private Dictionary<string, TableDefinition> tableMap;

        /// <summary>
        /// 表定義情報マップを作成する。
        /// </summary>
        /// <returns>表定義情報マップ。</returns>
        private Dictionary<string, TableDefinition> CreateTableMap()
        {
            // Builds the map from Tables keyed by each table's Key; a later table with the same
            // key replaces an earlier one, and a table with a null Key makes ToString throw.
            Dictionary<string, TableDefinition> tableMap = new Dictionary<string, TableDefinition>();
            // A report without a tables element yields an empty map, so every GetTable call then
            // returns null.
            if (Tables == null)
            {
                return tableMap;
            }
            foreach (TableDefinition table in Tables)
            {
                tableMap[table.Key.ToString()] = table;
            }
            return tableMap;
        }

        /// <summary>
        /// キーで表定義情報を取得する。
        /// </summary>
        /// <param name="key">キー。</param>
        /// <returns>表定義情報。</returns>
        public TableDefinition GetTable(string key)
        {
            if (tableMap == null)
            {
                // The map is built once on first lookup and cached; tables added to or replaced in
                // Tables afterwards are not seen by later lookups.
                tableMap = CreateTableMap();
            }
            TableDefinition table;
            // Keys match exactly and case-sensitively, unlike the IsSame helper; an unknown key
            // gives null, while a null key makes TryGetValue throw ArgumentNullException.
            if (!tableMap.TryGetValue(key, out table))
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// ロケールの情報。
        /// </summary>
        [XmlIgnore]
        public CultureInfo CultureInfo
        {
            get
            {
                if (cultureInfo == null)
                {
                    // Computed on first read and cached, so setting Culture after the first read
                    // has no effect on this property.
                    cultureInfo = MakeCultureInfo();
                }
                return cultureInfo;
            }
        }

        /// <summary>
        /// ロケールの情報を作る。
        /// </summary>
        /// <returns></returns>
        private CultureInfo MakeCultureInfo()
        {
            try
            {
                if (string.IsNullOrEmpty(Culture))
                {
                    // The "en" default is written back into Culture, so after the first read of
                    // CultureInfo a missing culture attribute shows up as "en".
                    Culture = "en";
                }
                // An unknown culture name makes GetCultureInfo throw; the empty catch then falls
                // through to the invariant culture below.
                return CultureInfo.GetCultureInfo(Culture);
            }
            catch
            {
            }
            // Reached only when GetCultureInfo threw; the invariant culture is returned and
            // cached, while Culture keeps the name that failed.
            return CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// 表の定義情報です。
    /// </summary>
    public class TableDefinition : DefinitionBase
    {
        /// <summary>
        /// キー。
        /// </summary>
        [XmlAttribute("key")]
        public string Key { get; set; }

        /// <summary>
        /// 出力する表データの最大件数。
        /// </summary>
        [XmlAttribute("maxDataCount")]
        public uint MaxDataCount { get; set; }

        /// <summary>
        /// 表の最大件数より少ない場合に、表の最大行数まで空行を挿入するかどうか。
        /// </summary>
        [XmlAttribute("fixDataRows")]
        public string FixDataRows { get; set; }

        /// <summary>
        /// 枠線位置を枠の外側にするかどうか。
        /// </summary>
        [XmlAttribute("fixOutside")]
        public string FixOutside { get; set; }

        /// <summary>
        /// ソースの表のキー。
        /// </summary>
        [XmlAttribute("sourceTable")]
        public string SourceTable { get; set; }

        /// <summary>
        /// ソート。
        /// </summary>
        [XmlElement("sort")]
        public SortDefinition Sort { get; set; }

        /// <summary>
        /// 条件。
        /// </summary>
        [XmlElement("condition")]
        public ConditionDefinition Condition { get; set; }

        /// <summary>
        /// 結合。
        /// </summary>
        [XmlElement("join")]
        public JoinDefinition Join { get; set; }

        /// <summary>
        /// 度数分布。
        /// </summary>
        [XmlElement("distribution")]
        public DistributionDefinition Distribution { get; set; }

        /// <summary>
        /// 比率の算出。
        /// </summary>
        [XmlElement("ratio")]
        public RatioDefinition Ratio { get; set; }

        /// <summary>
        /// 演算。
        /// </summary>
        [XmlElement("calculation")]
        public CalculationDefinition Calculation { get; set; }

        /// <summary>
        /// 表列定義情報群。
        /// </summary>
        [XmlArray("columns")]
        [XmlArrayItem("column")]
        public ColumnDefinition[] Columns { get; set; }

        /// <summary>
        /// 表列定義情報マップ。
        /// </summary>
        private Dictionary<string, ColumnDefinition> columnMap;

        /// <summary>
        /// 表列定義情報マップを作成します。
        /// </summary>
        /// <returns> 表列定義情報マップ。</returns>
        private Dictionary<string, ColumnDefinition> CreateColumnMap()
        {
            // Follows the same rules as the table map: the last duplicate key wins, a null Key
            // throws, and a table without a columns element gets an empty map.
            Dictionary<string, ColumnDefinition> columnMap = new Dictionary<string, ColumnDefinition>();
            if (Columns == null)
            {
                return columnMap;
            }
            foreach (ColumnDefinition column in Columns)
            {
                columnMap[column.Key.ToString()] = column;
            }
            return columnMap;
        }

        /// <summary>
        /// キーで表列定義情報を取得します。
        /// </summary>
        /// <param name="key">キー。</param>
        /// <returns>表列定義情報。</returns>
        public ColumnDefinition GetColumn(string key)
        {
            if (columnMap == null)
            {
                // Built once on the first call and cached, so columns changed in Columns
                // afterwards are not seen by later lookups.
                columnMap = CreateColumnMap();
            }
            ColumnDefinition column;
            // Keys match exactly and case-sensitively; a null key makes TryGetValue throw
            // ArgumentNullException.
            if (!columnMap.TryGetValue(key, out column))
            {
                return null;
            }
            return column;
        }

        /// <summary>
        /// キーで表の列名を取得します。
        /// </summary>
        /// <param name="key">キー。</param>
        /// <returns>表の列名。</returns>
        public string GetColumnName(string key)
        {
            // Returns null both when the key is unknown and when the column exists but its element
            // has no text.
            ColumnDefinition column = GetColumn(key);
            if (column != null)
            {
                return column.Name;
            }
            return null;
        }

        /// <summary>
        /// 表の最大行数まで空行を挿入するかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsFixedDataRows
        {
            get
            {
                // Reads the fixDataRows attribute through IsTrue, so a missing attribute means
                // false.
                return IsTrue(FixDataRows);
            }
        }

        /// <summary>
        /// 枠線位置を枠の外側にするかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsFixedOutside
        {
            get
            {
                // Reads the fixOutside attribute the same way: only true in any letter case turns
                // it on.
                return IsTrue(FixOutside);
            }
        }

        /// <summary>
        /// デフォルトの表定義情報を作ります。
        /// </summary>
        /// <param name="key">キー。</param>
        /// <returns>表定義情報。</returns>
        public static TableDefinition Default(string key)
        {
            // Only Key is set: MaxDataCount is 0, both flags read false, and sort, condition,
            // join, distribution, ratio, calculation and columns are all null, so GetColumn
            // returns null for any non-null key.
            return new TableDefinition()
            {
                Key = key
            };
        }
    }

    /// <summary>
    /// 表列の定義情報です。
    /// </summary>
    public class ColumnDefinition : DefinitionBase
    {
        /// <summary>
        /// 索引の列のキー。
        /// </summary>
        public const string Index = "Index";

        /// <summary>
        /// 度数分布の列のキー。
        /// </summary>
        public const string Range = "Range";

        /// <summary>
        /// 比率の列のキー。
        /// </summary>
        public const string Ratio = "Ratio";

        /// <summary>
        /// カウントの列のキー。
        /// </summary>
        public const string Count = "Count";

        /// <summary>
        /// キー。
        /// </summary>
        [XmlAttribute("key")]
        public string Key { get; set; }

        /// <summary>
        /// 名称。
        /// </summary>
        [XmlText]
        public string Name { get; set; }
    }

    /// <summary>
    /// ソートの定義情報です。
    /// </summary>
    public class SortDefinition : DefinitionBase, ITargetColumn
    {
        /// <summary>
        /// ソート条件とする列のキー。
        /// </summary>
        [XmlAttribute("targetColumn")]
        public string TargetColumn { get; set; }

        /// <summary>
        /// 降順。
        /// </summary>
        [XmlAttribute("descending")]
        public string Descending { get; set; }

        /// <summary>
        /// 降順かどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsDescending
        {
            get
            {
                // A missing or unrecognised descending attribute means ascending.
                return IsTrue(Descending);
            }
        }
    }

    /// <summary>
    /// 条件の定義情報です。
    /// </summary>
    public class ConditionDefinition : DefinitionBase, ITargetColumn
    {
        /// <summary>
        /// Typeの条件：And。
        /// </summary>
        private const string TextAnd = "and";

        /// <summary>
        /// Typeの条件：Or。
        /// </summary>
        private const string TextOr = "or";

        /// <summary>
        /// Typeの条件：Not。
        /// </summary>
        private const string TextNot = "not";

        /// <summary>
        /// 条件の種類：And、Or、Not。
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// 条件とする列のキー。
        /// </summary>
        [XmlAttribute("targetColumn")]
        public string TargetColumn { get; set; }

        /// <summary>
        /// 条件値を等しくする。
        /// </summary>
        [XmlAttribute("equal")]
        public string Equal { get; set; }

        /// <summary>
        /// 条件値を等しくない。
        /// </summary>
        [XmlAttribute("notEqual")]
        public string NotEqual { get; set; }

        /// <summary>
        /// 条件値を値より大きくする。
        /// </summary>
        [XmlAttribute("greaterThan")]
        public string GreaterThan { get; set; }

        /// <summary>
        /// 条件値を値より小さくする。
        /// </summary>
        [XmlAttribute("lessThan")]
        public string LessThan { get; set; }

        /// <summary>
        /// 条件値を値より大きいか等しくする。
        /// </summary>
        [XmlAttribute("greaterEqual")]
        public string GreaterEqual { get; set; }

        /// <summary>
        /// 条件値を値より小さいか等しくする。
        /// </summary>
        [XmlAttribute("lessEqual")]
        public string LessEqual { get; set; }

        /// <summary>
        /// 条件値を指定する文字列を含むようにする。
        /// </summary>
        [XmlAttribute("match")]
        public string Match { get; set; }

        /// <summary>
        /// 複数の条件。
        /// </summary>
        [XmlElement("condition")]
        public ConditionDefinition[] Conditions { get; set; }

        /// <summary>
        /// 条件の種類が And であるかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsTypeAnd
        {
            get
            {
                // Type is matched case-insensitively, so "AND" and "And" both count; a null or
                // unknown Type leaves all three of these properties false.
                return IsSame(Type, TextAnd);
            }
        }

        /// <summary>
        /// 条件の種類が Or であるかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsTypeOr
        {
            get
            {
                return IsSame(Type, TextOr);
            }
        }

        /// <summary>
        /// 条件の種類が Not であるかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsTypeNot
        {
            get
            {
                return IsSame(Type, TextNot);
            }
        }
    }

    /// <summary>
    /// 結合の定義情報です。
    /// </summary>
    public class JoinDefinition : DefinitionBase, ITargetColumn, ISourceColumn
    {
        /// <summary>
        /// 結合元とする列のキー。
        /// </summary>
        [XmlAttribute("sourceColumn")]
        public string SourceColumn { get; set; }

        /// <summary>
        /// 結合先とする表のキー。
        /// </summary>
        [XmlAttribute("targetTable")]
        public string TargetTable { get; set; }

        /// <summary>
        /// 結合先とする列のキー。
        /// </summary>
        [XmlAttribute("targetColumn")]
        public string TargetColumn { get; set; }
    }

    /// <summary>
    /// 度数分布の定義情報です。
    /// </summary>
    public class DistributionDefinition : DefinitionBase
    {
        /// <summary>
        /// 度数分布の範囲の定義情報。
        /// </summary>
        [XmlElement("range")]
        public RangeDefinition Range { get; set; }

        /// <summary>
        /// 度数分布の範囲の定義情報群。
        /// </summary>
        [XmlArray("ranges")]
        [XmlArrayItem("range")]
        public RangeDefinition[] Ranges { get; set; }
    }

    /// <summary>
    /// 比率の算出の定義情報です。
    /// </summary>
    public class RatioDefinition : DefinitionBase, ITargetColumn
    {
        /// <summary>
        /// 比率を求める列のキー。
        /// </summary>
        [XmlAttribute("targetColumn")]
        public string TargetColumn { get; set; }

        /// <summary>
        /// 度数分布の範囲の定義情報。
        /// </summary>
        [XmlElement("range")]
        public RangeDefinition Range { get; set; }

        /// <summary>
        /// 度数分布の範囲の定義情報群。
        /// </summary>
        [XmlArray("ranges")]
        [XmlArrayItem("range")]
        public RangeDefinition[] Ranges { get; set; }
    }

    /// <summary>
    /// 範囲の定義情報です。
    /// </summary>
    public class RangeDefinition : DefinitionBase
    {
        /// <summary>
        /// 下端。
        /// </summary>
        [XmlAttribute("from")]
        public double From { get; set; }

        /// <summary>
        /// 上端。
        /// </summary>
        [XmlAttribute("to")]
        public double To { get; set; }

        /// <summary>
        /// 上端を指定せずに、下端からの幅を指定する。
        /// </summary>
        [XmlAttribute("width")]
        public double Width { get; set; }

        /// <summary>
        /// ラベルの書式。
        /// </summary>
        [XmlText]
        public string LabelFormat { get; set; }

        /// <summary>
        /// ラベル。
        /// </summary>
        [XmlIgnore]
        public string Label
        {
            get
            {
                // The label is built once and cached; MakeLabel also rewrites To, so later changes
                // to From, To or Width do not change the label.
                if (label == null)
                {
                    label = MakeLabel();
                }
                return label;
            }
        }

        /// <summary>
        /// ラベル。
        /// </summary>
        private string label;

        /// <summary>
        /// ラベルを作る。
        /// </summary>
        /// <returns>ラベル。</returns>
        private string MakeLabel()
        {
            // With a positive width and no usable upper end, the upper end becomes From plus
            // Width; for example From 10, Width 5 and To left at 0 give To 15. When To is already
            // above From, Width is ignored: From 0, To 20 and Width 5 stay 0 to 20.
            if (Width > 0 && To <= From)
            {
                To = From + Width;
            }
            // 周辺値指定なし
            if (Width <= 0 && To < From)
            {
                // With no width and To below From, the range is treated as open-ended; for example
                // From 100 with To left at 0 gives To double.MaxValue. When To equals From, as
                // with From 0 and To 0, To is kept and the label reads 0-0.
                To = double.MaxValue;
            }

            try
            {
                // An empty or missing label text skips the custom format and uses the default
                // label.
                if (!string.IsNullOrEmpty(LabelFormat))
                {
                    // The format receives From as {0} and To as {1}; for an open-ended range {1}
                    // shows double.MaxValue. A malformed format is caught here and falls back to
                    // the default label.
                    return string.Format(LabelFormat, From, To);
                }
            }
            catch (System.FormatException)
            {
            }
            if (To != double.MaxValue)
            {
                // The default label joins both ends with a hyphen, as in 10-15, using the current
                // culture's number format.
                return string.Format("{0}-{1}", From, To);
            }
            // An open-ended range shows only its lower end followed by a hyphen, as in 100-.
            return string.Format("{0}-", From);
        }

    }

    /// <summary>
    /// 演算の定義情報です。
    /// </summary>
    public class CalculationDefinition : DefinitionBase, ITargetColumn
    {
        /// <summary>
        /// Typeの条件：総数。
        /// </summary>
        private const string TextSum = "sum";

        /// <summary>
        /// Typeの条件：平均値。
        /// </summary>
        private const string TextAverage = "average";

        /// <summary>
        /// Typeの条件：件数。
        /// </summary>
        private const string TextCount = "count";

        /// <summary>
        /// 演算の種類：総数、平均値、度数分布の件数。
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// 演算とする列のキー。
        /// </summary>
        [XmlAttribute("targetColumn")]
        public string TargetColumn { get; set; }

        /// <summary>
        /// 演算の種類が 総数 であるかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsTypeSum
        {
            get
            {
                // Matching uses the same case-insensitive rule as the condition types; a Type that
                // is none of sum, average or count leaves all three properties false.
                return IsSame(Type, TextSum);
            }
        }

        /// <summary>
        /// 演算の種類が 平均値 であるかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsTypeAverage
        {
            get
            {
                return IsSame(Type, TextAverage);
            }
        }

        /// <summary>
        /// 演算の種類が 件数 であるかどうか。
        /// </summary>
        [XmlIgnore]
        public bool IsTypeCount
        {
            get
            {
                return IsSame(Type, TextCount);
            }
        }
    }
}
