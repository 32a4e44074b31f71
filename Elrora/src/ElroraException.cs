/*
 * An exception that keeps a short user-facing message apart from a longer detailed one. The
 * two-message constructors join them with a newline to form the base Message, while the
 * one-message forms pass only the friendly text and leave DetailedMessage null until its setter
 * assigns it.
 */
using System;

namespace Elrora
{
	/// <summary>
	/// Exception class with friendly messages.
	/// </summary>
	public class ElroraException : ApplicationException
	{
		private string _friendlyMessage = null;
		private string _detailedMessage = null;

		public ElroraException(string friendlyMessage, string detailedMessage, Exception innerException) : 
			base(friendlyMessage + "\n" + detailedMessage, innerException)
		{
			_friendlyMessage = friendlyMessage;
			_detailedMessage = detailedMessage;
		}

		public ElroraException(string friendlyMessage, string detailedMessage) :
			base(friendlyMessage + "\n" + detailedMessage)
		{
			_friendlyMessage = friendlyMessage;
			_detailedMessage = detailedMessage;
		}

		public ElroraException(string friendlyMessage) :
			base(friendlyMessage)
		{
			_friendlyMessage = friendlyMessage;
		}

		public ElroraException(string friendlyMessage, Exception innerException) : 
			base(friendlyMessage, innerException)
		{
			_friendlyMessage = friendlyMessage;
		}

		/// <summary>
		/// Setting this after construction does not change the base Message, which was fixed when
		/// the constructor ran.
		/// </summary>
		public string DetailedMessage
		{
			get
			{
				return _detailedMessage;
			}
			set
			{
				_detailedMessage = value;
			}
		}

		public string FriendlyMessage
		{
			get
			{
				return _friendlyMessage;
			}
			set
			{
				_friendlyMessage = value;
			}
		}

	}
}
