using System;

namespace Elrora
{
	/// <summary>
	/// Credit card types.
	/// </summary>
	[Flags]
	public enum CreditCardType
	{
		/// <summary>
		/// Unknown card type.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// MasterCard
		/// </summary>
		MasterCard = 1,
		/// <summary>
		/// Visa
		/// </summary>
		Visa = 2,
		/// <summary>
		/// Discover
		/// </summary>
		Discover = 4,
		/// <summary>
		/// American Express
		/// </summary>
		AmericanExpress = 8,
		/// <summary>
		/// Carte Blanche
		/// </summary>
		CarteBlanche = 16,
		/// <summary>
		/// Diners Club
		/// </summary>
		DinersClub = 32,
		/// <summary>
		/// Other
		/// </summary>
		Other = 64,
		/// <summary>
		/// enRoute
		/// </summary>
		Enroute = 128,
		/// <summary>
		/// JCB
		/// </summary>
		Jcb = 256,
		/// <summary>
		/// MasterCard and Visa.
		/// </summary>
		Common = 3,
		/// <summary>
		/// MasterCard, Visa and American Express.
		/// </summary>
		Major = 11,
		/// <summary>
		/// MasterCard, Visa, Discover, American Express, Carte Blanche and Diners Club.
		/// </summary>
		Any = 63
	}
}
