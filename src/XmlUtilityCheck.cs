namespace GuiXCC
{
	/// <summary>
	/// A transformation of the list, with the check mark of its row.
	/// </summary>
	public class XmlUtilityCheck : XmlLib.XmlUtility
	{
		private bool check;

		public XmlUtilityCheck(string pathXml, string pathXsl, string pathResult, bool check)
			: base(pathXml,pathXsl,pathResult)
		{
			this.check=check;
		}

		public bool Check
		{
			get { return check; }
			set { check=value; }
		}
	}
}
