/*
 * Stand-in for the decoder of the strings this library hides. It returns its argument unchanged:
 * the hidden strings stay as they are written.
 */
namespace Elrora.WebSkin
{
	/// <summary>
	/// Stand-in decoder of hidden strings; returns each string unchanged.
	/// </summary>
	internal class StringDecoder
	{
		private StringDecoder()
		{
		}

		/// <summary>
		/// Returns the given string unchanged.
		/// </summary>
		public static string Decode(string value)
		{
			return value;
		}
	}
}
