using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Elrora.Windows.Forms 
{
    /// <summary>
    /// A group box with WinXP theme capabilites
    /// </summary>
    [DefaultProperty("Text"), DefaultEvent("TextChanged")]
    public class XPGroupBox : GroupBox, IThemedControl
    {
        #region Member Variables
        /// <summary>
        /// Themehandle
        /// </summary>
        private IntPtr _htheme = IntPtr.Zero;
        /// <summary>
        /// Has set style run?
        /// </summary>
        private bool _styleSet = false;
        /// <summary>
        /// Font Handle
        /// </summary>
        private IntPtr	_hfont = IntPtr.Zero;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public XPGroupBox ()
        {
        }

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
			if (_hfont != IntPtr.Zero)
			{
				ThemeHelper.NativeMethods.DeleteObject(_hfont);
				_hfont = IntPtr.Zero;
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
        /// OnCreateControl override
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl ();
            if (!_styleSet)
            {
                _styleSet = true;
                SetStyle (ControlStyles.AllPaintingInWmPaint, true);
                SetStyle (ControlStyles.UserPaint, true);
                SetStyle (ControlStyles.ContainerControl, true);
                SetStyle (ControlStyles.Opaque, false);
                SetStyle (ControlStyles.DoubleBuffer, true);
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
                // Draw the XP style background...
                ThemeHelper.PaintParentBackground(this.Handle, e.Graphics, this.ClientRectangle);
                Rectangle clip = Rectangle.Ceiling(e.ClipRectangle);

                // Special painting mode for our child controls...
                if (clip.Left != 0 || clip.Top != 0 || clip.Height != this.Height || clip.Width != this.Width)
                {
                    if (InternalPaintChildren(e.Graphics, this, clip))
                        return;
                }
                // Normal mode
                InternalPaint(e.Graphics, this.ClientRectangle);
            }
			else
			{
				// do the default for regular painting...
				base.OnPaint(e);
            }
        }

        private void InternalPaint (Graphics graphics, Rectangle bounds)
		{
            // Work out the measurements for the Text
            Size preferredSize = Size.Ceiling(graphics.MeasureString(this.Text, this.Font, this.Width, StringFormat.GenericTypographic));

			Rectangle textBounds = new Rectangle(bounds.Left + 6, bounds.Top, preferredSize.Width, preferredSize.Height);
			int Y = preferredSize.Height / 2;

			// Now do the painting...
			ThemeHelper.PaintBackground (this, graphics, "Button", 4, (Enabled ? 1 : 2), new Rectangle(0, Y, this.Width, this.Height - Y), bounds);

			// To ensure 'text' region is opaque (anti-aliased wording wants opaque background for proper visuals)... 
			ThemeHelper.PaintParentBackground(this.Handle, graphics, textBounds);

			textBounds.X += 2;
			using (Brush b = new SolidBrush (ThemeHelper.GetThemeColor(this, graphics, "Button", 4, (Enabled ? 1 : 2), 3803)))	// TMT_TEXTCOLOR
			{
                graphics.DrawString (this.Text, this.Font, b, 7, 0, StringFormat.GenericTypographic);
			}
		}
        /// <summary>
        /// Paints over any child controls using XP theme rendering.
        /// </summary>
        /// <param name="graphics">The graphics object to paint on.</param>
        /// <param name="control">The control that contains the children controls. Note: the child controls painted control also!</param>
        /// <param name="bounds">The clipping region restricting the area we're painting in.</param>
        /// <returns>true if success; false otherwise.</returns>
        private bool InternalPaintChildren (Graphics graphics, Control control, Rectangle bounds)
        {
			foreach (Control ctrl in control.Controls)
			{
				if (ctrl.Bounds.Contains(bounds))
				{	// child control that can paint all the background for us...
					Rectangle bnds = bounds;
					bnds.Offset(-ctrl.Left, -ctrl.Top);	// need offset the area we're painting...
					if (InternalPaintChildren(graphics, ctrl, bnds))
						return true;
					InternalPaint (graphics, ctrl.Bounds);
					return true;
				}
			}
            // We didnt find a child control to draw onto
			return false;	
		}

		/// <summary>
		/// Overrides Control.WndProc
		/// </summary>
		protected override void WndProc(ref Message msg)
		{
			// get notification of our wm_themechanged message
			if (msg.Msg == 0x31A)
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
