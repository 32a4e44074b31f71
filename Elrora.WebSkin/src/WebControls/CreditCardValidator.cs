using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elrora.WebSkin.Design.WebControls;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// Verifiers user specified values are valid credit card numbers. Match is performed against provided 
	/// credit card types. Checksum and additional validation is performed if valid credit card format.
	/// </summary>
	[ToolboxData("<{0}:CreditCardValidator ID='CreditCardValidator' runat='server'>" +
		"</{0}:CreditCardValidator>")]
	[ToolboxBitmap(typeof(ValidatorDesigner), "CreditCardValidator.bmp")]
	public class CreditCardValidator : BaseValidator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CreditCardValidator"/> class.
		/// </summary>
		public CreditCardValidator()
		{
			ValidTypes = CreditCardType.Visa | CreditCardType.AmericanExpress |
				CreditCardType.MasterCard | CreditCardType.Discover | CreditCardType.Jcb |
				CreditCardType.DinersClub;
		}

		/// <summary>
		/// Gets or sets the combination of <see cref="T:CreditCardType"/> values that determines which 
		/// types of credit cards are valid.
		/// </summary>
		[DefaultValue(CreditCardType.Visa | CreditCardType.AmericanExpress | CreditCardType.MasterCard | 
			CreditCardType.Discover | CreditCardType.Jcb | CreditCardType.DinersClub)]
		[Category("Behavior")]
		[Description("Combination of CreditCardType values that determine which credit card types are valid.")]
		public CreditCardType ValidTypes
		{
			get
			{
				return (CreditCardType) ViewState[StringDecoder.Decode("\u000C;63>\u000E#*?)")];
			}

			set
			{
				ViewState[StringDecoder.Decode("\u000C;63>\u000E#*?)")] = value;
			}
		}

		/// <summary>
		/// Returns the default error message when no custom message is defined.
		/// </summary>
		/// <returns>The default error message used when not custom message is defined.</returns>
		protected override string GetDefaultErrorMessage()
		{
			return StringDecoder.Decode("Iio7Oz8ke3x7JiMlPiAkPCB0ZSYoKD4gIiJ6e3x7Iit9Nzg/MiwnKTs1Py4=");
		}

		/// <summary>
		/// Evaluates user input against valid credit card combinations and returns a value indicating 
		/// whether credit card format and checksum are valid.
		/// </summary>
		/// <returns>True of valid credit card; otherwise false.</returns>
		protected override bool EvaluateIsValid()
		{
			string value = GetControlValidationValue();

			if (value == null || value == StringDecoder.Decode(""))
			{
				return false;
			}

			return StringUtility.ValidateCreditCard(value, ValidTypes);
		}
	}
}
