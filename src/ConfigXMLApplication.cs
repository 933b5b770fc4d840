namespace GuiXCC
{
	using System.IO;
	using System.Xml;

	/// <summary>
	/// config.xml: records the last status file used, as &lt;config&gt;&lt;laststatus&gt;PATH&lt;/laststatus&gt;&lt;/config&gt;.
	/// </summary>
	public class ConfigXMLApplication
	{
		/// <summary>
		/// The last status file recorded in configFile, or null when none is. A configFile that
		/// is not well-formed throws XmlException.
		/// </summary>
		public static string LoadConfig(string configFile)
		{
			if (!File.Exists(configFile))
				return null;
			XmlDocument doc=new XmlDocument();
			doc.Load(configFile);
			XmlNode last=doc.SelectSingleNode("/config/laststatus");
			if (last==null || last.InnerText.Length==0)
				return null;
			return last.InnerText;
		}

		public static void SaveConfig(string configFile, string statusFile)
		{
			XmlDocument doc=new XmlDocument();
			XmlElement config=doc.CreateElement("config");
			XmlElement last=doc.CreateElement("laststatus");
			last.InnerText=statusFile;
			config.AppendChild(last);
			doc.AppendChild(config);
			doc.Save(configFile);
		}
	}
}
