using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elrora.WebSkin.Design.WebControls;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// Custom WebSkin validator. Provides the ability to use server validation 
	/// methods to validate a control.
	/// </summary>
	[ToolboxData("<{0}:CustomValidator ID='CustomValidator' runat='server'>" +
		"</{0}:CustomValidator>")]
	[ToolboxBitmap(typeof(ValidatorDesigner), "CustomValidator.bmp")]
	[DefaultEvent("ServerValidate")]
	public class CustomValidator : BaseValidator
	{
		/// <summary>
		/// Occurs when server validation should be performed.
		/// </summary>
		[Description("Fired when server validation should be performed.")]
		public event ServerValidateEventHandler ServerValidate;

		/// <summary>
		/// Raises the <see cref="CustomValidator.ServerValidate"/> event for the current control 
		/// along with data associated with the event. The preferred way to override server side validation.
		/// </summary>
		/// <param name="e">The <see cref="ServerValidateEventArgs"/> data associated with the event.</param>
		protected virtual void OnServerValidate(ServerValidateEventArgs e)
		{
			if (ServerValidate!=null)
			{
				ServerValidate(this, e);
			}
		}
	
		#region Constructor/General Functions

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomValidator"/> class.
		/// </summary>
		public CustomValidator()
		{
		}

		/// <summary>
		/// Returns the default error message when no custom message is defined.
		/// </summary>
		/// <returns>The default error message used when not custom message is defined.</returns>
		protected override string GetDefaultErrorMessage()
		{
			return string.Format(StringDecoder.Decode("InsgezEgfXR8IHt6cnQiMAwvIHt6eiI="), GetLabelText());
		}

		/// <summary>
		/// Evaluates whether the validation condition is valid.
		/// </summary>
		/// <returns>True if server validation evaluated to true; otherwise false.</returns>
		protected override bool EvaluateIsValid()
		{
			string value = GetControlValidationValue();
			ServerValidateEventArgs args = new ServerValidateEventArgs(value, false);

			// Pass-off to event...
			OnServerValidate(args);
			return args.IsValid;
		}

		#endregion
	}
}
