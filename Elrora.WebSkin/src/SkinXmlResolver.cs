using System;
using System.IO;
using System.Xml;

namespace Elrora.WebSkin
{
	/// <summary>
	/// Resolves skin URIs: skin://./name is the file name in the folder of the given skin, and 
	/// skin://skinname/name the file in the folder of the named skin.
	/// </summary>
	public class SkinXmlResolver : XmlUrlResolver
	{
		#region Member variables

		private static SkinXmlResolver _resolver = new SkinXmlResolver();

		#endregion

		#region Resolver

		/// <summary>
		/// Gets the resolver that skin controls use.
		/// </summary>
		public static SkinXmlResolver Resolver
		{
			get
			{
				return _resolver;
			}
		}

		#endregion

		#region GetUri

		/// <summary>
		/// Gets the URI of the file a skin URI names, or null if relativeUri is not a skin URI 
		/// or the file does not exist.
		/// </summary>
		/// <param name="skin">The skin that skin://./ refers to.</param>
		/// <param name="context">The render context.</param>
		/// <param name="baseUri">The base URI.</param>
		/// <param name="relativeUri">The URI to resolve.</param>
		public object GetUri(Skin skin, RenderContext context, Uri baseUri, string relativeUri)
		{
			if (relativeUri == null || !relativeUri.StartsWith("skin://"))
			{
				return null;
			}

			string path = relativeUri.Substring(7);
			int slash = path.IndexOf('/');
			string name = path.Substring(0, slash);

			if (name != ".")
			{
				skin = Skin.GetSkin(name);
			}

			if (skin == null)
			{
				return null;
			}

			string file = Path.Combine(skin.Folder, path.Substring(slash + 1));

			if (!File.Exists(file))
			{
				return null;
			}

			return new Uri(file);
		}

		#endregion

		#region ResolveUri

		/// <summary>
		/// Resolves skin URIs against the current skin, and any other URI as <see cref="XmlUrlResolver"/> does.
		/// </summary>
		public override Uri ResolveUri(Uri baseUri, string relativeUri)
		{
			if (relativeUri != null && relativeUri.StartsWith("skin://"))
			{
				return (Uri) GetUri(Skin.Current, null, baseUri, relativeUri);
			}

			return base.ResolveUri(baseUri, relativeUri);
		}

		#endregion
	}
}
