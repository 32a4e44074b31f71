using System;
using System.Runtime.InteropServices;


namespace Elrora.Windows.Forms
{
	/// <summary>
	/// Native theming API for Windows XP
	/// </summary>
	public sealed class ThemeHelper
	{

		private static bool _themesAvailable;

		#region P/Invoke Structures

		[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		internal struct LogFontWin32
		{
			public int Height;
			public int Width;
			public int Escapement;
			public int Orientation;
			public int Weight;
			public byte Italic;
			public byte Underline;
			public byte StrikeOut;
			public byte CharSet;
			public byte OutPrecision;
			public byte ClipPrecision;
			public byte Quality;
			public byte PitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string FaceName;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct PointWin32
		{
			[MarshalAs(UnmanagedType.U4)]public uint X;
			[MarshalAs(UnmanagedType.U4)]public uint Y;
		}

		/// <summary>
		/// Win32 RECT Structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct RectWin32
		{
			[MarshalAs(UnmanagedType.U4)]public uint Left;
			[MarshalAs(UnmanagedType.U4)]public uint Top;
			[MarshalAs(UnmanagedType.U4)]public uint Right;
			[MarshalAs(UnmanagedType.U4)]public uint Bottom;
            public RectWin32(int left, int top, int right, int bottom)
            {
                this.Left = (uint)left;
                this.Top = (uint)top;
                this.Right = (uint)right;
                this.Bottom = (uint)bottom;
            }
            public RectWin32(System.Drawing.Rectangle rect)
            {
                this.Left = (uint)rect.Left;
                this.Top = (uint)rect.Top;
                this.Right = (uint)rect.Right;
                this.Bottom = (uint)rect.Bottom;
            }
        }

		#endregion

		#region P/Invoke Methods

		/// <summary>
		/// Win32 native methods...
		/// </summary>
		internal class NativeMethods
		{

			[DllImport("uxtheme.dll", EntryPoint="DrawThemeParentBackground", SetLastError=false)]
			public static extern int DrawThemeParentBackground(IntPtr handle, IntPtr hdc, ref RectWin32 rect);

			[DllImport("uxtheme.dll", EntryPoint="DrawThemeBackground")]
			public static extern int DrawThemeBackground(IntPtr htheme, IntPtr hdc, int partId, int stateId, ref RectWin32 rect, ref RectWin32 clip);

			[DllImport("uxtheme.dll", EntryPoint="OpenThemeData")]
			public static extern IntPtr OpenThemeData(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string classList);

			[DllImport("uxtheme.dll", EntryPoint="CloseThemeData")]
			public static extern int CloseThemeData(IntPtr htheme);

			[DllImport("uxtheme.dll", EntryPoint="GetThemeColor")]
			public static extern int GetThemeColor(IntPtr htheme, int partId, int stateId, int propId, ref uint colorRef);

			[DllImport("uxtheme.dll", EntryPoint="IsAppThemed")]
			public static extern int IsAppThemed();

            [DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
            public static extern int IsThemeActive();

			[DllImport("uxtheme.dll", EntryPoint="IsThemeBackgroundPartiallyTransparent")]
			public static extern int IsThemeBackgroundPartiallyTransparent(IntPtr htheme, int partId, int stateId);
			
			[DllImport("uxtheme.dll", EntryPoint="GetThemeBackgroundContentRect")]
			public static extern int GetThemeBackgroundContentRect(IntPtr htheme, IntPtr hdc, int partId, int stateId, ref RectWin32 bounds, ref RectWin32 content);

			[DllImport("uxtheme.dll", EntryPoint="DrawThemeText", SetLastError=false)]
			public static extern int DrawThemeText(IntPtr htheme, IntPtr hdc, int partId, int stateId, [MarshalAs(UnmanagedType.LPWStr)] string text, int charCount, int textFlags, int textFlags2, ref RectWin32 rect);
			
			[DllImport("uxtheme.dll", EntryPoint="GetThemeTextExtent", SetLastError=false)]
			public static extern int GetThemeTextExtent(IntPtr htheme, IntPtr hdc, int partId, int stateId, [MarshalAs(UnmanagedType.LPWStr)] string text, int charCount, [MarshalAs(UnmanagedType.U4)] uint textFlags, ref RectWin32 bounds, ref RectWin32 size);
			
			[DllImport("uxtheme.dll", EntryPoint="GetThemeFont", SetLastError=false)]
			public static extern int GetThemeFont(IntPtr htheme, IntPtr hdc, int partId, int stateId, int propId, ref LogFontWin32 font);
			

			[DllImport("gdi32.dll", EntryPoint="GetViewportOrgEx", SetLastError=true)]
			public static extern int GetViewportOrgEx(IntPtr hdc, ref PointWin32 point);

			[DllImport("gdi32.dll", EntryPoint="DeleteObject", SetLastError=true)]
			public static extern int DeleteObject(IntPtr handle);

			[DllImport("gdi32.dll", EntryPoint="SelectObject", SetLastError=true)]
			public static extern IntPtr SelectObject(IntPtr hdc, IntPtr handle);

			[DllImport("uxtheme.dll", EntryPoint="EnableThemeDialogTexture")]
			public static extern int EnableThemeDialogTexture(IntPtr handle, uint flags);
			

		}

		#endregion

		#region Constructors / Initialization

		/// <summary>
		/// Static constructor; marks theming as available once the native methods class can be created.
		/// </summary>
		static ThemeHelper()
		{
			_themesAvailable = false;

			// Check if we have the sufficient system libraries to call native UxTheme methods...
			try
			{
				NativeMethods nm = new NativeMethods();	// create instance just to see if we can create it...
				_themesAvailable = true;
			}
			catch { }

		}

		/// <summary>
		/// Private constructor prevents instantiation.
		/// </summary>
		private ThemeHelper()
		{	}

		#endregion

		#region Text Format / Flags

		/// <summary>
		/// Text format flags 
		/// </summary>
		[Flags] 
		public enum TextFormatFlags:int 
		{ 
			Nothing   = 0x00000000, 
			Top       = 0x00000000, 
			Left      = 0x00000000, 
			Center    = 0x00000001, 
			Right     = 0x00000002, 
			VCenter   = 0x00000004, 
			Bottom    = 0x00000008, 
			WordBreak = 0x00000010, 
			SingleLine= 0x00000020, 
			ExpandTabs= 0x00000040, 
			TabStop   = 0x00000080, 
			NoClip    = 0x00000100, 
			
			ExternalLeading       = 0x00000200, 
			CalcRect              = 0x00000400, 
			NoPrefix              = 0x00000800, 
			Internal              = 0x00001000, 
			
			EditControl           = 0x00002000, 
			PathEllipsis          = 0x00004000, 
			EndEllipsis           = 0x00008000, 
			ModifyString          = 0x00010000, 
			RtlReading            = 0x00020000, 
			WordEllipsis          = 0x00040000, 
			NoFullWidthCharBreak  = 0x00080000, 
			HidePrefix 			  = 0x00100000, 
			PrefixOnly			  = 0x00200000
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether the specified theme is available for use.
		/// </summary>
		public static bool ThemesAvailable 
		{
			get 
			{
				if (!_themesAvailable)
					return false;

				try
				{
					return IsAppThemed;
				}
				catch { return false; }
			}
		}

		/// <summary>
		/// Determines whether Themes should be applied to calling application (per the user's OS settings).
		/// </summary>
		private static bool IsAppThemed
		{
			get
			{
				return (NativeMethods.IsAppThemed() != 0);
			}
		}

		/// <summary>
		/// Helper method to do some theme handling initialization
		/// </summary>
		/// <param name="control">The XP style control to draw a button</param>
		/// <param name="classList">The classlist (name of the style) to use</param>
		/// <returns>The theme handle</returns>
		private static IntPtr AquireHTheme (System.Windows.Forms.Control control, string classList)
		{
			IntPtr htheme = ((IThemedControl)control).HTheme;
			if (htheme == IntPtr.Zero)
			{
				htheme = NativeMethods.OpenThemeData(control.Handle, classList);
				((IThemedControl)control).HTheme = htheme;
			}
			return htheme;
		}

		/// <summary>
		/// Redraws an item's parent background as part of XP themes background.
		/// </summary>
		/// <param name="handle">The window header</param>
		/// <param name="graphics">The graphics object to draw on</param>
		/// <param name="bounds">The location to draw background</param>
		/// <returns>true if painted background okay; false otherwise</returns>
		public static bool PaintParentBackground(IntPtr handle, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
		{
			if (!_themesAvailable)
				return false;

			IntPtr hdc = IntPtr.Zero;
			try			
			{
				hdc = graphics.GetHdc();
				RectWin32 rect = new RectWin32(bounds);

				int hresult = NativeMethods.DrawThemeParentBackground(handle, hdc, ref rect);
				return (hresult == 0);
			}
			catch { return false; }
			finally
			{	
				if (hdc != IntPtr.Zero)
					graphics.ReleaseHdc(hdc);
			}	
		}

		/// <summary>
		/// Paint the Theme background for the specified control / rectangle
		/// </summary>
		/// <param name="control">The XP style control to draw a button</param>
		/// <param name="graphics">The graphics object to draw on</param>
		/// <param name="classList">The classlist (name of the style) to use</param>
        /// <param name="partId">The part to draw</param>
        /// <param name="state">The internal state of the part We are drawing
        /// </param>
		/// <param name="bounds">The full rectangle of the control</param>
		/// <param name="clip">The rectangle depicting the portion of 'bounds' to draw into.</param>
		/// <returns>true if painted background okay; false otherwise</returns>
		public static bool PaintBackground(System.Windows.Forms.Control control, System.Drawing.Graphics graphics, string classList, int partId, int state, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clip)
		{
			if (!_themesAvailable)
				return false;
			
			IntPtr hdc = IntPtr.Zero;
			IntPtr htheme = IntPtr.Zero;

			try
			{
				hdc = graphics.GetHdc();
				htheme = AquireHTheme (control, classList);			// check if aquire worked?
				if (htheme == IntPtr.Zero)
					return false;					

				RectWin32 clipRect = new RectWin32(clip);
				RectWin32 rectToDrawInto = new RectWin32(bounds);	// draw into entire rendering rectangle...

				PointWin32 origin = new PointWin32();
				NativeMethods.GetViewportOrgEx(hdc, ref origin);	
				
				if (origin.X == 0 && origin.Y == 0)					// if zero, adjust rectangles...
				{
					if (clip.Left != 0 || clip.Top != 0)			
					{
						rectToDrawInto.Left -= (uint)clip.Left;	
						rectToDrawInto.Right -= (uint)clip.Left;
						rectToDrawInto.Top -= (uint)clip.Top;
						rectToDrawInto.Bottom -= (uint)clip.Top;
						clipRect = new RectWin32(0, 0, clip.Width, clip.Height);
					}
				}

				int hresult = NativeMethods.DrawThemeBackground(htheme, hdc, partId, state, ref rectToDrawInto, ref clipRect);
				return (hresult == 0);
			}
			catch { return false; }
			finally
			{	
				if (hdc != IntPtr.Zero)
					graphics.ReleaseHdc(hdc);
			}	
		}

		/// <summary>
		/// Gets the current theme color from UxTheme API
		/// </summary>
		/// <param name="control">The control to draw upon</param>
		/// <param name="graphics">The graphics object</param>
		/// <param name="classList">The classlist (name of the style) to use</param>
		/// <param name="partId">The part to draw</param>
		/// <param name="stateId">The internal state of the part We are drawing</param>
		/// <param name="propId">The property to query</param>
		/// <returns>The color of value obtained; Color.Red if no theme handle, Color.Empty if the query failed.</returns>
		public static System.Drawing.Color GetThemeColor(System.Windows.Forms.Control control, System.Drawing.Graphics graphics, string classList, int partId, int stateId, int propId)
		{
			IntPtr hdc = IntPtr.Zero;
			IntPtr htheme = IntPtr.Zero;

			try
			{
				hdc = graphics.GetHdc();
				htheme = AquireHTheme (control, classList);
				if (htheme == IntPtr.Zero)
					return System.Drawing.Color.Red;
					
				uint colorref = 0;
				int hresult = NativeMethods.GetThemeColor(htheme, partId, stateId, propId, ref colorref);
				if (hresult != 0)
					return System.Drawing.Color.Empty;

				int r,g,b;
				r = (int)((colorref & 0x000000FF));
				g = (int)((colorref & 0x0000FF00) >> 8);
				b = (int)((colorref & 0x00FF0000) >> 16);

				return System.Drawing.Color.FromArgb(r,g,b);
			}
			catch { return System.Drawing.Color.Empty; }
			finally
			{	
				if (hdc != IntPtr.Zero)
					graphics.ReleaseHdc(hdc);
			}	
		}

		/// <summary>
		/// Draws the specified text using Uxtheme text rendering.
		/// </summary>
		/// <param name="control">The control to draw upon</param>
		/// <param name="graphics">The graphics object</param>
		/// <param name="classList">The classlist (name of the style) to use</param>
		/// <param name="partId">The part to draw</param>
		/// <param name="stateId">The internal state of the part we are drawing</param>
		/// <param name="text">The text to draw</param>
		/// <param name="flags">The text format flags to use</param>
		/// <param name="enabled">True if control is enabled; false otherwise</param>
		/// <param name="bounds">The bounds of the text to draw into</param>
		/// <returns>true if the text was drawn; false otherwise</returns>
		public static bool DrawString(System.Windows.Forms.Control control, System.Drawing.Graphics graphics, string classList, int partId, int stateId, string text, TextFormatFlags flags, bool enabled, System.Drawing.Rectangle bounds)
		{
			IntPtr hdc = IntPtr.Zero;
			IntPtr htheme = IntPtr.Zero;

			try
			{
				hdc = graphics.GetHdc();
				htheme = AquireHTheme (control, classList);			// check if aquire worked?
				if (htheme == IntPtr.Zero)
					return false;					
				
				RectWin32 rc = new RectWin32(bounds);
				int hresult = NativeMethods.DrawThemeText(htheme, hdc, partId, stateId, text, text.Length, (int)flags, enabled ? 0 : 1, ref rc);
				return (hresult == 0);
			}
			catch { return false; }
			finally
			{	
				if (hdc != IntPtr.Zero)
					graphics.ReleaseHdc(hdc);
			}	
		}

		/// <summary>
		/// Measures the specified text using Uxtheme text rendering.
		/// </summary>
		/// <param name="control">The control to draw upon</param>
		/// <param name="graphics">The graphics object</param>
		/// <param name="classList">The classlist (name of the style) to use</param>
		/// <param name="partId">The part to draw</param>
		/// <param name="stateId">The internal state of the part We are drawing</param>
		/// <param name="text">The text to measure</param>
		/// <param name="flags">The text format flags to use</param>
		/// <param name="bounds">The bounds of the text to measure into</param>
		/// <returns>The measured size, or Size.Empty if it failed.</returns>
		public static System.Drawing.Size MeasureString(System.Windows.Forms.Control control, System.Drawing.Graphics graphics, string classList, int partId, int stateId, string text, TextFormatFlags flags, System.Drawing.Rectangle bounds)
		{
			IntPtr hdc = IntPtr.Zero;
			IntPtr htheme = IntPtr.Zero;

			try
			{
				hdc = graphics.GetHdc();
				htheme = AquireHTheme (control, classList);			// check if aquire worked?
				if (htheme == IntPtr.Zero)
					return System.Drawing.Size.Empty;					
				
				RectWin32 rect = new RectWin32(bounds);
				RectWin32 rsz = new RectWin32(bounds);

				int hresult = NativeMethods.GetThemeTextExtent(htheme, hdc, partId, stateId, text, text.Length, (uint)flags, ref rect, ref rsz);

				if (hresult != 0)
					return System.Drawing.Size.Empty;

				return new System.Drawing.Size((int)(rsz.Right - rsz.Left), (int)(rsz.Bottom - rsz.Top));
			}
			catch { }
			finally
			{	
				if (hdc != IntPtr.Zero)
					graphics.ReleaseHdc(hdc);
			}	

			return System.Drawing.Size.Empty;
		}
		#endregion
	
	}
}
