using System;

namespace Elrora.WebSkin
{
	/// <summary>
	/// String checks used by the WebSkin controls.
	/// </summary>
	public class StringUtility
	{
		#region Member variables

		// Card types with the number prefixes and lengths they are issued with.
		private static readonly CreditCardType[] _cardTypes = new CreditCardType[] {
			CreditCardType.Visa, CreditCardType.Visa, CreditCardType.MasterCard, CreditCardType.AmericanExpress,
			CreditCardType.Discover, CreditCardType.Discover, CreditCardType.DinersClub, CreditCardType.DinersClub,
			CreditCardType.CarteBlanche, CreditCardType.Jcb, CreditCardType.Jcb, CreditCardType.Enroute };
		private static readonly string[] _cardPrefixes = new string[] {
			"4", "4", "51 52 53 54 55", "34 37",
			"6011", "65", "300 301 302 303 304 305", "36 38",
			"300 301 302 303 304 305", "35", "2131 1800", "2014 2149" };
		private static readonly int[] _cardLengths = new int[] {
			13, 16, 16, 15,
			16, 16, 14, 14,
			14, 16, 15, 15 };

		#endregion

		#region Constructor

		private StringUtility()
		{
		}

		#endregion

		#region ValidateCreditCard

		/// <summary>
		/// Checks that a credit card number is well formed (digits, optionally grouped by spaces or 
		/// dashes), that its check digit is right and that it is of one of the given card types. A 
		/// number of no known type is of type <see cref="CreditCardType.Other"/>.
		/// </summary>
		/// <param name="number">The credit card number.</param>
		/// <param name="types">The card types allowed.</param>
		/// <returns>True if the number is a valid card number of an allowed type; otherwise false.</returns>
		public static bool ValidateCreditCard(string number, CreditCardType types)
		{
			number = number.Replace(" ", "").Replace("-", "");

			if (number.Length < 12 || number.Length > 19)
			{
				return false;
			}

			// Luhn check: double every second digit from the right.
			int sum = 0;

			for (int i = 0; i < number.Length; i++)
			{
				if (!Char.IsDigit(number[i]))
				{
					return false;
				}

				int digit = number[i] - '0';

				if ((number.Length - i) % 2 == 0)
				{
					digit *= 2;

					if (digit > 9)
					{
						digit -= 9;
					}
				}

				sum += digit;
			}

			if (sum % 10 != 0)
			{
				return false;
			}

			CreditCardType found = CreditCardType.Unknown;

			for (int i = 0; i < _cardTypes.Length; i++)
			{
				if (number.Length == _cardLengths[i])
				{
					foreach (string prefix in _cardPrefixes[i].Split(' '))
					{
						if (number.StartsWith(prefix))
						{
							found |= _cardTypes[i];
						}
					}
				}
			}

			if (found == CreditCardType.Unknown)
			{
				found = CreditCardType.Other;
			}

			return (found & types) != 0;
		}

		#endregion
	}
}
