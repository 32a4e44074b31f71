using System;
using System.IO;
using System.Drawing;

namespace Elrora
{
	public class ResourceUtility
	{
		public ResourceUtility()
		{
		}

		public static Stream GetEmbeddedResource(string resourceName, Type scopeType)
		{
			// Traverse up the namespaces + classes looking for the specified resource

			string currentScope = null;

			string[] parts = scopeType.FullName.Split('.');

			for(int i = 0; i <= parts.Length; i++)
			{
				if (currentScope != null) currentScope += ".";
				if (i > 0) currentScope += parts[i - 1];

				Stream stream = scopeType.Assembly.GetManifestResourceStream(currentScope == null ? resourceName : currentScope + "." + resourceName);

				if (stream != null)
				{
					return stream;
				}
			}

			// Not found
			return null;
		}

		public static Image GetEmbeddedImage(string resourceName, Type scopeType)
		{
			Image image = null;

			// The image reads from the stream for as long as it lives, so the stream stays open.
			Stream stream = GetEmbeddedResource(resourceName, scopeType);
			if (stream == null) return null;
			image = Image.FromStream(stream, true);

			return image;
		}
	}
}
