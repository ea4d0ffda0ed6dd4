/*
 * Loads the icon table from rm_nodeicon.xml in the application startup folder through SettingFile,
 * using NodeIconData as the root type and NodeIcon as the extra type.
 */
namespace MireZa.Performance
{
	using System;

	public class NodeIconManager
	{
		static Type[] ExtraType;
		static Type Type;
		static NodeIconManager()
		{
			ExtraType = new Type[1];
			ExtraType[0] = typeof(NodeIcon);
			Type = typeof(NodeIconData);
		}


		public static NodeIconData Load()
		{
			NodeIconData nodeIconData = null;
			try
			{
				string iconAssignFilepath = System.Windows.Forms.Application.StartupPath + @"\rm_nodeicon.xml";
				SettingFile settingFile = new SettingFile(iconAssignFilepath, Type, ExtraType);
				nodeIconData = (NodeIconData)settingFile.Load();
			}
			catch
			{
				// Any load failure yields an empty table, so every icon lookup then returns index
				// 0.
				nodeIconData = new NodeIconData();
			}
			return nodeIconData;
		}


	}
}
