using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elrora.WebSkin.Design.WebControls;
using System.Drawing;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// WebSkin version of the CompareValidator class from the System.Web.UI.WebControls namespace.
	/// </summary>
	[ToolboxBitmap(typeof(ValidatorDesigner), "CompareValidator.bmp")]
	[ToolboxData("<{0}:CompareValidator ID='CompareValidator' runat='server'>" +
		"</{0}:CompareValidator>")]
	public class CompareValidator : BaseCompareValidator
	{
		/// <summary>
		/// Initializes a new instance of the CompareValidator class.
		/// </summary>
		public CompareValidator()
		{
			Operator = ValidationCompareOperator.Equal;
		}

		/// <summary>
		/// Gets or sets the comparison operation to perform.
		/// </summary>
		[DefaultValue(ValidationCompareOperator.Equal)]
		[Description("The comparison operation to perform.")]
		[Category("Behavior")]
		public ValidationCompareOperator Operator
		{
			get
			{
				return (ValidationCompareOperator) ViewState[StringDecoder.Decode("\u0015*?(;.5(")];
			}
			set
			{
				ViewState[StringDecoder.Decode("\u0015*?(;.5(")] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value to compare to.
		/// </summary>
		[DefaultValue(null)]
		[Description("The value to compare to.")]
		[Category("Behavior")]
		public string ValueToCompare
		{
			get
			{
				return ViewState[StringDecoder.Decode("\u000C;6/?\u000E5\u001957*;(?")] as string;
			}
			set
			{
				ViewState[StringDecoder.Decode("\u000C;6/?\u000E5\u001957*;(?")] = value;
			}
		}

		/// <summary>
		/// Gets or sets the ID of the control to compare against.
		/// </summary>
		[Category("Behavior")]
		[Description("The ID of the control to compare to.")]
		[TypeConverter(typeof(ValidatedControlConverter))]
		[DefaultValue(null)]
		public string ControlToCompare
		{
			get
			{
				return ViewState[StringDecoder.Decode("\u001954.(56\u000E5\u001957*;(?")] as string;
			}
			set
			{
				ViewState[StringDecoder.Decode("\u001954.(56\u000E5\u001957*;(?")] = value == null ? null : value.Trim();
				PropertiesChecked = false;
			}
		}

		/// <summary>
		/// Gets or sets the ID of the label of the control to be validated.
		/// </summary>
		[TypeConverter(typeof(LabelTypeConverter))]
		[Category("Behavior")]
		[Description("The ID of the label of the control to be validated.")]
		[DefaultValue(null)]
		public string ControlToCompareLabel
		{
			get
			{
				return ViewState[StringDecoder.Decode("\u001954.(56\u000E5\u001957*;(?\u0016;8?6")] as string;
			}
			set
			{
				ViewState[StringDecoder.Decode("\u001954.(56\u000E5\u001957*;(?\u0016;8?6")] = value == null ? null : value.Trim();
				PropertiesChecked = false;
			}
		}

		/// <summary>
		/// Returns the default error message when no custom message is defined.
		/// </summary>
		protected override string GetDefaultErrorMessage()
		{
			if (ControlToCompare != null && ControlToCompare != StringDecoder.Decode(""))
			{
				return string.Format(StringDecoder.Decode(""), GetDisplayName(), GetDisplayName(ControlToCompare, ControlToCompareLabel));
			}

			return string.Format(StringDecoder.Decode(""), GetDisplayName());
		}

		/// <summary>
		/// Performs the validation. Either compares against the value in ValueToCompare or the 
		/// value of the control specified in ControlToCompare.
		/// </summary>
		protected override bool EvaluateIsValid()
		{
			if (ControlToCompare != null && ControlToCompare != StringDecoder.Decode(""))
			{
				return Compare(GetControlValidationValue(), GetControlValidationValue(ControlToCompare),
					Operator, Type, CompareStringContent);
			}

			return Compare(GetControlValidationValue(), ValueToCompare, Operator, Type, CompareStringContent);
		}
	}
}
