using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Elrora.Web.UI.Design.WebControls;



namespace Elrora.Web.UI.WebControls
{
	/// <summary>
	/// Use this control to set the EventTarget property on other controls at runtime.
	/// </summary>
	[
	System.Web.UI.ParseChildren(true, "Targets" ),
	System.Drawing.ToolboxBitmap( typeof( NonRenderingDesigner ), "EventTarget.bmp" ),
	ProvideProperty( "EventTarget", typeof( Control ) ),
	DefaultProperty( "Targets" ),
	PersistChildren(false),
	DesignerAttribute( typeof( NonRenderingDesigner ) )
    ]
	public class EventTarget : Control, System.ComponentModel.IExtenderProvider 
	{
		EventTargetEntryCollection _targets = new EventTargetEntryCollection();


		/// <summary>
		/// Create an instance of the EventTarget class
		/// </summary>
		public EventTarget()
		{
		} // EventTarget()


		/// <summary>
		/// Event Targets
		/// </summary>
		[
		PersistenceMode( PersistenceMode.InnerProperty ),
		NotifyParentProperty( true ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
		]
		public EventTargetEntryCollection Targets
		{
			get
			{
				return _targets;
			}
		} // Targets


		/// <summary>
		/// Determine if this extender provider will work with the supplied control.  (True for all HtmlControl and WebControl
		/// based controls that handle post back data).
		/// </summary>
		/// <param name="control">The control to test</param>
		/// <returns>True if this EventTarget can work with the supplied control.</returns>
		public bool CanExtend( object control )
		{
			if( ( control is IPostBackDataHandler ) && ( ( control is HtmlControl ) || ( control is WebControl ) ) )
				return true;
			return false; 
		} // CanExtend()


		[
		DefaultValue( null ),
		Description( "The control that should be the EventTarget when the enter key is used on the control." )
		]
		public IPostBackEventHandler GetEventTarget( Control control )
		{
			int index	=	Targets.IndexOf( control.ID );
			if( index == -1 ) return null;

			return control.FindControl( Targets[ index ].Target ) as IPostBackEventHandler;
		} // GetEventTarget()

		public void SetEventTarget( Control control, IPostBackEventHandler target )
		{
			EventTargetEntry entry						= null;
			System.ComponentModel.Design.IDesignerHost dh	= null;
			System.ComponentModel.Design.IDesigner designer = null;
			int index									= Targets.IndexOf( control.ID );

			// A control has one entry; a null target clears it.
			if( index != -1 ) Targets.RemoveAt( index );
			if( target == null ) return;

			if( Site != null )
				dh = Site.GetService( typeof( System.ComponentModel.Design.IDesignerHost ) ) as System.ComponentModel.Design.IDesignerHost;

			if( dh != null )
			{
				entry = dh.CreateComponent( typeof( EventTargetEntry ) ) as EventTargetEntry;
				designer = dh.GetDesigner( entry );
				((System.ComponentModel.Design.ComponentDesigner)designer).OnSetComponentDefaults();
			} // if

			if( entry == null )
				entry = new EventTargetEntry();
			
			entry.Control = control.ID;
			entry.Target = ((Control)target).ID;

			Targets.Add( entry );
		} // SetEventTarget()

		private void Control_PreRender( object sender, EventArgs e )
		{
		    System.Web.UI.AttributeCollection attributes	= null;
			Control postBackControl					= sender as Control;
			Control eventTarget						= postBackControl.FindControl( Targets[ Targets.IndexOf( postBackControl.ID ) ].Target );
			if( eventTarget == null ) return;

			// Only for 1st Request or if the view state is disabled
			if( !Page.IsPostBack || !postBackControl.EnableViewState )
			{
				if( postBackControl is HtmlControl )
				{
					attributes = ((HtmlControl)postBackControl).Attributes;
				}
				else
				{
					attributes = ((WebControl)postBackControl).Attributes;
				}

				
				if( Page.Request.Browser.Browser == "Netscape" )  
				{
					attributes[ "onkeypress" ] =
						string.Format( "{0};if( event.which == 13 ){{ {1}.click();return false; }}",
							attributes[ "onkeypress" ],
							eventTarget.ClientID );
				}
				else
				{
					attributes[ "onkeypress" ] =
						string.Format( "{0};if( event.keyCode == 13 ){{ {1}.click();return false; }}", 
							attributes[ "onkeypress" ],
							eventTarget.ClientID );
				}
			} // if
		} // Control_PreRender()



		/// <summary>
		/// Overridden.  Called by the ASP.NET Page when the control is loaded.  Handle our page load actions here.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			foreach( EventTargetEntry data in Targets )
			{
				Control control				= this.FindControl( data.Control );
				if( control != null )
					control.PreRender		+= new EventHandler( Control_PreRender );
			} // foreach

		} // OnLoad()


		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
		} // OnPreRender()


