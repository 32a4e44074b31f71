using System;
using System.Collections;
using System.Web.UI;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// An area of the page that <see cref="Content"/> objects are placed on. Each content object 
	/// whose <see cref="Content.Target"/> names this control's ID is moved onto it, ordered by 
	/// <see cref="Content.Priority"/> (highest first).
	/// </summary>
	[ToolboxData("<{0}:Target ID='Target1' runat='server'></{0}:Target>")]
	public class Target : Control
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Target"/> class.
		/// </summary>
		public Target()
		{
		}

		#endregion

		#region OnInit

		/// <summary>
		/// Places the content once the page's controls are all initialized.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			Page.InitComplete += new EventHandler(PlaceContent);
		}

		#endregion

		#region PlaceContent

		/// <summary>
		/// Moves the content objects of the page that name this target onto it, in priority order. 
		/// Each keeps the template source directory of the control that declared it.
		/// </summary>
		private void PlaceContent(object sender, EventArgs e)
		{
			ContentCollection contents = new ContentCollection();
			FindContent(Page, contents);

			ArrayList sorted = new ArrayList();

			foreach (Content content in contents)
			{
				int index = 0;

				while (index < sorted.Count && ((Content) sorted[index]).Priority >= content.Priority)
				{
					index++;
				}

				sorted.Insert(index, content);
			}

			foreach (Content content in sorted)
			{
				content.SetTemplateSourceDirectory(content.Parent.TemplateSourceDirectory);
				content.Parent.Controls.Remove(content);
				Controls.Add(content);
			}
		}

		private void FindContent(Control control, ContentCollection contents)
		{
			foreach (Control child in control.Controls)
			{
				Content content = child as Content;

				if (content != null && content.Target == ID && content.Parent != this)
				{
					contents.Add(content);
				}
				else if (child.HasControls())
				{
					FindContent(child, contents);
				}
			}
		}

		#endregion
	}
}
