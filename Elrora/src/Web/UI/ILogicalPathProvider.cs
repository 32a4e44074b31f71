using System.Xml;

namespace Elrora.Web.UI
{
	/// <summary>
	/// Provides navigation (Logical Paths).
	/// </summary>
	public interface ILogicalPathProvider
	{
		/// <summary>
		/// Perform provider specific operations to 
		/// determine the current navigation.
		/// </summary>
		void AppendLogicalPath(XmlWriter writer);
	}
}
