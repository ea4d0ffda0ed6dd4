/*
 * Builds the cells of three web-console tables whose rows are performance-information names.
 * ScaleSettingTableModel turns each name into a row with a text cell, an ON/OFF combobox and a
 * scale-value combobox. It preselects both comboboxes from the saved ScaleSetting entry whose name
 * matches the URL-encoded row name. PerfItemTableModel shows a name with its type, and
 * PerfTitleTableModel shows only the encoded name. The table framework calls ConvertToCell once
 * per row object and column. The encoded name also goes into element ids and javascript calls, so
 * client script gets the same form used for matching.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using WebConsole.Business;
using WebConsole.Web.Util;
using ZenvoNor.UniversalConnector;
using WebConsole.Serialize;
using log4net;

/// <summary>
/// スケールの設定テーブルモデル
/// 有効を表示するテーブルのモデル
/// </summary>
internal class ScaleSettingTableModel : SSCTableModel
{
    /// <summary>
    /// Saved settings, searched on every ConvertToCell call; their PerfInforName values must be
    /// stored URL-encoded to match.
    /// </summary>
    private ScaleSetting[] scaleSetting;

    public ScaleSettingTableModel(ScaleSetting[] setting, int columnCount)
        : base(columnCount)
    {
        scaleSetting = setting;
    }

    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell cell = new SSCTableCell();
        // The row object is expected to be the plain name; UrlEncode turns a space into '+', so
        // "Disk Read" is looked up as "Disk+Read".
        string perfTitleItem = obj as String;
        string encodePerfTitleItem = HttpUtility.UrlEncode(perfTitleItem);

        //有効の初期値
        bool autoScaleValue = true;
        //値の初期値
        double scaleValue = 1.0F;
        //保存してある値を設定
        foreach (ScaleSetting item in scaleSetting)
        {
            // The first match wins; with no match the defaults stay ON and 1.0, which preselect
            // "ON" and the "1" item.
            if (item.PerfInforName.Equals(encodePerfTitleItem))
            {
                autoScaleValue = item.AutoScale;
                scaleValue = item.Scale;
                break;
            }
        }

        // Column 0 is the name, 1 the ON/OFF state and 2 the scale value; any other column gets an
        // empty cell.
        switch (column)
        {
             case 0:
                cell = SSCTableCell.CreateTextCell(perfTitleItem);
                // Sorting uses the raw name, not the encoded one.
                cell.SetSortValue(perfTitleItem);
                cell.title = perfTitleItem;
                break;

            case 1:
                cell = CreateScaleStatusComBoxCell(encodePerfTitleItem, autoScaleValue);
                break;

            case 2:
                cell = CreateScaleValueComBoxCell(encodePerfTitleItem, scaleValue);
                break;

            default:
                break;
        }

        return cell;
    }
    /// <summary>
    /// 有効を表示するテーブルにコンボボックスを作成
    /// </summary>
    /// <param name="encodePerfTitleItem">パフォーマンス情報名のエンコード後の文字列</param>
    /// <param name="autoScale">有効</param>
    /// <returns>有効を表示するコンボボックスのセル</returns>
    private SSCTableCell CreateScaleStatusComBoxCell(string encodePerfTitleItem, bool autoScale)
    {
        SSCTableCell cell = new SSCTableCell();
        SSCMenu menu = new SSCMenu();
        // The encoded name makes the menu id unique per row, and item ids extend it with
        // "ON"/"OFF".
        menu.id = "scalestatuscombobox" + encodePerfTitleItem;

        //有効のON
        SSCMenuItem itemOn = new SSCMenuItem();
        itemOn.name = "ON";
        itemOn.id = menu.id + "ON";
        itemOn.action = "javascript:onChangeScaleStatusComboBox('" + encodePerfTitleItem + "','ON')";
        itemOn.selected = autoScale;
        menu.Add(itemOn);
        //有効のOFF
        SSCMenuItem itemOff = new SSCMenuItem();
        itemOff.name = "OFF";
        itemOff.id = menu.id + "OFF";
        itemOff.action = "javascript:onChangeScaleStatusComboBox('" + encodePerfTitleItem + "','OFF')";
        // Exactly one of the two items is selected, the inverse of the ON item.
        itemOff.selected = (autoScale == true ? false : true);
        menu.Add(itemOff);

        cell.menu = menu;
        cell.type = "combobox";

        return cell;
    }

    /// <summary>
    /// 値を表示するテーブルにコンボボックスを作成
    /// </summary>
    /// <param name="encodePerfTitleItem">パフォーマンス情報名のエンコード後の文字列</param>
    /// <param name="scale">値</param>
    /// <returns>値を表示するコンボボックスのセル</returns>
    private SSCTableCell CreateScaleValueComBoxCell(string encodePerfTitleItem, double scale)
    {
        // 21 fixed powers of ten, shared by every row.
        double[] scaleItems = MakeScaleItems();

        SSCTableCell cell = new SSCTableCell();
        SSCMenu menu = new SSCMenu();
        menu.id = "scalevaluecombobox" + encodePerfTitleItem;

        for (int i = 0; i < scaleItems.Length; i++)
        {
            SSCMenuItem menuItem = new SSCMenuItem();
            menuItem.name = scaleItems[i].ToString();
            // The id and the javascript call carry the list index, not the value, so client code
            // must map an index back through this same order; index 10 is 1.
            menuItem.id = menu.id + i;
            menuItem.action = "javascript:onChangeScaleValueComboBox('" + encodePerfTitleItem + "','" + i + "')";
            // The saved scale is compared for exact equality with the item text parsed back, so a
            // saved value outside the list, such as 5, leaves no item selected.
            menuItem.selected = (scale == Double.Parse(menuItem.name) ? true : false);
            menu.Add(menuItem);
        }

        cell.menu = menu;
        cell.type = "combobox";

        return cell;
    }

    /// <summary>
    /// コンボボックス用の値作成
    /// </summary>
    /// <returns>値の配列</returns>
    private double[] MakeScaleItems()
    {
       // Runs from 1e-10 to 1e10 in steps of ten.
       double[] exponentScaleItems = new double[]{  0.0000000001,
                                                    0.000000001,
                                                    0.00000001,
                                                    0.0000001,
                                                    0.000001,
                                                    0.00001,
                                                    0.0001,
                                                    0.001,
                                                    0.01,
                                                    0.1,
                                                    1,
                                                    10,
                                                    100,
                                                    1000,
                                                    10000,
                                                    100000,
                                                    1000000,
                                                    10000000,
                                                    100000000,
                                                    1000000000,
                                                    10000000000
                                                };

        return exponentScaleItems;
    }
}

/// <summary>
/// パフォーマンス情報の名前と種類
/// </summary>
internal class PerfItem
{
    private string name;
    private string type;

    public PerfItem(string name, string type)
    {
        Name = name;
        Type = type;
    }

    /// <summary>名前</summary>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>種類</summary>
    public string Type
    {
        get { return type; }
        set { type = value; }
    }
}

/// <summary>
/// パフォーマンス情報の名前と種類を表示するテーブルのモデル
/// </summary>
internal class PerfItemTableModel : SSCTableModel
{
    private SSCPage page;

    public PerfItemTableModel(SSCPage page, int columnCount)
        : base(columnCount)
    {
        this.page = page;
    }

    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell cell = new SSCTableCell();
        PerfItem item = obj as PerfItem;

        // Only column 0 is filled; other columns return an empty cell.
        if (column == 0)
        {
            cell = SSCTableCell.CreateTextCell(item.Name);
            cell.title = item.Name;
            // The visible text and title hold the name, while displayValue carries the type, which
            // also decides the css below.
            cell.displayValue = item.Type;
            //LUNの場合は青で表示
            if (item.Type == "LunPerfIndicator" || item.Type == "Lun")
            {
                cell.css = "blue";
            }
        }

        return cell;
    }
}

/// <summary>
/// パフォーマンス情報名をエンコードして表示するテーブルのモデル
/// </summary>
internal class PerfTitleTableModel : SSCTableModel
{
    private SSCPage page;

    public PerfTitleTableModel(SSCPage page, int columnCount)
        : base(columnCount)
    {
        this.page = page;
    }

    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell cell = new SSCTableCell();
        string perfTitleItem = obj as string;

        if (column == 0)
        {
            // Only column 0 is filled, showing the encoded form, e.g. "Disk Read" becomes
            // "Disk+Read".
            cell = SSCTableCell.CreateTextCell(HttpUtility.UrlEncode(perfTitleItem));
        }

        return cell;
    }
}
