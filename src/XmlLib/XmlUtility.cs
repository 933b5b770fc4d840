namespace XmlLib
{
	using System;
	using System.Xml.XPath;
	using System.Xml.Xsl;

	/// <summary>
	/// Applies an XSL stylesheet to an XML source and writes the result to a file.
	/// </summary>
	public class XmlUtility
	{
		public delegate void XmlEventHandler(object sender, XmlEventArgs e);

		/// <summary>
		/// Raised once by every Transform call, whether it succeeded or failed.
		/// </summary>
		public event XmlEventHandler trasformazione;

		private string pathXML;
		private string pathXSL;
		private string pathResult;

		public XmlUtility(string pathXml, string pathXsl, string pathResult)
		{
			this.pathXML=pathXml;
			this.pathXSL=pathXsl;
			this.pathResult=pathResult;
		}

		public string PathXML
		{
			get { return pathXML; }
			set { pathXML=value; }
		}

		public string PathXSL
		{
			get { return pathXSL; }
		}

		public string PathResult
		{
			get { return pathResult; }
		}

		/// <summary>
		/// Transforms PathXML with PathXSL into PathResult. Nothing is thrown to the caller: a
		/// failure is reported through trasformazione with the exception's text.
		/// </summary>
		public void Transform()
		{
			XmlEventArgs e;
			try
			{
				XslCompiledTransform xslt=new XslCompiledTransform();
				// Read as a document first: Mono's own load hides a malformed stylesheet's error.
				xslt.Load(new XPathDocument(pathXSL));
				xslt.Transform(pathXML,pathResult);
				e=new XmlEventArgs(true,"written "+pathResult,"");
			}
			catch(Exception exc)
			{
				e=new XmlEventArgs(false,"failed "+pathXSL,exc.ToString());
			}
			if (trasformazione!=null)
				trasformazione(this,e);
		}
	}
}
