namespace MireZa.Performance
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	/// <summary>
	/// One setting object kept as an XML file: Load reads it back as the given type (with the
	/// extra types its members hold), Save writes it over the file.
	/// </summary>
	public class SettingFile
	{
		private string FilePath;
		private XmlSerializer Serializer;

		public SettingFile(string filePath, Type type, Type[] extraTypes)
		{
			this.FilePath = filePath;
			this.Serializer = new XmlSerializer(type, extraTypes ?? Type.EmptyTypes);
		}

		public object Load()
		{
			using (FileStream stream = new FileStream(this.FilePath, FileMode.Open, FileAccess.Read))
			{
				return this.Serializer.Deserialize(stream);
			}
		}

		public void Save(object data)
		{
			using (FileStream stream = new FileStream(this.FilePath, FileMode.Create, FileAccess.Write))
			{
				this.Serializer.Serialize(stream, data);
			}
		}
	}
}
