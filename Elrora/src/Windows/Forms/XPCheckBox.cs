/*
 * Gives a CheckBox a themed look when theming is available, and uses the normal CheckBox painting
 * otherwise. The mouse handlers keep two flags, hover (_over) and left-button press (_pressed),
 * and invalidate the control. OnPaint then turns CheckState, Enabled and those flags into a theme
 * state id. It draws the parent background and the 14-pixel check glyph (Button part 3) through
 * ThemeHelper, followed by the text and the focus cue. ThemeHelper opens the theme handle on first
 * use and stores it through HTheme. The control closes that handle on dispose and on the
 * theme-change message, so the next paint opens a fresh one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Security.Permissions;


namespace Elrora.Windows.Forms 
{
	/// <summary>
	/// A check box with WinXP theming.
	/// </summary>
	[DefaultProperty("Checked"), DefaultEvent("CheckedChanged")]
	public class XPCheckBox : CheckBox, IThemedControl
	{

        #region Member Variables

        /// <summary>
        /// Control is currently MouseOver
        /// </summary>
        private bool _over = false;
        /// <summary>
        /// Control is currently clicked
        /// </summary>
        private bool _pressed = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public XPCheckBox ()
        {
        }

        /// <summary>
        /// The real destructor; it is responsible for cleanup of unmanaged resources.
        /// </summary>    
        protected override void Dispose(bool disposing)
        {
            // The handle is set to zero after closing, so a second Dispose call does not close it
            // twice.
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
        /// Theme handle
        /// </summary>
		private IntPtr _htheme = IntPtr.Zero;

        /// <summary>
        /// The internal theme handle stored by the control for caching purposes. 
        /// Please note that it is entirely up to this control to manage the theme handle.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IntPtr HTheme
		{
			// ThemeHelper reads this to reuse the cached handle and writes it after opening one;
			// the setter does not close a handle it replaces.
			get { return _htheme;	}
			set { _htheme = value;	}
		}
        #endregion

        #region Event Handlers

        /// <summary>
        /// Invalidate forces a repaint so that GetStateId picks up the new hover flag.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter (e);
            _over = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave (e);
            _over = false;
            Invalidate();
        }

        /// <summary>
        /// Only the left button counts as a press; other buttons leave the drawn state unchanged.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown (e);
            if (e.Button == MouseButtons.Left)
            {
                _pressed = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
            if (e.Button == MouseButtons.Left)
            {
                _pressed = false;
                Invalidate();
            }
        }
        
        /// <summary>
        /// While the left button is held, hover follows whether the pointer is inside the client
        /// area. Dragging out of the control therefore changes the glyph even though _pressed stays
        /// true.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
            if (e.Button == MouseButtons.Left)
            {
                bool newOver;
                if ( this.ClientRectangle.Contains(e.X, e.Y) )
                {
                    newOver = true;
                }
                else
                {
                    newOver = false;
                }
                // The control repaints only when the hover flag actually changes, not on every
                // mouse move.
                if (newOver != _over)
                {
                    _over = newOver;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Overrides Control.OnPaint
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Theme availability is checked on every paint, so the control switches between themed
            // and default painting as the result changes.
            if (ThemeHelper.ThemesAvailable)
            {
                // Draw XP-style button...
                ThemeHelper.PaintParentBackground (this.Handle, e.Graphics, this.ClientRectangle);

                int stateId = GetStateId ();
                // Centres the 14-pixel glyph vertically, e.g. a height of 24 gives (24 - 14) / 2 =
                // 5.
                int Y = (this.Height - 14) / 2;

                // Get the preferred size of the control
                StringFormat format = StringFormat.GenericTypographic;
                // Shows or hides the underlined mnemonic character to match the control's
                // keyboard-cue setting.
                format.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
                // The text is measured with the control width as its limit and rounded up; this
                // size sets the focus rectangle.
                Size preferredSize = Size.Ceiling (e.Graphics.MeasureString (this.Text, this.Font, this.Width, format));

                Rectangle textBounds = new Rectangle(20, Y, preferredSize.Width - 20, preferredSize.Height - Y);

                // Draw background
                ThemeHelper.PaintBackground (this, e.Graphics, "Button", 3, stateId, new Rectangle(0, Y, 14, 14), this.ClientRectangle);

                // Draw text...
                Color textColor = this.ForeColor;
                // When disabled, the text colour comes from the theme (property 3803) for the
                // current state. If no theme handle can be had, ThemeHelper returns Red; if the
                // query fails, it returns Color.Empty.
                if (!Enabled)
                    textColor = ThemeHelper.GetThemeColor(this, e.Graphics, "Button", 3, stateId, 3803);	// TMT_TEXTCOLOR
                using (Brush brush = new SolidBrush(textColor))
                {
                    // The text starts at x = 18, just right of the glyph drawn from x = 0 to 14,
                    // and shares the glyph's top Y.
                    e.Graphics.DrawString ( this.Text, this.Font, brush, 18, Y, format);
                }
                // The focus rectangle wraps the measured text from the same origin the text was
                // drawn at.
                if (this.Focused && this.ShowFocusCues)	// only display focus cue if window is focused (i.e.: not in designer) and user wants it to show
                    ControlPaint.DrawFocusRectangle (e.Graphics, new Rectangle(18, Y, preferredSize.Width, preferredSize.Height));
                format.Dispose();
            }
            else
            {
                // do the default for regular painting...
                base.OnPaint (e);
            }
        }

        /// <summary>
        /// Maps the state to theme state ids in three groups of four: unchecked 1 to 4, checked 5
        /// to 8, mixed 9 to 12. Within a group the values are normal, hot, pressed, disabled.
        /// Pressed needs both hover and the button held. Hover alone, or the button held outside,
        /// gives hot. For example, checked, enabled, hovered and held gives 7.
        /// </summary>
        private int GetStateId ()
        {
            switch (this.CheckState)
            {
                case CheckState.Indeterminate:	// MIXED MODE
                {
                    if (Enabled)
                    {
                        if (_over)
                        {
                            return (_pressed) ? 11 : 10;
                        }
                        else
                        {
                            return (_pressed) ? 10 : 9;
                        }
                    }
                    else
                    {
                        return 12;	
                    }
                }
                case CheckState.Unchecked:
                {
                    if (Enabled)
                    {
                        if (_over)
                        {
                            return (_pressed) ? 3 : 2;
                        }
                        else
                        {
                            return (_pressed) ? 2 : 1;
                        }
                    }
                    else
                    {
                        return 4;	// UNCHECKED_DISABLED
                    }
                }
                case CheckState.Checked:
                {
                    if (Enabled)
                    {
                        if (_over)
                        {
                            return (_pressed) ? 7 : 6;
                        }
                        else
                        {
                            return (_pressed) ? 6 : 5;
                        }
                    }
                    else
                    {
                        return 8;	// CHECKED_DISABLED
                    }
                }
            }
            // Reached only when CheckState is outside the three handled values; state 0 is passed
            // to the theme call as is.
            return 0;
        }

		/// <summary>
		/// Overrides Control.WndProc
		/// </summary>
		protected override void WndProc(ref Message msg)
		{
			// The cached handle belongs to the old theme, so it is closed and zeroed; the next
			// paint then opens one for the new theme.
			if (msg.Msg == 0x31A)	// Handling WM_THEMECHANGED message
			{
				if (_htheme != IntPtr.Zero)
				{
					ThemeHelper.NativeMethods.CloseThemeData(_htheme);
					_htheme = IntPtr.Zero;
				}
			}
			// The message is passed on in every case, so the base control still handles theme
			// changes itself.
			base.WndProc(ref msg);
		}

		#endregion
	}
}
