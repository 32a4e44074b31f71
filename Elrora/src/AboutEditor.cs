/*
 * A design-time property editor that opens the About dialog modally from the property grid. When
 * the edited value is a Type, that type is described; otherwise the type of the component being
 * edited is used. In both cases that component is passed as the instance to validate. No dialog is
 * shown without a context and instance, and the result is always null.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Elrora
{
	public class AboutEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null) 
			{
				if(value is Type)
				{
					using( AboutForm form = new AboutForm((Type)value, context.Instance) )
					{
						form.ShowDialog();
					}
				}
				else
				{
					using( AboutForm form = new AboutForm(context.Instance.GetType(), context.Instance) )
					{
						form.ShowDialog();
					}
				}
			}
			return null;
		}
	}
}
