namespace XmlLib
{
	using System;

	/// <summary>
	/// The outcome of one transformation, as XmlUtility.trasformazione reports it.
	/// </summary>
	public class XmlEventArgs : EventArgs
	{
		private bool result;
		private string message;
		private string messageException;

		public XmlEventArgs(bool result, string message, string messageException)
		{
			this.result=result;
			this.message=message;
			this.messageException=messageException;
		}

		/// <summary>
		/// True when the output has been written.
		/// </summary>
		public bool Result
		{
			get { return result; }
		}

		public string Message
		{
			get { return message; }
		}

		/// <summary>
		/// The text of the exception that made the transformation fail, "" when it succeeded.
		/// </summary>
		public string MessageException
		{
			get { return messageException; }
		}
	}
}
