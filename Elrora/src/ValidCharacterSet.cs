using System;

namespace Elrora
{
	/// <summary>
	/// Sets of valid characters.
	/// </summary>
	[Flags]
	public enum ValidCharacterSet
	{
		/// <summary>
		/// No characters are valid.
		/// </summary>
		None = 0,

		/// <summary> Numeric 0 - 9 </summary>
		Numeric = 1,
		/// <summary> Lowercase a-z </summary>
		Lowercase = 2,
		/// <summary> Uppercase A-Z </summary>
		Uppercase = 4,
		/// <summary> Safe punctuation characters. </summary>
		SafePunctuation = 8,
		/// <summary> Other punctuation characters. </summary>
		Punctuation = 16,
		/// <summary> Any character. </summary>
		Any = 32,

		/// <summary>
		/// The space character.
		/// </summary>
		Space = 15728704,

		/// <summary>
		/// The tab (HT) character.
		/// </summary>
		Tab = 15728768,

		/// <summary>
		/// The carriage return (CR) character.
		/// </summary>
		CarriageReturn = 15728896,

		/// <summary>
		/// The line feed (LF) character
		/// </summary>
		LineFeed = 15729152,

		/// <summary>
		/// The null character.
		/// </summary>
		Null = 1024,

		/// <summary>
		/// Hyphen (dash)
		/// </summary>
		Hyphen = 15730688,

		/// <summary>
		/// Underscore
		/// </summary>
		Underscore = 15732736,

		/// <summary>
		/// Period
		/// </summary>
		Period = 15736832,

		/// <summary>
		/// At
		/// </summary>
		At = 15745024,

		/// <summary>
		/// Currency
		/// </summary>
		Currency = 15761408,

		/// <summary>
		/// Mark of combined character sets.
		/// </summary>
		mark_Combo = 251658240,

		/// <summary>
		/// Mark of single characters.
		/// </summary>
		mark_SingleCharacter = 15728640,

		/// <summary>
		/// All characters.
		/// </summary>
		All = 251659296,

		/// <summary>Alphabetic A-Z a-z </summary>
		Alpha = 251658246,
		/// <summary>String of spaces and tabs.</summary>
		LinearWhitespace = 267387072,
		/// <summary>String of tabs, CRs, LFs, and spaces.</summary>
		Whitespace = 267387840,
		/// <summary> Tab, CR, LF, and Space </summary>
		AltWhitespace = 267387840,
		/// <summary> Numeric, alphabetic and safe punctuation characters. </summary>
		AlphaNumeric = 251658247,
		/// <summary> Characters valid in a user name. </summary>
		Username = 267417607,
		/// <summary> Characters valid in a password. </summary>
		Password = 251658272,
		/// <summary> Characters valid in an e-mail address. </summary>
		Email = 267417607,
		/// <summary> Characters valid in an XML name. </summary>
		XmlName = 267393031,
		/// <summary> Characters valid in a URL. </summary>
		Url = 251658255
	}
}
