using System;
using System.Collections;

namespace Elrora.WebSkin
{
	/// <summary>
	/// What a skin control is rendered with: the skin and the properties handed to its template.
	/// </summary>
	public class RenderContext
	{
		#region Member variables

		private Skin _skin;
		private Hashtable _properties = new Hashtable();

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderContext"/> class.
		/// </summary>
		/// <param name="skin">The skin to render with.</param>
		public RenderContext(Skin skin)
		{
			_skin = skin;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the skin to render with.
		/// </summary>
		public Skin Skin
		{
			get
			{
				return _skin;
			}
		}

		/// <summary>
		/// Gets the properties handed to the template as its parameters, by name.
		/// </summary>
		public Hashtable Properties
		{
			get
			{
				return _properties;
			}
		}

		#endregion
	}
}
