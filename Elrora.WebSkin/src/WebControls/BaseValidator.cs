using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elrora.WebSkin.Design.WebControls;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// The base of the WebSkin validators, over the BaseValidator class of the 
	/// System.Web.UI.WebControls namespace. Controls are named in messages by the text of their labels.
	/// </summary>
	public abstract class BaseValidator : System.Web.UI.WebControls.BaseValidator
	{
		#region Member variables

		private bool _propertiesChecked = false;
		private bool _propertiesValid = false;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the ID of the label of the control to be validated.
		/// </summary>
		[TypeConverter(typeof(LabelTypeConverter))]
		[Category("Behavior")]
		[Description("The ID of the label of the control to be validated.")]
		[DefaultValue(null)]
		public string ControlToValidateLabel
		{
			get
			{
				return ViewState["ControlToValidateLabel"] as string;
			}
			set
			{
				ViewState["ControlToValidateLabel"] = value == null ? null : value.Trim();
				PropertiesChecked = false;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control properties have been checked since 
		/// they last changed; while false, <see cref="ControlPropertiesValid"/> checks them again.
		/// </summary>
		protected bool PropertiesChecked
		{
			get
			{
				return _propertiesChecked;
			}
			set
			{
				_propertiesChecked = value;
			}
		}

		#endregion

		#region ControlPropertiesValid

		/// <summary>
		/// Checks the control properties once until they change.
		/// </summary>
		protected override bool ControlPropertiesValid()
		{
			if (!PropertiesChecked)
			{
				_propertiesValid = base.ControlPropertiesValid();
				PropertiesChecked = true;
			}

			return _propertiesValid;
		}

		#endregion

		#region Error message

		/// <summary>
		/// Returns the default error message when no custom message is defined.
		/// </summary>
		protected abstract string GetDefaultErrorMessage();

		/// <summary>
		/// Sets the default error message when no custom message is defined.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			if (ErrorMessage == null || ErrorMessage == "")
			{
				ErrorMessage = GetDefaultErrorMessage();
			}
		}

		#endregion

		#region Values and names

		/// <summary>
		/// Gets the validation value of the control to validate.
		/// </summary>
		protected string GetControlValidationValue()
		{
			return GetControlValidationValue(ControlToValidate);
		}

		/// <summary>
		/// Gets the text of the label of the control to validate, or null if it has none.
		/// </summary>
		protected string GetLabelText()
		{
			return GetLabelText(ControlToValidateLabel);
		}

		/// <summary>
		/// Gets the name of the control to validate, as shown in messages.
		/// </summary>
		protected string GetDisplayName()
		{
			return GetDisplayName(ControlToValidate, ControlToValidateLabel);
		}

		/// <summary>
		/// Gets the name of a control as shown in messages: the text of its label, or its ID if it has no label.
		/// </summary>
		/// <param name="controlId">The ID of the control.</param>
		/// <param name="labelId">The ID of the control's label.</param>
		protected string GetDisplayName(string controlId, string labelId)
		{
			string text = GetLabelText(labelId);

			return (text == null ? controlId : text);
		}

		private string GetLabelText(string labelId)
		{
			if (labelId == null || labelId == "")
			{
				return null;
			}

			Label label = NamingContainer.FindControl(labelId) as Label;

			return (label == null ? null : label.Text);
		}

		#endregion
	}
}
