/*
 * Draws a thin separator as one or two solid bands across the control's thickness, with no
 * background painting. With bevel on, the first half of the thickness is filled with the shadow
 * color and the second half with the highlight color. With bevel off, the highlight color fills it
 * all. Orientation chooses whether thickness is measured by Height or Width, and ResizeRedraw
 * makes every resize repaint, since each band's size comes from the current bounds.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Elrora.Windows.Forms 
{
	/// <summary>
	/// Line.
	/// </summary>
	public class Line : Control
	{
		private Color _highlight = Color.FromKnownColor(KnownColor.ControlLightLight);
		private Color _shadow = Color.FromKnownColor(KnownColor.ControlDark);
		private bool _beveled = true;

		private Orientation _orientation = Orientation.Horizontal;

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="Line"/> class.</para>
		/// </summary>
		public Line()
		{
			ResizeRedraw = true;
			Width = 100;
			// The default height of 2 gives a one-pixel shadow row above a one-pixel highlight
			// row.
			Height = 2;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to beveled.
		/// </summary>
		/// <value><c>true</c> if beveled; otherwise, <c>false</c>.</value>
		[Category("Appearance")]
		[Description("Indicates if the line should be drawn with a  beveled look. If false, only the Highlight color is used.")]
		public bool Beveled
		{
			get
			{
				return _beveled;
			}

			// Only stores the value; the new look shows up when the control next paints.
			set
			{
				_beveled = value;
			}
		}

		/// <summary>
		/// Gets or sets the highlight.
		/// </summary>
		/// <value>The highlight.</value>
		[Category("Appearance")]
		[Description("The highlight color")]
		public Color Highlight
		{
			get
			{
				return _highlight;
			}

			set
			{
				_highlight = value;
			}
		}

		/// <summary>
		/// Gets or sets the shadow.
		/// </summary>
		/// <value>The shadow.</value>
		[Category("Appearance")]
		[Description("The shadow color")]
		public Color Shadow
		{
			get
			{
				return _shadow;
			}

			set
			{
				_shadow = value;
			}
		}

		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		/// <value>The orientation.</value>
		[Category("Appearance")]
		[Description("The orientation of the line.")]
		public Orientation Orientation
		{
			get
			{
				return _orientation;
			}

			set
			{
				_orientation = value;
			}
		}

		/// <summary>
		/// Gets the width of highlight area of the line.
		/// </summary>
		/// <value>The width of the line.</value>
		[Category("Appearance")]
		[Browsable(false)]
		[Description("The width of the line.")]
		public int LineWidth
		{
			get
			{
				// Thickness across the line: Height when horizontal, Width when vertical, so a
				// horizontal 100×2 line gives 2.
				if (Orientation != Orientation.Horizontal)
				{
					return Width;
				}
				else
				{
					return Height;
				}
			}
		}

		/// <summary>
		/// Raises the paint event.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;

			Brush highlightBrush = null;
			Brush shadowBrush = null;

			if (Beveled)
			{
				highlightBrush = new SolidBrush(Highlight);
				shadowBrush = new SolidBrush(Shadow);

				// The halves use integer division: a thickness of 4 gives shadow rows 0–1 and
				// highlight rows 2–3.
				if (Orientation == Orientation.Horizontal)
				{
					g.FillRectangle(shadowBrush, 0, 0, Width, LineWidth / 2);
					g.FillRectangle(highlightBrush, 0, LineWidth / 2, Width, LineWidth - LineWidth / 2);
				}
				else
				{
					g.FillRectangle(shadowBrush, 0, 0, LineWidth / 2, Height);
					g.FillRectangle(highlightBrush, LineWidth / 2, 0, LineWidth - LineWidth / 2, Height);
				}
			}
			else
			{
				highlightBrush = new SolidBrush(Highlight);

				if (Orientation == Orientation.Horizontal)
				{
					g.FillRectangle(highlightBrush, 0, 0, Width, LineWidth);
				}
				else
				{
					g.FillRectangle(highlightBrush, 0, 0, LineWidth, Height);
				}
			}

			// Brushes are created on every paint and disposed here. shadowBrush stays null in the
			// flat case, hence the checks.
			if (highlightBrush != null)
			{
				highlightBrush.Dispose();
			}

			if (shadowBrush != null)
			{
				shadowBrush.Dispose();
			}
		}

		/// <summary>
		/// Raises the paint background event.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
	}
}
