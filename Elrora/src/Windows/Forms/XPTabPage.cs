using System.ComponentModel;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace Elrora.Windows.Forms 
{
    /// <summary>
    /// A Tab page with WinXP theme capabilites
    /// </summary>
    [DefaultProperty("Text"), DefaultEvent("TextChanged")]
    public class XPTabPage : TabPage, IThemedControl
	{
		#region Member Variables
		/// <summary>
		/// Theme handle
		/// </summary>
		private IntPtr _htheme = IntPtr.Zero;
		/// <summary>
		/// Set style run?
		/// </summary>
		private bool _styleSet = false;
		#endregion


		#region Constructors
		
		/// <summary>
		/// Constructor
		/// </summary>
		public XPTabPage()
		{ }

		/// <summary>
		/// The real destructor; it is responsible for cleanup of unmanaged resources.
		/// </summary>    
		protected override void Dispose(bool disposing)
		{
			if (_htheme != IntPtr.Zero)
			{
				ThemeHelper.NativeMethods.CloseThemeData(_htheme);
				_htheme = IntPtr.Zero;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

        /// <summary>
        /// The internal theme handle stored by the control for caching purposes. 
        /// Please note that it is entirely up to this control to manage the theme handle.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IntPtr HTheme
		{
			get { return _htheme;	}
			set { _htheme = value;	}
		}
		#endregion

		#region Event Handlers

        /// <summary>
        /// Overrides Control.OnCreateControl
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl ();
            if (!_styleSet)
            {
                _styleSet = true;
                SetStyle (ControlStyles.AllPaintingInWmPaint, true);    // Ignore WM_ERASEBKGND, paint everything in WM_PAINT
                SetStyle (ControlStyles.ContainerControl, true);        // Control can contain other controls
                SetStyle (ControlStyles.DoubleBuffer, true);            // Buffer painting to reduce flicker
                SetStyle (ControlStyles.Opaque, false);                 // Background gets painted
                SetStyle (ControlStyles.UserPaint, true);               // Control paints itself
                RecreateHandle ();
            }
        }

		/// <summary>
		/// Overrides Control.OnPaint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (ThemeHelper.ThemesAvailable)
			{
                Rectangle clip = Rectangle.Ceiling(e.ClipRectangle);
                // Special painting mode for our child controls...
                if (clip.Left != 0 || clip.Top != 0 || clip.Height != this.Height || clip.Width != this.Width)
                {
                    if (InternalPaintChildren(e.Graphics, this, clip, 0, 0))
                        return;
                }
                // Normal mode
                InternalPaint(e.Graphics, this.ClientRectangle, 0, 0);
			}
			else
			{
				// do the default for regular painting...
				base.OnPaint(e);
			}
        }

        private void InternalPaint (Graphics graphics, Rectangle bounds, int offsetHorizontal, int offsetVertical)
        {
			ThemeHelper.PaintBackground(this, graphics , "Tab", 10, 1, new Rectangle(-offsetHorizontal, -offsetVertical, this.Width, this.Height), bounds);
        }

        private bool InternalPaintChildren (Graphics graphics, Control control, Rectangle bounds, int offsetHorizontal, int offsetVertical)
        {
			foreach (Control ctrl in control.Controls)
			{
				if (ctrl.Bounds.Contains(bounds))
				{	// child control that can paint all the background for us...
					Rectangle bnds = bounds;
					bnds.Offset(-ctrl.Left, -ctrl.Top);	// need offset the area we're painting...
					if (InternalPaintChildren(graphics, ctrl, bnds, offsetHorizontal + ctrl.Left, offsetVertical + ctrl.Top))
						return true;
					InternalPaint (graphics, ctrl.Bounds, offsetHorizontal, offsetVertical);
					return true;
				}
			}
			return false;	
		}

		/// <summary>
		/// Overrides Control.WndProc
		/// </summary>
		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == 0x31A)	// Handling WM_THEMECHANGED message
			{
				if (_htheme != IntPtr.Zero)
				{
					ThemeHelper.NativeMethods.CloseThemeData(_htheme);
					_htheme = IntPtr.Zero;
				}
			}
			base.WndProc(ref msg);
		}
		#endregion




	}
}
