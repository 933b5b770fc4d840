namespace GuiXCC
{
	using System;
	using System.Collections;
	using System.Xml;

	/// <summary>
	/// The XML source and the transformations of the list, and the status file that holds them.
	/// </summary>
	public class Status
	{
		private Hashtable xsls=new Hashtable();
		private string pathXML="";
		private string pathFileStatus;

		public Status(string pathFileStatus)
		{
			this.pathFileStatus=pathFileStatus;
		}

		/// <summary>
		/// The XmlUtilityCheck entries, keyed by their output path.
		/// </summary>
		public Hashtable Xsls
		{
			get { return xsls; }
			set { xsls=value; }
		}

		public string PathXML
		{
			get { return pathXML; }
			set { pathXML=value; }
		}

		public string PathFileStatus
		{
			get { return pathFileStatus; }
			set { pathFileStatus=value; }
		}

		/// <summary>
		/// Reads the status file at PathFileStatus into PathXML and Xsls. A missing file, or one
		/// that is not a status, throws.
		/// </summary>
		public void LoadStatus()
		{
			XmlDocument doc=new XmlDocument();
			doc.Load(pathFileStatus);
			XmlNode source=doc.SelectSingleNode("/status/xmlsource");
			if (source==null)
				throw new XmlException("not a status file: "+pathFileStatus);
			pathXML=source.InnerText;
			foreach (XmlElement trans in doc.SelectNodes("/status/trans"))
			{
				string pathOut=trans["out"].InnerText;
				bool check=Boolean.Parse(trans.GetAttribute("checked"));
				xsls.Add(pathOut,new XmlUtilityCheck(pathXML,trans["xsl"].InnerText,pathOut,check));
			}
		}
	}
}