		protected override void Render(HtmlTextWriter writer)
		{
		} // Render()

	} // class EventTarget



	public class DataHandlerTypeConverter : System.ComponentModel.StringConverter
	{
		public override bool GetStandardValuesSupported( System.ComponentModel.ITypeDescriptorContext context )
		{
			return true;
		}

		public override bool GetStandardValuesExclusive( System.ComponentModel.ITypeDescriptorContext context )
		{
			return false;
		}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues( System.ComponentModel.ITypeDescriptorContext context )
		{
			if( context == null ) return null;

			ArrayList list = new ArrayList();

			list.Add( "" );

			foreach( object o in context.Container.Components )
			{
				if( o is IPostBackDataHandler )
				{
					if( ( o is HtmlControl ) ||(  o is WebControl ) )
						list.Add( ((Control)o).ID );
				}
			} // foreach

			list.Sort();

			return new StandardValuesCollection( list );
		}
	} // class DataHandlerTypeConverter


	public class EventHandlerTypeConverter : System.ComponentModel.StringConverter
	{
		public override bool GetStandardValuesSupported( System.ComponentModel.ITypeDescriptorContext context )
		{
			return true;
		}

		public override bool GetStandardValuesExclusive( System.ComponentModel.ITypeDescriptorContext context )
		{
			return false;
		}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues( System.ComponentModel.ITypeDescriptorContext context )
		{
			if( context == null ) return null;

			ArrayList list = new ArrayList();

			list.Add( "" );

			foreach( object o in context.Container.Components )
			{
				if( o is IPostBackEventHandler )
				{
					if( ( o is HtmlControl ) ||(  o is WebControl ) )
						list.Add( ((Control)o).ID );
				}
			} // foreach

			list.Sort();

			return new StandardValuesCollection( list );
		}
	} // class EventHandlerTypeConverter


	[
	ToolboxItem( false )
	]
	public class EventTargetEntry : Control
	{
		/// <summary>
		/// Create an instance of the EventTargetEntry class
		/// </summary>
		public EventTargetEntry()
		{
		} // EventTargetEntry()	


		/// <summary>
		/// Get/set the name of the control to host the JavaScript
		/// </summary>
		[
		TypeConverter( typeof( DataHandlerTypeConverter ) ),
		Description( "The control to set the event target on." ),
		NotifyParentProperty( true )
		]
		public string Control
		{
			get
			{
				return ViewState[ "Control" ] as string;
			}
			set
			{
				ViewState[ "Control" ] = value;
			}
		} // Control


		/// <summary>
		/// Get/set the target button to receive the submit event
		/// </summary>
		[
		TypeConverter( typeof( EventHandlerTypeConverter ) ),
		Description( "The target button to receive the submit event." ),
		NotifyParentProperty( true )
		]
		public string Target
		{
			get
			{
				return ViewState[ "Target" ] as string;
			}
			set
			{
				ViewState[ "Target" ] = value;
			}
		} // Target

	} // class EventTargetEntry


	
	/// <summary>
	/// Collection class for EventTargetEntry objects, each storing an initiator and target control name.
	/// </summary>
	public class EventTargetEntryCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Indexer for easier access to the collection items.
		/// </summary>
		public EventTargetEntry this[ int index ]
		{
			get { return List[ index ] as EventTargetEntry; }
			set
			{ 
				if( List[ index ] == null ) Add( value );
				else List[ index ] = value;
			}
		} // this[]


		/// <summary>
		/// Find the entry that has a control property that matches the supplied control name.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public int IndexOf( string control )
		{
			for( int j=0; j<Count; j++ )
			{
				if( this[ j ].Control == control )
					return j;
			} // for
			return -1;
		} // IndexOf()
		
		
		/// <summary>
		/// Add a new EventTargetEntry to the collection.
		/// </summary>
		/// <param name="entry"></param>
		public void Add( EventTargetEntry entry )
		{
			List.Add( entry );
		} // Add()


		/// <summary>
		/// Convenience method to add a new entry by its initiator and target control names.
		/// </summary>
		/// <param name="control">The name of the control to initiate the event.</param>
		/// <param name="target">The name of the target control to receieve the event.</param>
		public void Add( string control, string target )
		{
			EventTargetEntry entry = new EventTargetEntry();
			entry.Control = control;
			entry.Target = target;
			Add( entry );
		} // Add()

	} // class EventTargetEntryCollection

} // namespace Elrora.Web.UI.WebControls
