/*
 * Holds the string constants naming the kinds of value an SSCTableCell field can take, plus an
 * empty SSCDataType class. The constants are compile-time strings, so code comparing a cell type
 * sees their values, not the field names; two values differ from their names, as progress is
 * "progressBar" and combox is "combobox".
 */
using WebConsole.Plugins;

namespace WebConsole.Serialize
{
    /// <summary>
    /// SSCTableCellのフィールドに設定できる値を表すクラスです。
    /// </summary>
	public class SSCTableCellType
	{
        public const string text = "text";
        public const string number = "number";
        public const string imageText = "imageText";
        public const string checkBox = "checkBox";
        public const string radioButton = "radioButton";
        public const string image = "image";
        public const string link = "link";
        public const string button = "button";
        public const string menu = "menu";
        public const string progress = "progressBar";
        public const string combox = "combobox";
        public const string container = "container";
        public const string input = "input";
        public const string validInput = "validInput";
        public const string breakLine = "breakLine";
        public const string datetime = "datetime";
        public const string textarea = "textarea";
         
	}

    /// <summary>
    /// SSCTableCellで扱えるデータ型を表します。
    /// </summary>
    public class SSCDataType
    {
    }
}
