/*
 * Static helpers for a GDI+ drawing surface: DrawGrid paints a ruled, labelled grid whose spacing
 * comes from UnitTypeConverter.Convert, the ClientToSurface methods rescale 96-dpi client
 * coordinates to the Graphics resolution, and UnitToPixel turns a web-control Unit into whole
 * pixels through the same converter.
 */
using System;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Globalization;

namespace Elrora
{
	public sealed class ImageUtility
	{
		private ImageUtility()
		{
		}

		/// <summary>
		/// Draws thin lines at a fixed step, starting from the surface's top-left corner, and a
		/// thicker, labelled line on every tenth one; the loops advance by that step, so they rely
		/// on it being positive.
		/// </summary>
		public static void DrawGrid(Units unit, RectangleF surface, Graphics g)
		{
			// Widths are in mils: at 96 dpi, 1 mil is 0.096 px and 3 mils 0.288 px.
			using (Pen pen1 = new Pen(Color.FromArgb(230, 230, 230),
				UnitTypeConverter.Convert(1, Units.Mils, Units.Pixels, g.DpiX)))
			using (Pen pen2 = new Pen(Color.FromArgb(204, 204, 204),
				UnitTypeConverter.Convert(3, Units.Mils, Units.Pixels, g.DpiX)))
			using (Font font = new Font("Arial Narrow", 6))
			{
				float scale = 1;
				float cm = UnitTypeConverter.Convert(0.1f, unit, Units.Pixels, g.DpiX);
				switch (unit)
				{
					case Units.Millimeters:
						scale = 10;
						break;
					case Units.Meters:
						scale = 0.01f;
						break;
					case Units.Kilometers:
						scale = 0.0001f;
						break;
					case Units.Feet:
						scale = 0.1f;
						break;
					case Units.Yards:
						scale = 0.05f;
						break;
					case Units.Pixels:
						scale = 100;
						break;
					case Units.Points:
						scale = 100;
						break;
					case Units.Mils:
						scale = 1000;
						break;
					case Units.Picas:
						scale = 10;
						break;
				}

				// The step is 0.1 unit in pixels times scale. For Millimeters at 96 dpi, 0.1 mm is
				// about 0.378 px, and times 10 that gives 3.78 px, so lines fall every millimetre
				// and labels read 0, 10, 20. Units without a case keep scale 1.
				cm *= scale;

				g.DrawRectangle(pen1, surface.X, surface.Y, surface.Width, surface.Height);

				float i = 0;

				// A negative offset of 5% of the font line height nudges each label slightly
				// upward.
				float ind = font.GetHeight(g.DpiX) * -0.05f;

				// vertical lines
				for (float j = surface.X; j < surface.Right; j += cm)
				{
					g.DrawLine(pen1, j, surface.Y, j, surface.Bottom);
				}

				// horizontal lines
				for (float j = surface.Y; j < surface.Bottom; j += cm)
				{
					g.DrawLine(pen1, surface.X, j, surface.Right, j);
				}

				i = 0;

				// thicker vertical lines
				for (float j = surface.X; j < surface.Right; j += cm)
				{
					// Every tenth line gets the thick pen and the label i / 10 * scale, written in
					// invariant culture.
					if (i % 10 == 0)
					{
						g.DrawLine(pen2, j, surface.Y, j, surface.Bottom);
						g.DrawString((i / 10 * scale).ToString(CultureInfo.InvariantCulture), font, Brushes.Gray, j, surface.Y + ind);
					}
					i += 1;
				}

				i = 0;

				// thicker horizontal lines
				for (float j = surface.Y; j < surface.Bottom; j += cm)
				{
					if (i % 10 == 0)
					{
						g.DrawLine(pen2, surface.X, j, surface.Right, j);
						g.DrawString((i / 10 * scale).ToString(CultureInfo.InvariantCulture), font, Brushes.Gray, surface.X, j + ind);
					}
					i += 1;
				}
			}
		}

		/// <summary>
		/// Treats client values as 96-dpi and scales each axis by its own resolution: at 120 dpi, X
		/// = 100 becomes 125.
		/// </summary>
		public static RectangleF ClientToSurface(Rectangle clientRectangle, Graphics g)
		{
			return new RectangleF(
				clientRectangle.X * (g.DpiX / 96), clientRectangle.Y * (g.DpiY / 96),
				clientRectangle.Width * (g.DpiX / 96), clientRectangle.Height * (g.DpiY / 96));
		}

		public static SizeF ClientToSurface(Size clientSize, Graphics g)
		{
			return new SizeF(
				clientSize.Width * (g.DpiX / 96), clientSize.Height * (g.DpiY / 96));
		}

		public static PointF ClientToSurface(Point point, Graphics g)
		{
			return new PointF(
				point.X * (g.DpiX / 96), point.Y * (g.DpiY / 96));
		}

		public static float ClientToSurface(int value, Graphics g)
		{
			return value * (g.DpiX / 96);
		}

		public static float ClientToSurfaceX(int value, Graphics g)
		{
			return value * (g.DpiX / 96);
		}

		public static float ClientToSurfaceY(int value, Graphics g)
		{
			return value * (g.DpiY / 96);
		}

		/// <summary>
		/// Math.Round rounds halves to even, then 0 becomes 1 so the result is never zero: 0.4 and
		/// -0.4 give 1, and 2.5 gives 2.
		/// </summary>
		public static float ToIntegral(float value)
		{
			value = (float)Math.Round(value);
			if (value == 0) return 1;
			return value;
		}

		/// <summary>
		/// Rounds up after conversion: 1 cm at 96 dpi is about 37.8 px and returns 38. Other unit
		/// types, such as percentages, throw.
		/// </summary>
		public static int UnitToPixel(Unit unit, float dpi)
		{
			switch (unit.Type)
			{
				case UnitType.Pixel:
				{
					return (int)Math.Ceiling(unit.Value);
				}
				case UnitType.Cm:
				{
					return (int)Math.Ceiling(UnitTypeConverter.Convert((float)unit.Value, Units.Centimeters, Units.Pixels, dpi));
				}
				case UnitType.Inch:
				{
					return (int)Math.Ceiling(UnitTypeConverter.Convert((float)unit.Value, Units.Inches, Units.Pixels, dpi));
				}
				case UnitType.Mm:
				{
					return (int)Math.Ceiling(UnitTypeConverter.Convert((float)unit.Value, Units.Millimeters, Units.Pixels, dpi));
				}
				case UnitType.Pica:
				{
					return (int)Math.Ceiling(UnitTypeConverter.Convert((float)unit.Value, Units.Picas, Units.Pixels, dpi));
				}
				case UnitType.Point:
				{
					return (int)Math.Ceiling(UnitTypeConverter.Convert((float)unit.Value, Units.Points, Units.Pixels, dpi));
				}
				default:
				{
					throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, "Cannot convert {0} to pixels.", unit.Type));
				}
			}
		}

		public static int UnitToPixel(Unit unit)
		{
			return UnitToPixel(unit, 96);
		}
	}
}
