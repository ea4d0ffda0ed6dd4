/*
 * Maps node icon keys to image-list indexes and back by linear search over NodeIcons, which starts
 * as an empty array. Lookups that find nothing return 0 or an empty string.
 */
namespace MireZa.Performance
{
 using System;

 /// <summary>
 /// rm_nodeicon.xml からデータを読み込むクラス
 /// </summary>

 [System.SerializableAttribute()]
 public class NodeIconData
 {

  private NodeIcon[] nodeIconsField = new NodeIcon[0];

  public NodeIcon[] NodeIcons
  {
   get
   {
    return this.nodeIconsField;
   }
   set
   {
    this.nodeIconsField = value;
   }
  }

  /// <summary>
  /// イメージリストのキーを渡すと、対応するイメージのイメージリストのインデックスを返す
  /// </summary>
  public int GetIconIndex(string iconKey)
  {
   // Returns the first matching entry; an unknown key gives 0, which is also a valid index.
   foreach (NodeIcon nodeIcon in NodeIcons)
   {
    if (iconKey == nodeIcon.Key)
    {
     return nodeIcon.Index;
    }
   }
   return 0;
  }

  public string GetIconKey(int iconIndex)
  {
   // Returns the first entry with that index.
   foreach (NodeIcon nodeIcon in NodeIcons)
   {
    if (iconIndex == nodeIcon.Index)
    {
     return nodeIcon.Key;
    }
   }
   return "";
  }
 }

}
