/*
 * Holds the serializable model behind web-console tables: cells, rows, view-element cells and
 * rows, and an object-backed table model, each with properties marked SerializeAttribute(true)
 * over private fields. Static factories on SSCTableCell set a type string such as "text", "link",
 * "progressBar" or "validInput" and fill only the fields that type uses. A cell can nest child
 * cells and a menu, and a row holds cells plus child rows, so rows form a tree. Equals,
 * GetHashCode and DeepClone walk these nested arrays recursively. SSCObjectTableModel rebuilds its
 * rows through the abstract ConvertToRows each time its source object is set or removed.
 */
using System;
namespace WebConsole.Serialize
{
	public class SSCTableCell : SSCDataType
	{
		private object textField;

		private string idField;

		private string titleField;

		private string cssField;

		private string colorField;

		/// <summary>
		/// Stored as any object so callers can sort by numbers or dates, but the public sortValue
		/// property only exposes its string form; use GetSortValue/SetSortValue for the raw object.
		/// </summary>
		private object sortValueField;

		private string srcField;

		private string altField;

		private string valueField;

		private string nameField;

		/// <summary>
		/// Kept as the strings "true" or "false" rather than a bool; the six-argument constructor
		/// and the image factories write these literal strings.
		/// </summary>
		private string isTextOnRightField;

		private bool selectedField;

		private string onclickField;

		private string onmouseoverField;

		private string onmouseoutField;

		private string imgCssField;

		private string targetField;

		private string hrefField;

		private string typeField;

		private string widthField;

		private string progressBarWidthField;

		private SSCMenu menuField;

		private SSCTableCell[] cellsField;

		private bool disabledField;

		private string displayValueField;

		private string colSpanField;

		private string rowsSpanField;

		private string labelField;

		private string onChangeField;

		[SerializeAttribute(true)]
		public string width
		{
			get
			{
				return this.widthField;
			}
			set
			{
				this.widthField = value;
			}
		}

		[SerializeAttribute(true)]
		public object text
		{
			get
			{
				return this.textField;
			}
			set
			{
				this.textField = value;
			}
		}

		[SerializeAttribute(true)]
		public string id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}

		[SerializeAttribute(true)]
		public string title
		{
			get
			{
				return this.titleField;
			}
			set
			{
				this.titleField = value;
			}
		}

		[SerializeAttribute(true)]
		public string css
		{
			get
			{
				return this.cssField;
			}
			set
			{
				this.cssField = value;
			}
		}

		/// <summary>
		/// Read-only: it returns the ToString() of the stored sort object, or null when none is
		/// set, so an int sort value of 42 serializes as "42".
		/// </summary>
		[SerializeAttribute(true)]
		public string sortValue
		{
			get
			{
				if (this.sortValueField == null)
				{
					return null;
				}
				return this.sortValueField.ToString();
			}
		}

		[SerializeAttribute(true)]
		public string src
		{
			get
			{
				return this.srcField;
			}
			set
			{
				this.srcField = value;
			}
		}

		[SerializeAttribute(true)]
		public string alt
		{
			get
			{
				return this.altField;
			}
			set
			{
				this.altField = value;
			}
		}

