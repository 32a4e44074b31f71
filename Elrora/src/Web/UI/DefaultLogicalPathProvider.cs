/*
 * Builds a breadcrumb trail for the current request: it splits the request path on '/' and writes
 * one Folder element per segment, each with a display name and a url that joins every segment up
 * to that point. The first element is always named Home, and the last one takes the current page's
 * title.
 */
using System;
using System.Text;
using System.Web;
using System.Xml;

using Elrora.Web.UI;

namespace Elrora.Web.UI
{
	/// <summary>
	/// Default logical path provider.  Writes one Folder element for each segment of the request path.
	/// </summary>
	public class DefaultLogicalPathProvider : ILogicalPathProvider
	{
		public DefaultLogicalPathProvider()
		{
		}

		public void AppendLogicalPath( XmlWriter writer )
		{
			StringBuilder builder			= new StringBuilder();
			string[] path					= HttpContext.Current.Request.Path.Split( new char[] { '/' } );

			for( int j=0; j<path.Length; j++ )
			{
				string segment			= path[ j ];
                
				if( builder.Length > 0 ) builder.Append( "/" );
				builder.Append( segment );

				writer.WriteStartElement( "Folder" );
				if( j == 0 ) writer.WriteAttributeString( "name", "Home" );
				else if( j == path.Length - 1 ) writer.WriteAttributeString( "name", PageContext.Context.Title );
				else writer.WriteAttributeString( "name", segment );

				// The leading slash is added here, not by the builder. For "/docs/api/page.aspx"
				// the segments are "", "docs", "api" and "page.aspx", so the urls are "/",
				// "/docs", "/docs/api" and "/docs/api/page.aspx".
				writer.WriteAttributeString( "url", "/" + builder.ToString() );
				writer.WriteEndElement();
			} // for
		}
	}
}
