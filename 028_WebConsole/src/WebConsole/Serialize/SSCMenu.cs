/*
 * Represents a menu as an id, a name, an icon and an array of SSCMenuItem entries, with list-style
 * editing and value comparison. The array is never resized in place: Add, Insert and Remove each
 * build a new array one slot longer or shorter and swap it in, so an array read earlier from
 * menuitems keeps its old contents. GetItemCount, Add and Insert treat a null array as zero items.
 * Equals and GetHashCode compare by value and rely on SSCMenuItem.Equals for the entries, and
 * DeepClone copies each entry through SSCMenuItem.DeepClone.
 */
using System;
using System.Xml.Serialization;

namespace WebConsole.Serialize
{
    /// <summary>
    /// SSCMenu クラス
    /// </summary>
    public class SSCMenu : SSCDataType
    {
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
        /// Null means no items; Add or Insert turn it into an array, while removing the last item
        /// with Remove leaves an empty array rather than null.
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

        #region 基本
        /// <summary>
        /// ｱｲﾃﾑを最後に追加する
        /// </summary>
        /// <param name="item"></param>
        public void Add(SSCMenuItem item)
        {
            // Inserting at the current count appends; on a null array that is index 0, which reads
            // no old elements.
            int count = GetItemCount();
            Insert(item, count);
        }
        /// <summary>
        /// ｱｲﾃﾑを指定したｲﾝﾃﾞｯｸｽに追加する
        /// </summary>
        /// <param name="item"></param>
        public void Insert(SSCMenuItem item, int index)
        {
            // Valid indexes run from 0 through count. Example: with items [A, B], Insert(X, 1)
            // copies A into slot 0, puts X in slot 1, then shifts B into slot 2, giving [A, X, B].
            // An index outside that range throws before menuitems is replaced.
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
            // Example: [A, X, B] with Remove(1) copies A, then moves B down into slot 1, giving
            // [A, B]. With no items the new array size is -1, which throws OverflowException; an
            // index outside 0 to count-1 also throws.
            int count = GetItemCount();
            SSCMenuItem[] copyItems = new SSCMenuItem[count-1];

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
            // Sets the array to null, not to an empty array, and Equals treats those two states as
            // different.
            this.menuitemsField = null;
        }
        /// <summary>
        /// 最後にセパレータを追加する
        /// </summary>
        public void AddSeparator()
        {
            // A separator is an ordinary new item with isSeperator set; its other fields keep
            // their defaults.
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
            // There is no range check here, so a bad index or a null array throws.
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
            // A null or empty value returns at once and leaves the current selection as it is.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            int count = this.GetItemCount();
            for (int i = 0; i < count; i++)
            {
                // Matches on action, so every item with that action ends up selected and all
                // others are cleared. Child items of each entry are not visited, and a null entry
                // throws.
                if (menuitemsField[i].action==value)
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
        /// カスタムメニューを比較する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            SSCMenu right = null;
            if (null == obj)
            {
                return false;
            }
            right = obj as SSCMenu;
            if (null == right)
            {
                return false;
            }
            return Equals(right);
        }
        /// <summary>
        /// カスタムメニューを比較する
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public bool Equals( SSCMenu menu )
        {
            int count = 0;
            if ( null==menu)
            {
                return false;
            }

            // A null array and an empty one count as different, so a menu emptied by Remove is
            // unequal to a menu cleared by RemoveAll even when id, name and icon match.
            if ( (null==menuitems) != (null==menu.menuitems) )
            {
                return false;
            }
			//オブジェクト内のプロパティをチェック
			else if( !Object.Equals(id, menu.id )
              || !Object.Equals(name, menu.name )
              || !Object.Equals(icon, menu.icon ) )
            {
                    return false;
            }
            else if ( null != menuitems )
            {
                  // Menus with different item counts are unequal; otherwise items are compared by
                  // position, and a null item here throws.
                  if (menuitems.Length != menu.menuitems.Length)
                  {
                      return false;
                  }
                  foreach (SSCMenuItem item in menuitems)
                  {
                      // SSCMenuItem.Equals ignores child items, menuItemType and tooltip, so menus
                      // that differ only in those compare equal.
                      if( !item.Equals(menu.menuitems[count]))
                      {
                          return false;
                      }
                      count++;
                  }
            }
            return true;
        }
        /// <summary>
        /// カスタムメニューのハッシュ値を取得する
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Null fields hash as 0; menuitems contributes only its item count, so equal menus
            // with separate arrays hash alike.
            return ((null == id ? 0 : id.GetHashCode())
                ^ (null == name ? 0 : name.GetHashCode())
                ^ (null == icon ? 0 : icon.GetHashCode())
                ^ GetItemCount());
        }
        /// <summary>
        /// Object.Equals( X, Y)用
        /// thisと同じ値を持った新しいｲﾝｽﾀﾝｽを生成する
        /// </summary>
        /// <returns></returns>
        public SSCMenu DeepClone()
        {
            int count = 0;
            SSCMenu clone = new SSCMenu();
            
            clone.id = this.id;
            clone.name = this.name;
            clone.icon = this.icon;

            // The strings are shared as references because they cannot change; each entry is
            // cloned separately, and null entries stay null in the clone.
            if (null != this.menuitems)
            {
                count = 0;
                SSCMenuItem[] newitems = new SSCMenuItem[this.menuitems.Length];
                foreach (SSCMenuItem item in this.menuitems)
                {
                    if (null!=this.menuitems[count])
                    {
                        // SSCMenuItem.DeepClone leaves child items, menuItemType and tooltip
                        // unset, so the clone can lose those values and still compare equal to
                        // this menu.
                        newitems[count] = item.DeepClone();
                    }
                    count++;
                }
                clone.menuitems = newitems;
            }

            return clone;
        }
        #endregion

    }
}
