using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Xml;

namespace Elrora.WebSkin
{
	/// <summary>
	/// One skin of the application. ~/Skins/Skins.xml lists the skins and names the default one; 
	/// each skin's url is the folder that holds its Skin.xml and its templates. The properties 
	/// of Skin.xml are handed to the skin's templates.
	/// </summary>
	public class Skin
	{
		#region Member variables

		private string _name;
		private string _url;
		private string _folder;
		private Hashtable _properties = new Hashtable();

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Skin"/> class.
		/// </summary>
		/// <param name="name">The name of the skin.</param>
		/// <param name="url">The URL of the skin's folder.</param>
		/// <param name="folder">The physical path of the skin's folder.</param>
		public Skin(string name, string url, string folder)
		{
			_name = name;
			_url = url;
			_folder = folder;

			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(folder, "Skin.xml"));

			foreach (XmlElement property in doc.DocumentElement.SelectNodes("property"))
			{
				_properties[property.GetAttribute("name")] = property.GetAttribute("value");
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the skin.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets the URL of the skin's folder.
		/// </summary>
		public string Url
		{
			get
			{
				return _url;
			}
		}

		/// <summary>
		/// Gets the physical path of the skin's folder, which holds its templates.
		/// </summary>
		public string Folder
		{
			get
			{
				return _folder;
			}
		}

		/// <summary>
		/// Gets the properties of the skin, by name.
		/// </summary>
		public Hashtable Properties
		{
			get
			{
				return _properties;
			}
		}

		#endregion

		#region GetSkin

		/// <summary>
		/// Gets the default skin of the current application, once per request.
		/// </summary>
		public static Skin Current
		{
			get
			{
				Skin skin = HttpContext.Current.Items[typeof(Skin)] as Skin;

				if (skin == null)
				{
					skin = GetSkin(null);
					HttpContext.Current.Items[typeof(Skin)] = skin;
				}

				return skin;
			}
		}

		/// <summary>
		/// Loads the named skin of the current application, or its default skin if name is null. 
		/// Returns null if ~/Skins/Skins.xml lists no such skin.
		/// </summary>
		public static Skin GetSkin(string name)
		{
			HttpServerUtility server = HttpContext.Current.Server;
			XmlDocument doc = new XmlDocument();
			doc.Load(server.MapPath("~/Skins/Skins.xml"));

			if (name == null)
			{
				name = doc.DocumentElement.GetAttribute("default");
			}

			foreach (XmlElement skin in doc.DocumentElement.SelectNodes("skin"))
			{
				if (skin.GetAttribute("name") == name)
				{
					string url = skin.GetAttribute("url");
					return new Skin(name, url, server.MapPath(url));
				}
			}

			return null;
		}

		#endregion
	}
}
