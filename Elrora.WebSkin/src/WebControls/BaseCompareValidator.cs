using System;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// The base of the WebSkin validators that compare values, with the comparison rules of the 
	/// BaseCompareValidator class of the System.Web.UI.WebControls namespace.
	/// </summary>
	public abstract class BaseCompareValidator : BaseValidator
	{
		#region Properties

		/// <summary>
		/// Gets or sets the data type the values are compared as.
		/// </summary>
		[DefaultValue(ValidationDataType.String)]
		[Category("Behavior")]
		[Description("The data type the values are compared as.")]
		public ValidationDataType Type
		{
			get
			{
				object type = ViewState["Type"];

				return (type == null ? ValidationDataType.String : (ValidationDataType) type);
			}
			set
			{
				ViewState["Type"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether strings are compared by their exact content; 
		/// when false, they are compared ignoring case.
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates whether strings are compared by their exact content; when false, case is ignored.")]
		public bool CompareStringContent
		{
			get
			{
				object compare = ViewState["CompareStringContent"];

				return (compare == null ? true : (bool) compare);
			}
			set
			{
				ViewState["CompareStringContent"] = value;
			}
		}

		#endregion

		#region Compare

		/// <summary>
		/// Compares two values as the given type with the given operator. Strings are compared 
		/// ignoring case unless compareStringContent is true.
		/// </summary>
		protected static bool Compare(string leftText, string rightText, ValidationCompareOperator op, 
			ValidationDataType type, bool compareStringContent)
		{
			if (type == ValidationDataType.String && !compareStringContent)
			{
				leftText = (leftText == null ? null : leftText.ToLower());
				rightText = (rightText == null ? null : rightText.ToLower());
			}

			return SystemCompare.Compare(leftText, rightText, op, type);
		}

		/// <summary>
		/// Gives access to the comparison of System.Web's BaseCompareValidator.
		/// </summary>
		private class SystemCompare : System.Web.UI.WebControls.BaseCompareValidator
		{
			internal static new bool Compare(string leftText, string rightText, ValidationCompareOperator op, ValidationDataType type)
			{
				return System.Web.UI.WebControls.BaseCompareValidator.Compare(leftText, rightText, op, type);
			}

			protected override bool EvaluateIsValid()
			{
				return true;
			}
		}

		#endregion
	}
}
