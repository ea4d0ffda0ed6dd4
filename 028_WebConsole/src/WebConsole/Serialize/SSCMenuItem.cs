/*
 * Describes one menu entry: display fields, an action string, enable and separator flags, a
 * selection flag and an optional array of child items. The child array uses the same copy-on-edit
 * list methods as SSCMenu, with each edit building a new array and swapping it in. Equality,
 * hashing and DeepClone all cover the same eight fields (selected, id, name, icon, action,
 * condition, enable and isSeperator) and leave out child items, menuItemType and tooltip. SSCMenu
 * relies on this for its own Equals and DeepClone.
 */
using System;
using System.Xml.Serialization;

namespace WebConsole.Serialize
{
    /// <summary>
    /// SSCMenuItem クラス
    /// </summary>
    public class SSCMenuItem : SSCDataType
    {
        /// <summary>
        /// Written by SetSelectedItem on the parent, which sets it on every item whose action
        /// matches and clears it on the rest.
        /// </summary>
        private bool selectedField;
        /// <remarks/>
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

        private string idField;

        /// <remarks/>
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

        private string nameField;

        /// <remarks/>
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

        private string iconField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public string icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
            }
        }

        /// <summary>
        /// The key that SetSelectedItem matches against, using string equality.
        /// </summary>
        private string actionField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public string action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
            }
        }

        private string conditionField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public string condition
        {
            get
            {
                return this.conditionField;
            }
            set
            {
                this.conditionField = value;
            }
        }

        /// <summary>
        /// Starts as true, so new items, including separators made by AddSeparator, are enabled
        /// unless set otherwise.
        /// </summary>
        private bool enableField = true;

        /// <remarks/>
        [SerializeAttribute(true)]
        public bool enable
        {
            get
            {
                return this.enableField;
            }
            set
            {
                this.enableField = value;
            }
        }

        private bool isSeperatorField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public bool isSeperator
        {
            get
            {
                return this.isSeperatorField;
            }
            set
            {
                this.isSeperatorField = value;
            }
        }

        /// <summary>
        /// Child items; null means none. They are not part of Equals or GetHashCode and are not
        /// copied by DeepClone.
        /// </summary>
        private SSCMenuItem[] menuitemsField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public SSCMenuItem[] menuitems
        {
            get
            {
                return this.menuitemsField;
            }
            set
            {
                this.menuitemsField = value;
            }
        }

        /// <summary>
        /// Ignored by Equals and GetHashCode, and not copied by DeepClone.
        /// </summary>
        private string MenuItemTypeField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public string menuItemType
        {
            get
            {
                return this.MenuItemTypeField;
            }
            set
            {
                this.MenuItemTypeField = value;
            }
        }

        /// <summary>
        /// Like menuItemType, this field is left out of equality, hashing and cloning.
        /// </summary>
        private string tooltipField;

        /// <remarks/>
        [SerializeAttribute(true)]
        public string tooltip
        {
            get
            {
                return this.tooltipField;
            }
            set
            {
                this.tooltipField = value;
            }
        }

        #region 基本
        /// <summary>
        /// ｱｲﾃﾑを最後に追加する
        /// </summary>
        /// <param name="item"></param>
        public void Add(SSCMenuItem item)
        {
            // Appending is Insert at index count; for example, a count of 3 puts the item in slot
            // 3 of a new four-slot array.
            int count = GetItemCount();
            Insert(item, count);
        }
        /// <summary>
        /// ｱｲﾃﾑを指定したｲﾝﾃﾞｯｸｽに追加する
        /// </summary>
        /// <param name="item"></param>
        public void Insert(SSCMenuItem item, int index)
        {
            // Index 0 on a null or empty array yields a one-item array without reading the old
            // one; an index outside 0 to count throws before the field changes.
            int count = GetItemCount();
            SSCMenuItem[] copyItems = new SSCMenuItem[count + 1];

            for (int i = 0; i <= index-1; i++)
            {
                copyItems[i] = this.menuitemsField[i];
            }
            copyItems[index] = item;
            for (int i = index; i < count; i++)
            {
                copyItems[i + 1] = this.menuitemsField[i];
            }
            
            this.menuitemsField = copyItems;
        }
        /// <summary>
        /// 指定したｲﾝﾃﾞｯｸｽのｱｲﾃﾑを削除する
        /// </summary>
        /// <param name="index"></param>
        public void Remove(int index)
        {
            // Example: [P, Q] with Remove(0) skips the first loop and copies Q into slot 0, giving
            // [Q]. Removing the last child leaves an empty array, not null, and calling Remove
            // with no children throws OverflowException from the size of -1.
            int count = GetItemCount();
            SSCMenuItem[] copyItems = new SSCMenuItem[count - 1];

            for (int i = 0; i <= index-1; i++)
            {
                copyItems[i] = this.menuitemsField[i];
            }
            for (int i = index; i < count - 1; i++)
            {
                copyItems[i] = this.menuitemsField[i + 1];
            }

            this.menuitemsField = copyItems;
        }
        /// <summary>
        /// 全てのアイテムを削除する
        /// </summary>
        public void RemoveAll()
        {
            // Leaves the field null, whereas Remove of the last child leaves an empty array;
            // GetItemCount returns 0 for both.
            this.menuitemsField = null;
        }
        /// <summary>
        /// 最後にセパレータを追加する
        /// </summary>
        public void AddSeparator()
        {
            // Separators are ordinary items with isSeperator set, so SetSelectedItem and Equals
            // treat them like any other item.
            SSCMenuItem item = new SSCMenuItem();
            item.isSeperator = true;
            Add(item);
        }
        /// <summary>
        /// 指定したｲﾝﾃﾞｯｸｽにセパレータを追加する
        /// </summary>
        /// <param name="index"></param>
        public void InsertSeparator(int index)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.isSeperator = true;
            Insert(item, index);
        }
        /// <summary>
        /// 指定したインデックスのアイテムを取得する
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SSCMenuItem GetItem(int index)
        {
            // Unchecked: throws on a null array or an index out of range.
            return this.menuitemsField[index];
        }
        /// <summary>
        /// アイテム総数を取得する
        /// </summary>
        /// <returns></returns>
        public int GetItemCount()
        {
            if (null != this.menuitemsField)
            {
                return this.menuitemsField.Length;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// 指定したアイテムを選択済みにする
        /// </summary>
        /// <param name="value"></param>
        public void SetSelectedItem(string value)
        {
            // A null or empty value returns early without touching the existing flags.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            int count = this.GetItemCount();
            for (int i = 0; i < count; i++)
            {
                // Only direct children are scanned; their own children keep their selected flags,
                // and a null child throws.
                if (menuitemsField[i].action == value)
                {
                    menuitemsField[i].selected = true;
                }
                else
                {
                    menuitemsField[i].selected = false;
                }
            }
        }
        #endregion

        #region 比較
        /// <summary>
        /// カスタム メニュー アイテムを比較する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A non-null object that is not an SSCMenuItem is unequal; a match goes to the typed
            // overload.
            SSCMenuItem right = null;
            if (null == obj)
            {
                return false;
            }
            right = obj as SSCMenuItem;
            if (null == right)
            {
                return false;
            }
            return Equals(right);
        }
        /// <summary>
        /// カスタム メニュー アイテムを比較する
        /// </summary>
        /// <param name="menuItem"></param>
        /// <returns></returns>
        public bool Equals(SSCMenuItem menuItem )
        {
            // A null argument is unequal. The string fields are then compared by value through
            // Object.Equals, so two nulls match.
            if (menuItem == null)
            {
                return false;
            }

            //オブジェクト内のプロパティをチェック
            if (selected.Equals(menuItem.selected) 
                && Object.Equals(id, menuItem.id )
                && Object.Equals(name, menuItem.name )
                && Object.Equals(icon, menuItem.icon) 
                && Object.Equals(action, menuItem.action) 
                && Object.Equals(condition, menuItem.condition)
                && enable.Equals(menuItem.enable)
                && isSeperator.Equals(menuItem.isSeperator))
            {
                    return true;    
            }

            return false;
        }
        /// <summary>
        /// カスタム メニュー アイテムハッシュ値を取得する
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A null id, name, icon, action or condition contributes 0, as Equals accepts nulls
            // for those fields.
            return (selected.GetHashCode()
                ^ (this.id == null ? 0 : this.id.GetHashCode())
                ^ (this.name == null ? 0 : this.name.GetHashCode())
                ^ (this.icon == null ? 0 : this.icon.GetHashCode())
                ^ (this.action == null ? 0 : this.action.GetHashCode())
                ^ (this.condition == null ? 0 : this.condition.GetHashCode())
                ^ this.enable.GetHashCode()
                ^ this.isSeperator.GetHashCode());
        }
        /// <summary>
        /// Object.Equals( X, Y)用
        /// thisと同じ値を持った新しいｲﾝｽﾀﾝｽを生成する
        /// </summary>
        /// <returns></returns>
        public SSCMenuItem DeepClone()
        {

            // Copies only the eight compared fields, so the result equals this item while its
            // child items, menuItemType and tooltip stay null.
            return new SSCMenuItem()
            {
                selected = this.selected,
                id = this.id,
                name = this.name,
                icon = this.icon,
                action = this.action,
                condition = this.condition,
                enable = this.enable,
                isSeperator = this.isSeperator,
            };
            
        }
        #endregion

    }
}
