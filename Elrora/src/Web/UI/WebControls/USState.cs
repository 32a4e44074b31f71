/*
 * A drop-down list of US states, the District of Columbia and associated territories, each listed
 * by name with its two-letter postal code as the item value. A blank first entry stands for no
 * choice. The list is built in OnInit on the first request, or on every request when view state is
 * off; otherwise the items come back from view state. State reads or sets the selection by code.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Web.UI;

using Elrora.Web.UI.Design.WebControls;


namespace Elrora.Web.UI.WebControls
{
	/// <summary>
	/// Summary description for USState.
	/// </summary>
	[
	ToolboxBitmap(typeof(Elrora.Web.UI.Design.WebControls.DesignCommentDesigner), "USState.bmp" )
	]
	public class USState : DropDownList
	{
		public USState()
		{
		}


		/// <summary>
		/// The selected state as a 2 character code.
		/// </summary>
		[
		Description( "The selected state as a 2 character code." )
		]
		public string State
		{
			get
			{
				// A fresh list selects the blank first item, so this returns "" until a state is
				// chosen.
				return SelectedItem.Value;
			}
			set
			{
				 // The code is upper-cased before lookup, so "ca" and "CA" both select California.
				 ListItem item = Items.FindByValue( value.ToUpper() );
				ClearSelection();
				if( item != null ) item.Selected = true;
				else SelectedIndex = -1;
			}
		} // State


		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// On a postback with view state enabled, the items are restored from view state, so
			// they are not built again. With view state off nothing is restored, and the list has
			// to be rebuilt on every request.
			if( !Page.IsPostBack || !EnableViewState )
			{
				// Tracked from here, so the list is kept in view state for the postbacks.
				TrackViewState();
         		// Clearing first means the list always holds exactly the 60 entries below: the
         		// blank one and 59 named ones. Any items declared in markup are dropped.
         		Items.Clear();
         		// The empty value marks "no state chosen" and keeps a new list from preselecting a
         		// real state.
         		Items.Add( new ListItem( "", "" ) );
         		// Entries are sorted by display name rather than by code, so for example "MP"
         		// (Northern Mariana Is.) comes after "ND".
         		Items.Add( new ListItem( "Alabama", "AL" ) );
         		Items.Add( new ListItem( "Alaska", "AK" ) );
         		Items.Add( new ListItem( "American Samoa", "AS" ) );
         		Items.Add( new ListItem( "Arizona", "AZ" ) );
         		Items.Add( new ListItem( "Arkansas", "AR" ) );
         		Items.Add( new ListItem( "California", "CA" ) );
         		Items.Add( new ListItem( "Colorado", "CO" ) );
         		Items.Add( new ListItem( "Connecticut", "CT" ) );
         		Items.Add( new ListItem( "Delaware", "DE" ) );
         		Items.Add( new ListItem( "District of Columbia", "DC" ) );
         		Items.Add( new ListItem( "Fed. St of Micronesia", "FM" ) );
         		Items.Add( new ListItem( "Florida", "FL" ) );
         		Items.Add( new ListItem( "Georgia", "GA" ) );
         		Items.Add( new ListItem( "Guam", "GU" ) );
         		Items.Add( new ListItem( "Hawaii", "HI" ) );
         		Items.Add( new ListItem( "Idaho", "ID" ) );
         		Items.Add( new ListItem( "Illinois", "IL" ) );
         		Items.Add( new ListItem( "Indiana", "IN" ) );
         		Items.Add( new ListItem( "Iowa", "IA" ) );
         		Items.Add( new ListItem( "Kansas", "KS" ) );
         		Items.Add( new ListItem( "Kentucky", "KY" ) );
         		Items.Add( new ListItem( "Louisiana", "LA" ) );
         		Items.Add( new ListItem( "Maine", "ME" ) );
         		Items.Add( new ListItem( "Marshall Islands", "MH" ) );
         		Items.Add( new ListItem( "Maryland", "MD" ) );
         		Items.Add( new ListItem( "Massachusetts", "MA" ) );
         		Items.Add( new ListItem( "Michigan", "MI" ) );
         		Items.Add( new ListItem( "Minnesota", "MN" ) );
         		Items.Add( new ListItem( "Mississippi", "MS" ) );
         		Items.Add( new ListItem( "Missouri", "MO" ) );
         		Items.Add( new ListItem( "Montana", "MT" ) );
         		Items.Add( new ListItem( "Nebraska", "NE" ) );
         		Items.Add( new ListItem( "Nevada", "NV" ) );
         		Items.Add( new ListItem( "New Hampshire", "NH" ) );
         		Items.Add( new ListItem( "New Jersey", "NJ" ) );
         		Items.Add( new ListItem( "New Mexico", "NM" ) );
         		Items.Add( new ListItem( "New York", "NY" ) );
         		Items.Add( new ListItem( "North Carolina", "NC" ) );
         		Items.Add( new ListItem( "North Dakota", "ND" ) );
         		Items.Add( new ListItem( "Northern Mariana Is.", "MP" ) );
         		Items.Add( new ListItem( "Ohio", "OH" ) );
         		Items.Add( new ListItem( "Oklahoma", "OK" ) );
         		Items.Add( new ListItem( "Oregon", "OR" ) );
         		Items.Add( new ListItem( "Palau", "PW" ) );
         		Items.Add( new ListItem( "Pennsylvania", "PA" ) );
         		Items.Add( new ListItem( "Puerto Rico", "PR" ) );
         		Items.Add( new ListItem( "Rhode Island", "RI" ) );
         		Items.Add( new ListItem( "South Carolina", "SC" ) );
         		Items.Add( new ListItem( "South Dakota", "SD" ) );
         		Items.Add( new ListItem( "Tennessee", "TN" ) );
         		Items.Add( new ListItem( "Texas", "TX" ) );
         		Items.Add( new ListItem( "Utah", "UT" ) );
         		Items.Add( new ListItem( "Vermont", "VT" ) );
         		Items.Add( new ListItem( "Virgin Islands", "VI" ) );
         		Items.Add( new ListItem( "Virginia", "VA" ) );
         		Items.Add( new ListItem( "Washington", "WA" ) );
         		Items.Add( new ListItem( "West Virginia", "WV" ) );
         		Items.Add( new ListItem( "Wisconsin", "WI" ) );
         		Items.Add( new ListItem( "Wyoming", "WY" ) );
			}
		}
	}
}