		[SerializeAttribute(true)]
		public string value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}

		[SerializeAttribute(true)]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[SerializeAttribute(true)]
		public string isTextOnRight
		{
			get
			{
				return this.isTextOnRightField;
			}
			set
			{
				this.isTextOnRightField = value;
			}
		}

		[SerializeAttribute(true)]
		public bool selected
		{
			get
			{
				return this.selectedField;
			}
			set
			{
				this.selectedField = value;
			}
		}

		[SerializeAttribute(true)]
		public string onclick
		{
			get
			{
				return this.onclickField;
			}
			set
			{
				this.onclickField = value;
			}
		}

		[SerializeAttribute(true)]
		public string onmouseover
		{
			get
			{
				return this.onmouseoverField;
			}
			set
			{
				this.onmouseoverField = value;
			}
		}

		[SerializeAttribute(true)]
		public string onmouseout
		{
			get
			{
				return this.onmouseoutField;
			}
			set
			{
				this.onmouseoutField = value;
			}
		}

		[SerializeAttribute(true)]
		public string imgCss
		{
			get
			{
				return this.imgCssField;
			}
			set
			{
				this.imgCssField = value;
			}
		}

		/// <summary>
		/// Unlike the neighbouring properties it carries no SerializeAttribute(true), although
		/// Equals, GetHashCode and DeepClone still include it.
		/// </summary>
		public string target
		{
			get
			{
				return this.targetField;
			}
			set
			{
				this.targetField = value;
			}
		}

		[SerializeAttribute(true)]
		public string href
		{
			get
			{
				return this.hrefField;
			}
			set
			{
				this.hrefField = value;
			}
		}

		[SerializeAttribute(true)]
		public SSCMenu menu
		{
			get
			{
				return this.menuField;
			}
			set
			{
				this.menuField = value;
			}
		}

		[SerializeAttribute(true)]
		public SSCTableCell[] cells
		{
			get
			{
				return this.cellsField;
			}
			set
			{
				this.cellsField = value;
			}
		}

		[SerializeAttribute(true)]
		public string type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		[SerializeAttribute(true)]
		public string color
		{
			get
			{
				return this.colorField;
			}
			set
			{
				this.colorField = value;
			}
		}

		[SerializeAttribute(true)]
		public string progressBarWidth
		{
			get
			{
				return this.progressBarWidthField;
			}
			set
			{
				this.progressBarWidthField = value;
			}
		}

		[SerializeAttribute(true)]
		public bool disabled
		{
			get
			{
				return this.disabledField;
			}
			set
			{
				this.disabledField = value;
			}
		}

		[SerializeAttribute(true)]
		public string displayValue
		{
			get
			{
				return this.displayValueField;
			}
			set
			{
				this.displayValueField = value;
			}
		}

		[SerializeAttribute(true)]
		public string colSpan
		{
			get
			{
				return this.colSpanField;
			}
			set
			{
				this.colSpanField = value;
			}
		}

		[SerializeAttribute(true)]
		public string rowsSpan
		{
			get
			{
				return this.rowsSpanField;
			}
			set
			{
				this.rowsSpanField = value;
			}
		}

		[SerializeAttribute(true)]
		public string label
		{
			get
			{
				return this.labelField;
			}
			set
			{
				this.labelField = value;
			}
		}

		[SerializeAttribute(true)]
		public string onChange
		{
			get
			{
				return this.onChangeField;
			}
			set
			{
				this.onChangeField = value;
			}
		}

		public SSCTableCell()
		{
		}

		/// <summary>
		/// A type of "link" also sets css to "link", matching CreateLinkCell; for any other type
		/// css stays null. The bool isTextOnRight becomes the string "true" or "false".
		/// </summary>
		public SSCTableCell(string type, string text, string href, string src, string alt, bool isTextOnRight)
		{
			this.typeField = type;
			if ("link".Equals(type))
			{
				this.css = "link";
			}
			this.textField = text;
			this.hrefField = href;
			this.srcField = src;
			this.altField = alt;
			if (isTextOnRight)
			{
				this.isTextOnRightField = "true";
				return;
			}
			this.isTextOnRightField = "false";
		}

		public static SSCTableCell CreateTextCell(string text)
		{
			return WebConsole.Serialize.SSCTableCell.CreateTextCell(text, null);
		}

		/// <summary>
		/// Title is only assigned when non-null, so the one-argument overload leaves title null.
		/// </summary>
		public static SSCTableCell CreateTextCell(string text, string title)
		{
			SSCTableCell sSCTableCell = new SSCTableCell();
			sSCTableCell.type = "text";
			sSCTableCell.text = text;
			if (title != null)
			{
				sSCTableCell.title = title;
			}
			return sSCTableCell;
		}

		public static SSCTableCell CreateNumberCell(string text)
		{
			return new SSCTableCell
			{
				type = "number",
				text = text
			};
		}

		public static SSCTableCell CreateImageCell(string src, string alt)
		{
			return new SSCTableCell
			{
				type = "image",
				src = src,
				alt = alt
			};
		}

		public static SSCTableCell CreateLinkCell(string text, string href)
		{
			return new SSCTableCell
			{
				type = "link",
				text = text,
				href = href,
				css = "link"
			};
		}

		public static SSCTableCell CreateInputCell(string text)
		{
			return WebConsole.Serialize.SSCTableCell.CreateInputCell(text, null);
		}

		/// <summary>
		/// An id of null or empty leaves the cell's id unset.
		/// </summary>
		public static SSCTableCell CreateInputCell(string text, string id)
		{
			SSCTableCell sSCTableCell = new SSCTableCell();
			sSCTableCell.type = "input";
			sSCTableCell.text = text;
			if (!string.IsNullOrEmpty(id))
			{
				sSCTableCell.id = id;
			}
			return sSCTableCell;
		}

		public static SSCTableCell CreateValidInputCell(string text)
		{
			return WebConsole.Serialize.SSCTableCell.CreateValidInputCell(text, null);
		}

		public static SSCTableCell CreateValidInputCell(string text, string label)
		{
			return WebConsole.Serialize.SSCTableCell.CreateValidInputCell(text, label, null);
		}

		/// <summary>
		/// Each shorter overload fills the missing trailing arguments with null and forwards to the
		/// four-argument version.
		/// </summary>
		public static SSCTableCell CreateValidInputCell(string text, string label, string onChange)
		{
			return WebConsole.Serialize.SSCTableCell.CreateValidInputCell(text, label, onChange, null);
		}

		public static SSCTableCell CreateValidInputCell(string text, string label, string onChange, string id)
		{
			SSCTableCell sSCTableCell = new SSCTableCell();
			sSCTableCell.type = "validInput";
			sSCTableCell.text = text;
			sSCTableCell.label = label;
			// The handler text is wrapped as a function body: onChange "save()" becomes
			// "function(){save();}". A null onChange concatenates as empty, giving
			// "function(){;}", so onChange is never null on these cells.
			sSCTableCell.onChange = "function(){" + onChange + ";}";
			if (!string.IsNullOrEmpty(id))
			{
				sSCTableCell.id = id;
			}
			return sSCTableCell;
		}

		/// <summary>
		/// Both progress and width end up as strings: value holds the progress text and
		/// progressBarWidth holds width.ToString(), e.g. 200 becomes "200".
		/// </summary>
		public static SSCTableCell CreateProgressCell(string progress, int width, string text, string color)
		{
			return new SSCTableCell
			{
				type = "progressBar",
				value = progress,
				progressBarWidth = width.ToString(),
				color = color,
				text = text
			};
		}

		public static SSCTableCell CreateProgressCell(string progress, int width, string text, string color, string displayValue)
		{
			return new SSCTableCell
			{
				type = "progressBar",
				value = progress,
				progressBarWidth = width.ToString(),
				color = color,
				text = text,
				displayValue = displayValue
			};
		}

		/// <summary>
		/// This overload alone supplies the default colour "#0F0"; the others pass the given colour
		/// through unchanged.
		/// </summary>
		public static SSCTableCell CreateProgressCell(string progress, int width, string text)
		{
			return WebConsole.Serialize.SSCTableCell.CreateProgressCell(progress, width, text, "#0F0");
		}

		public static SSCTableCell CreateProgressCell(int progress, int width, string text, string color)
		{
			string progress2 = progress.ToString();
			return WebConsole.Serialize.SSCTableCell.CreateProgressCell(progress2, width, text, color);
		}

		/// <summary>
		/// Passes null for both text and colour, so unlike the three-argument string overload the
		/// colour stays null rather than "#0F0". CreateProgressCell(40, 200) yields value "40",
		/// progressBarWidth "200", color null.
		/// </summary>
		public static SSCTableCell CreateProgressCell(int progress, int width)
		{
			return WebConsole.Serialize.SSCTableCell.CreateProgressCell(progress, width, null, null);
		}

		public static SSCTableCell CreateImageTextCell(string text, string src, string alt)
		{
			return WebConsole.Serialize.SSCTableCell.CreateImageTextCell(text, src, alt, null);
		}

		/// <summary>
		/// Title is only set when non-empty; the text is always placed to the right of the image.
		/// </summary>
		public static SSCTableCell CreateImageTextCell(string text, string src, string alt, string title)
		{
			SSCTableCell sSCTableCell = new SSCTableCell();
			sSCTableCell.type = "imageText";
			sSCTableCell.text = text;
			sSCTableCell.src = src;
			if (!string.IsNullOrEmpty(title))
			{
				sSCTableCell.title = title;
			}
			sSCTableCell.alt = alt;
			sSCTableCell.isTextOnRight = "true";
			return sSCTableCell;
		}

		public static SSCTableCell CreateImageLinkCell(string text, string href, string src, string alt)
		{
			return WebConsole.Serialize.SSCTableCell.CreateImageLinkCell(text, href, src, alt, null);
		}

		/// <summary>
		/// The href argument is stored in onclick, not in href, and css is set to "link"; title is
		/// assigned even when null.
		/// </summary>
		public static SSCTableCell CreateImageLinkCell(string text, string href, string src, string alt, string title)
		{
			return new SSCTableCell
			{
				type = "imageText",
				text = text,
				onclick = href,
				css = "link",
				src = src,
				alt = alt,
				isTextOnRight = "true",
				title = title
			};
		}

		/// <summary>
		/// The nullable DateTime is stored as the text object itself, not formatted, so a null
		/// argument leaves text null.
		/// </summary>
		public static SSCTableCell CreateDateTimeCell(DateTime? dateTime)
		{
			return new SSCTableCell
			{
				type = "datetime",
				text = dateTime
			};
		}

		public static SSCTableCell CreateCheckTextCell(string text)
		{
			return new SSCTableCell
			{
				type = "checkBox",
				text = text
			};
		}

		public object GetSortValue()
		{
			return this.sortValueField;
		}

		public void SetSortValue(object sortValue)
		{
			this.sortValueField = sortValue;
		}

		/// <summary>
		/// Non-cell objects and null return false; otherwise comparison goes to the typed overload.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			SSCTableCell sSCTableCell = obj as SSCTableCell;
			return sSCTableCell != null && this.Equals(sSCTableCell);
		}

		/// <summary>
		/// Two cells are equal when menu and cells are null or non-null together, the listed scalar
		/// fields match, child cells match in order, and menus are equal. color, progressBarWidth,
		/// displayValue, colSpan, rowsSpan, label and onChange are not compared.
		/// </summary>
		public bool Equals(SSCTableCell cell)
		{
			int num = 0;
			if (cell == null)
			{
				return false;
			}
			// Rejecting a null/non-null mismatch here lets the later code index cell.cells and
			// call menu.Equals without null checks.
			if ((this.menu == null && cell.menu != null) || (this.menu != null && cell.menu == null))
			{
				return false;
			}
			if ((this.cells == null && cell.cells != null) || (this.cells != null && cell.cells == null))
			{
				return false;
			}
			// sortValue compares string forms, so sort objects 5 and "5" count as equal.
			if (!object.Equals(this.width, cell.width) || !object.Equals(this.text, cell.text) || !object.Equals(this.id, cell.id) || !object.Equals(this.title, cell.title) || !object.Equals(this.css, cell.css) || !object.Equals(this.sortValue, cell.sortValue) || !object.Equals(this.src, cell.src) || !object.Equals(this.alt, cell.alt) || !object.Equals(this.value, cell.value) || !object.Equals(this.name, cell.name) || !object.Equals(this.isTextOnRight, cell.isTextOnRight) || !this.selected.Equals(cell.selected) || !object.Equals(this.onclick, cell.onclick) || !object.Equals(this.onmouseover, cell.onmouseover) || !object.Equals(this.onmouseout, cell.onmouseout) || !object.Equals(this.imgCss, cell.imgCss) || !object.Equals(this.target, cell.target) || !object.Equals(this.href, cell.href) || !this.disabled.Equals(cell.disabled) || !object.Equals(this.type, cell.type))
			{
				return false;
			}
			if (this.cells != null)
			{
				SSCTableCell[] array = this.cells;
				// Child arrays of different lengths are unequal before any element is checked.
				if (array.Length != cell.cells.Length)
				{
					return false;
				}
				foreach (SSCTableCell sSCTableCell in array)
				{
					// object.Equals treats two null slots as equal and otherwise calls the
					// overridden Equals, so comparison recurses into nested cells in position
					// order.
					if (!object.Equals(sSCTableCell, cell.cells[num]))
					{
						return false;
					}
					num++;
				}
			}
			// Reached only when both menus are null or both are set; SSCMenu's own Equals decides
			// the latter.
			return this.menu == null || this.menu.Equals(cell.menu);
		}

		public override int GetHashCode()
		{
			// Uses the same fields as Equals, and for child cells only their count, which equal
			// cells share since Equals demands equal lengths; XOR of per-field hashes with nulls
			// counting as 0.
			return HashOf(this.width) ^ HashOf(this.text) ^ HashOf(this.id) ^ HashOf(this.title) ^ HashOf(this.css) ^ HashOf(this.sortValue) ^ HashOf(this.src) ^ HashOf(this.alt) ^ HashOf(this.value) ^ HashOf(this.name) ^ HashOf(this.isTextOnRight) ^ this.selected.GetHashCode() ^ HashOf(this.onclick) ^ HashOf(this.onmouseover) ^ HashOf(this.onmouseout) ^ HashOf(this.imgCss) ^ HashOf(this.target) ^ HashOf(this.href) ^ this.disabled.GetHashCode() ^ HashOf(this.type) ^ (this.cells == null ? 0 : this.cells.Length) ^ HashOf(this.menu);
		}

		private static int HashOf(object o)
		{
			return o == null ? 0 : o.GetHashCode();
		}

		/// <summary>
		/// Copies every field, including those Equals ignores, and clones the menu and each child
		/// cell recursively so the copy shares no nested cell objects with the source.
		/// </summary>
		public SSCTableCell DeepClone()
		{
			int num = 0;
			SSCTableCell sSCTableCell = new SSCTableCell();
			sSCTableCell.width = this.width;
			sSCTableCell.text = this.text;
			sSCTableCell.id = this.id;
			sSCTableCell.title = this.title;
			sSCTableCell.css = this.css;
			// Passes the string form from the sortValue property, so a cell whose sort object was
			// the int 7 clones with the string "7" as its sort object.
			sSCTableCell.SetSortValue(this.sortValue);
			sSCTableCell.src = this.src;
			sSCTableCell.alt = this.alt;
			sSCTableCell.value = this.value;
			sSCTableCell.name = this.name;
			sSCTableCell.isTextOnRight = this.isTextOnRight;
			sSCTableCell.selected = this.selected;
			sSCTableCell.onclick = this.onclick;
			sSCTableCell.onmouseover = this.onmouseover;
			sSCTableCell.onmouseout = this.onmouseout;
			sSCTableCell.imgCss = this.imgCss;
			sSCTableCell.target = this.target;
			sSCTableCell.href = this.href;
			sSCTableCell.type = this.type;
			sSCTableCell.disabled = this.disabled;
			sSCTableCell.color = this.color;
			sSCTableCell.progressBarWidth = this.progressBarWidth;
			sSCTableCell.displayValue = this.displayValue;
			sSCTableCell.colSpan = this.colSpan;
			sSCTableCell.rowsSpan = this.rowsSpan;
			sSCTableCell.label = this.label;
			sSCTableCell.onChange = this.onChange;
			if (this.menu != null)
			{
				sSCTableCell.menu = this.menu.DeepClone();
			}
			if (this.cells != null)
			{
				num = 0;
				SSCTableCell[] array = new SSCTableCell[this.cells.Length];
				SSCTableCell[] array2 = this.cells;
				foreach (SSCTableCell sSCTableCell2 in array2)
				{
					// Null slots stay null at the same index in the cloned array, keeping
					// positions aligned with the source.
					if (this.cells[num] != null)
					{
						array[num] = sSCTableCell2.DeepClone();
					}
					num++;
				}
				sSCTableCell.cells = array;
			}
			return sSCTableCell;
		}
	}
	/// <summary>
	/// A view-element cell whose data property can hold any SSCDataType; it has no factories,
	/// equality or cloning of its own.
	/// </summary>
	public class SSCTableViewElementCell : SSCDataType
	{
		private string typeField;

		private string onclickField;

		private string textField;

		private string cssField;

		private string titleField;

		private SSCDataType dataField;

		[SerializeAttribute(true)]
		public string type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		[SerializeAttribute(true)]
		public string onclick
		{
			get
			{
				return this.onclickField;
			}
			set
			{
				this.onclickField = value;
			}
		}

		[SerializeAttribute(true)]
		public string text
		{
			get
			{
				return this.textField;
			}
			set
			{
				this.textField = value;
			}
		}

		[SerializeAttribute(true)]
		public string css
		{
			get
			{
				return this.cssField;
			}
			set
			{
				this.cssField = value;
			}
		}

		[SerializeAttribute(true)]
		public string title
		{
			get
			{
				return this.titleField;
			}
			set
			{
				this.titleField = value;
			}
		}

		[SerializeAttribute(true)]
		public SSCDataType data
		{
			get
			{
				return this.dataField;
			}
			set
			{
				this.dataField = value;
			}
		}

		public SSCTableViewElementCell()
		{
		}
	}
	public class SSCTableRow : SSCDataType
	{
		private SSCTableCell[] cellsField;

		/// <summary>
		/// Tracks the number of cells; the cells setter keeps it equal to the array length, or 0
		/// for null, and DeepClone sizes the copy's initial array from it.
		/// </summary>
		private int currentColumnCount;

		/// <summary>
		/// Rows show a checkbox unless a caller turns it off.
		/// </summary>
		private bool showCheckboxField = true;

		private string rowIdField;

		private bool isSelectedField;

		private SSCTableRow[] childNodesField;

		private bool isDisableField;

		[SerializeAttribute(true)]
		public string rowId
		{
			get
			{
				return this.rowIdField;
			}
			set
			{
				this.rowIdField = value;
			}
		}

		[SerializeAttribute(true)]
		public bool selected
		{
			get
			{
				return this.isSelectedField;
			}
			set
			{
				this.isSelectedField = value;
			}
		}

		[SerializeAttribute(true)]
		public SSCTableCell[] cells
		{
			get
			{
				return this.cellsField;
			}
			// Setting cells also resets currentColumnCount, so a row built with one column but
			// given a two-cell array reports two.
			set
			{
				if (value != null)
				{
					this.currentColumnCount = value.Length;
				}
				else
				{
					this.currentColumnCount = 0;
				}
				this.cellsField = value;
			}
		}

		[SerializeAttribute(true)]
		public SSCTableRow[] childNodes
		{
			get
			{
				return this.childNodesField;
			}
			set
			{
				this.childNodesField = value;
			}
		}

		[SerializeAttribute(true)]
		public bool showCheckbox
		{
			get
			{
				return this.showCheckboxField;
			}
			set
			{
				this.showCheckboxField = value;
			}
		}

		[SerializeAttribute(true)]
		public bool isDisable
		{
			get
			{
				return this.isDisableField;
			}
			set
			{
				this.isDisableField = value;
			}
		}

		/// <summary>
		/// Starts with columnCount empty slots; callers fill them by index or replace the whole
		/// array through cells. A negative count makes the array allocation throw.
		/// </summary>
		public SSCTableRow(int columnCount)
		{
			this.currentColumnCount = columnCount;
			this.cellsField = new SSCTableCell[columnCount];
			for (int i = 0; i < columnCount; i++)
			{
				this.cellsField[i] = null;
			}
		}

		public static SSCTableRow CreatTextRow(string key, string value)
		{
			return WebConsole.Serialize.SSCTableRow.CreatTextRow(key, value, null, null);
		}

		/// <summary>
		/// Builds a key/value row of two text cells with optional widths. The row is constructed
		/// with one column, then the two-cell array replaces it, which sets currentColumnCount to
		/// 2.
		/// </summary>
		public static SSCTableRow CreatTextRow(string key, string value, string keyWidth, string valueWidth)
		{
			SSCTableCell sSCTableCell = WebConsole.Serialize.SSCTableCell.CreateTextCell(key);
			sSCTableCell.width = keyWidth;
			SSCTableCell sSCTableCell2 = WebConsole.Serialize.SSCTableCell.CreateTextCell(value);
			sSCTableCell2.width = valueWidth;
			SSCTableRow sSCTableRow = new SSCTableRow(1);
			SSCTableCell[] cells = new SSCTableCell[2]
			{
				sSCTableCell,
				sSCTableCell2
			};
			sSCTableRow.cells = cells;
			return sSCTableRow;
		}

		public static SSCTableRow CreateDateRow(string msg, DateTime? time)
		{
			System.Collections.Generic.List<SSCTableCell> list = new System.Collections.Generic.List<SSCTableCell>();
			SSCTableCell item = WebConsole.Serialize.SSCTableCell.CreateTextCell(msg);
			SSCTableCell sSCTableCell = null;
			// Without a time the second cell is an empty text cell, so the row keeps two cells
			// either way.
			sSCTableCell = ((!time.HasValue) ? WebConsole.Serialize.SSCTableCell.CreateTextCell(string.Empty) : WebConsole.Serialize.SSCTableCell.CreateDateTimeCell(time));
			list.Add(item);
			list.Add(sSCTableCell);
			return WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(list);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			SSCTableRow sSCTableRow = obj as SSCTableRow;
			return sSCTableRow != null && this.Equals(sSCTableRow);
		}

		/// <summary>
		/// Rows are equal when rowId, selected, showCheckbox and isDisable match and both cell
		/// arrays and child row arrays match element by element in order; array null/non-null
		/// mismatches are rejected first so the loops can index the other row's arrays.
		/// </summary>
		public bool Equals(SSCTableRow row)
		{
			int num = 0;
			if (row == null)
			{
				return false;
			}
			if ((this.cells == null && row.cells != null) || (this.cells != null && row.cells == null))
			{
				return false;
			}
			if ((this.childNodes == null && row.childNodes != null) || (this.childNodes != null && row.childNodes == null))
			{
				return false;
			}
			if (!object.Equals(this.rowId, row.rowId) || !this.selected.Equals(row.selected) || !this.showCheckbox.Equals(row.showCheckbox) || !this.isDisable.Equals(row.isDisable))
			{
				return false;
			}
			if (this.cells != null)
			{
				SSCTableCell[] array = this.cells;
				if (array.Length != row.cells.Length)
				{
					return false;
				}
				foreach (SSCTableCell sSCTableCell in array)
				{
					if (!object.Equals(sSCTableCell, row.cells[num]))
					{
						return false;
					}
					num++;
				}
			}
			if (this.childNodes != null)
			{
				num = 0;
				SSCTableRow[] array2 = this.childNodes;
				if (array2.Length != row.childNodes.Length)
				{
					return false;
				}
				foreach (SSCTableRow sSCTableRow in array2)
				{
					// Recurses through the child row tree via the overridden Equals; null entries
					// match only null entries.
					if (!object.Equals(sSCTableRow, row.childNodes[num]))
					{
						return false;
					}
					num++;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Combines only scalar flags, rowId and the array lengths, all of which equal rows
			// share, so rows equal under Equals hash the same.
			return (this.rowId == null ? 0 : this.rowId.GetHashCode()) ^ this.selected.GetHashCode() ^ this.showCheckbox.GetHashCode() ^ (this.cells == null ? 0 : this.cells.Length) ^ (this.childNodes == null ? 0 : this.childNodes.Length) ^ this.isDisable.GetHashCode();
		}

		/// <summary>
		/// Builds a new row of the same column count, then replaces its cells and child rows with
		/// recursive clones; null entries stay null at their index. Assigning cells through the
		/// setter resets the clone's column count to the copied array's length.
		/// </summary>
		public SSCTableRow DeepClone()
		{
			int num = 0;
			SSCTableRow sSCTableRow = new SSCTableRow(this.currentColumnCount);
			sSCTableRow.rowId = this.rowId;
			sSCTableRow.selected = this.selected;
			sSCTableRow.showCheckbox = this.showCheckbox;
			sSCTableRow.isDisable = this.isDisable;
			if (this.cells != null)
			{
				SSCTableCell[] array = new SSCTableCell[this.cells.Length];
				SSCTableCell[] array2 = this.cells;
				foreach (SSCTableCell sSCTableCell in array2)
				{
					if (this.cells[num] != null)
					{
						array[num] = this.cells[num].DeepClone();
					}
					num++;
				}
				sSCTableRow.cells = array;
			}
			if (this.childNodes != null)
			{
				num = 0;
				SSCTableRow[] array3 = new SSCTableRow[this.childNodes.Length];
				SSCTableRow[] array4 = this.childNodes;
				foreach (SSCTableRow sSCTableRow2 in array4)
				{
					if (this.childNodes[num] != null)
					{
						array3[num] = this.childNodes[num].DeepClone();
					}
					num++;
				}
				sSCTableRow.childNodes = array3;
			}
			return sSCTableRow;
		}
	}
	public class SSCTableViewElementRow : SSCDataType
	{
		private SSCTableViewElementCell[] rowsField;

		[SerializeAttribute(true)]
		public SSCTableViewElementCell[] rows
		{
			get
			{
				return this.rowsField;
			}
			set
			{
				this.rowsField = value;
			}
		}
	}
	public abstract class SSCObjectTableModel : SSCDataType
	{
		/// <summary>
		/// Derived entirely from obj by ConvertToRows whenever SetObject or RemoveObject runs,
		/// though the setter also allows rows to be replaced directly.
		/// </summary>
		private SSCTableRow[] rowsField;

		private object obj;

		[SerializeAttribute(true)]
		public SSCTableRow[] rows
		{
			get
			{
				return this.rowsField;
			}
			set
			{
				this.rowsField = value;
			}
		}

		protected SSCObjectTableModel()
		{
		}

		/// <summary>
		/// The object must be stored before conversion so GetObject returns what the current rows
		/// were built from.
		/// </summary>
		public void SetObject(object obj)
		{
			this.obj = obj;
			this.rowsField = this.ConvertToRows(obj);
		}

		public object GetObject()
		{
			return this.obj;
		}

		public void RemoveObject()
		{
			this.obj = null;
			// Removing the object still calls ConvertToRows, passing null, so subclasses must
			// accept null and return the rows for an empty table.
			this.rowsField = this.ConvertToRows(this.obj);
		}

		/// <summary>
		/// A null rows array counts as zero rows.
		/// </summary>
		public int GetRowCount()
		{
			if (this.rowsField != null)
			{
				return this.rowsField.Length;
			}
			return 0;
		}

		public abstract SSCTableRow[] ConvertToRows(object obj);
	}
}
