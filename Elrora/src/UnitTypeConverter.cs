/*
 * Designer type converter for length properties: ConvertFrom reads text such as "2.5in", finds the
 * unit from its suffix, and returns a float in the property's target unit, while ConvertTo prints
 * a float followed by that unit's suffix. The target unit comes from a TargetUnitAttribute on the
 * property and defaults to centimetres. Both directions share the static suffix table. The static
 * Convert method does the arithmetic for eleven units, using 2.54 cm per inch as the bridge
 * between metric and imperial.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Elrora
{
	public class UnitTypeConverter : TypeConverter
	{
		/// <summary>
		/// Maps each unit to the suffix used when parsing and printing; it is internal so
		/// MilsTypeConverter can reuse it.
		/// </summary>
		internal static Hashtable _suffixes = null;

		/// <summary>
		/// Suffixes are compared by exact, case-sensitive equality with the whole remainder of the
		/// text, so "m" and "mm" never clash and "CM" matches nothing.
		/// </summary>
		static UnitTypeConverter()
		{
			_suffixes = new Hashtable();
			_suffixes.Add(Units.Centimeters, "cm");
			_suffixes.Add(Units.Feet, "ft");
			_suffixes.Add(Units.Inches, "in");
			_suffixes.Add(Units.Kilometers, "km");
			_suffixes.Add(Units.Meters, "m");
			_suffixes.Add(Units.Millimeters, "mm");
			_suffixes.Add(Units.Mils, "mil");
			_suffixes.Add(Units.Points, "pt");
			_suffixes.Add(Units.Pixels, "px");
			_suffixes.Add(Units.Yards, "y");
			_suffixes.Add(Units.Picas, "p");
		}

		public UnitTypeConverter()
		{
		}

		/// <summary>
		/// False tells designers there is no fixed list of values to offer.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string)) return true;
			return base.CanConvertFrom (context, type);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string)) return true;
			return false;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Null gives 0, any non-string throws ArgumentException, and an empty string gives 0.
			if (value == null) return (float)0.0;
			if (!(value is string)) throw new ArgumentException("value is a " + value.GetType().ToString(), "value");

			if (value is string)
			{
				Units targetUnit = Units.Centimeters;
				// If several TargetUnitAttribute instances are present, the last one in the
				// collection wins; with no context the target stays centimetres.
				if (context != null)
				{
					foreach (Attribute attribute in context.PropertyDescriptor.Attributes)
					{
						if (attribute is TargetUnitAttribute)
						{
							TargetUnitAttribute tua = attribute as TargetUnitAttribute;
							targetUnit = tua.TargetUnit;
						}
					}
				}
				
				// A number without a recognised suffix is taken to be already in the target unit,
				// so Convert returns it unchanged.
				Units sourceUnit = targetUnit; // default source to target
				int index = 0;
				float number = 0;

				string str = value as string;
				if (str == null || str.Length == 0) return 0f;
				str = str.Trim();

				// Scans past digits, ".", ",", "-" and spaces; index ends on the first other
				// character. For "12.5 mm", index is 5 and the remainder "mm" is the suffix.
				for(index = 0; index < str.Length; index++) 
				{
					if((str[index] < '0' || str[index] > '9') && (str[index] != '.' && str[index] != ',' && str[index] != '-' && str[index] != ' '))
					{
						break;
					}
				}

				// An unknown suffix, such as "cm2" or "Cm", leaves the source unit at the target,
				// and only the numeric prefix is parsed.
				if (index != str.Length)
				{
					foreach (DictionaryEntry entry in _suffixes)
					{
						if (str.Substring(index) == entry.Value as string)
						{
							sourceUnit = (Units)entry.Key;
							break;
						}
					}
				}

				// float.Parse uses the given culture, which decides whether "," is the decimal
				// mark or a group separator; text the culture cannot parse throws FormatException.
				if (index == str.Length) 
				{
					number = float.Parse(str.Trim(), culture);
				}
				else 
				{
					number = float.Parse(str.Substring(0, index).Trim(), culture);
				}

				// 96 dpi is fixed here, so pixel values are always read at 96 dots per inch; with
				// target Inches, "192px" gives 2.
				return Convert(number, sourceUnit, targetUnit, 96);
			}

			return base.ConvertFrom (context, culture, value);
		}

		/// <summary>
		/// Prints the value as it is, with no unit conversion, so it must already be in the target
		/// unit. With target Inches, 2.5f gives "2.5in" under the invariant culture, and
		/// ConvertFrom reads it back as 2.5.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				Units targetUnit = Units.Centimeters;
				if (context != null)
				{
					foreach (Attribute attribute in context.PropertyDescriptor.Attributes)
					{
						if (attribute is TargetUnitAttribute)
						{
							TargetUnitAttribute tua = attribute as TargetUnitAttribute;
							targetUnit = tua.TargetUnit;
						}
					}
				}

				string result = null;
				if (value is double)
				{
					result = ((double)value).ToString(culture);
				}
				else if (value is float)
				{
					result = ((float)value).ToString(culture);
				}

				result += _suffixes[targetUnit];
				return result;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		/// <summary>
		/// Converts between any two of the eleven units with nested switches on source, then
		/// destination; dpi matters only when Pixels is on either side. Equal units return the
		/// input untouched.
		/// </summary>
		public static float Convert(float value, Units source, Units destination, float dpi)
		{
			if (source == destination) return value;
            
			switch (source)
			{
				case Units.Centimeters:
				{
					switch (destination)
					{
						case Units.Meters:
							// Metric steps are powers of ten: 1 cm is 0.01 m, 10 mm and 0.00001
							// km.
							return value * 1f / 100f;

						case Units.Millimeters:
							return value * 10f;

						case Units.Kilometers:
							return value * 1f / 100000f;

						case Units.Inches:
							// Imperial targets go through inches at 2.54 cm each: 2.54 cm is 1 in,
							// and 30.48 cm is 1 ft.
							return (value / 2.54f);

						case Units.Feet:
							return value / 2.54f / 12f;

						case Units.Yards:
							return value / 2.54f / 12f / 3f;

						case Units.Mils:
							return value / 2.54f * 1000f;

						case Units.Pixels:
							// Pixels are inches times dpi: at 96 dpi, 2.54 cm is 96 px and 1 cm is
							// about 37.8 px.
							return value / (2.54f / dpi);

						case Units.Points:
							// A point is 1/72 in and a pica is 12 points, so 2.54 cm is 72 pt and
							// 6 pc.
							return value / (1f / 72 * 2.54f);

						case Units.Picas:
							return value / (1f / 72 * 2.54f * 12f);
					}
				}
					break;
				case Units.Feet:
				{
					switch (destination)
					{
						case Units.Inches:
							return value * 12f;

						case Units.Yards:
							return value / 3f;

						case Units.Centimeters:
							return (value * 2.54f) * 12f;

						case Units.Meters:
							return (value * 2.54f) * 12f * 1f / 100f;

						case Units.Millimeters:
							return (value * 2.54f) * 12f * 10f;

						case Units.Kilometers:
							return (value * 2.54f) * 12f * 1f / 100000f;

						case Units.Mils:
							return (value * 1000f) * 12f;

						case Units.Pixels:
							// Pixels from feet scale by dpi per inch times 12: 1 ft at 96 dpi is
							// 1152 px.
							return (value * dpi) * 12f;

						case Units.Points:
							return (value * 12f) * 72f;

						case Units.Picas:
							return (value * 12f) * 6f;
					}
				}
					break;
				case Units.Inches:
				{
					switch (destination)
					{
						case Units.Feet:
							return value / 12f;

						case Units.Yards:
							return value / (3f * 12f);

						case Units.Centimeters:
							return (value * 2.54f);

						case Units.Meters:
							return (value * 2.54f) * 1f / 100f;

						case Units.Millimeters:
							return (value * 2.54f) * 10f;

						case Units.Kilometers:
							return (value * 2.54f) * 1f / 100000f;

						case Units.Mils:
							return (value * 1000f);

						case Units.Pixels:
							return (value * dpi);

						case Units.Points:
							return value * 72f;

						case Units.Picas:
							return value * 6f;
					}
				}
					break;
				case Units.Kilometers:
				{
					switch (destination)
					{
						case Units.Centimeters:
							return value * 100000f;

						case Units.Meters:
							return value * 1000f;

						case Units.Millimeters:
							return value * 1000000f;

						case Units.Inches:
							return (value / 2.54f) * 100000f;

						case Units.Feet:
							return (value / 2.54f) * 100000f / 12f;

						case Units.Yards:
							return (value / 2.54f) * 100000f / 36f;

						// The factor 100000 turns kilometres into centimetres before dividing by
						// 2.54; for mils the combined factor is 10^8, so 1 km is about 39,370,079
						// mil.
						case Units.Mils:
							return (value / 2.54f) * 100000000f;

						case Units.Pixels:
							return (value / (2.54f / dpi)) * 100000f;

						case Units.Points:
							return (value / (1f / 72 * 2.54f)) * 100000f;

						case Units.Picas:
							return (value / (1f / 72 * 2.54f * 12f)) * 100000f;
					}
				}
					break;
				case Units.Meters:
				{
					switch (destination)
					{
						case Units.Centimeters:
							return value * 100f;

						case Units.Kilometers:
							return value * 1f / 1000f;

						case Units.Millimeters:
							return value * 1000f;

						case Units.Inches:
							return (value / 2.54f) * 100f;

						case Units.Feet:
							return (value / 2.54f) * 100f / 12f;

						case Units.Yards:
							return (value / 2.54f) * 100f / 36f;

						case Units.Mils:
							return (value / 2.54f) * 100000f;

						case Units.Pixels:
							// Metres reuse the centimetre formulas multiplied by 100: 1 m at 96
							// dpi is about 3779.5 px.
							return (value / (2.54f / dpi)) * 100f;

						case Units.Points:
							return (value / (1f / 72 * 2.54f)) * 100f;

						case Units.Picas:
							return (value / (1f / 72 * 2.54f * 12f)) * 100f;
					}
				}
					break;
				case Units.Millimeters:
				{
					switch (destination)
					{
						case Units.Centimeters:
							return value * 1f / 10f;

						case Units.Meters:
							return value * 1f / 1000f;

						case Units.Kilometers:
							return value * 1f / 1000000f;

						case Units.Inches:
							return (value / 2.54f) * 1f / 10f;

						case Units.Feet:
							return (value / 2.54f) * 1f / 10f / 12f;

						case Units.Yards:
							return (value / 2.54f) * 1f / 10f / 36f;

						case Units.Mils:
							// 1 mm is 1/25.4 in, so 1 mm is about 39.37 mil.
							return (value / 2.54f) * 100f;

						case Units.Pixels:
							return (value / (2.54f / dpi)) * 1f / 10f;

						case Units.Points:
							return (value / (1f / 72 * 2.54f)) * 1f / 10f;

						case Units.Picas:
							return (value / (1f / 72 * 2.54f * 12f)) * 1f / 10f;
					}
				}
					break;
				case Units.Mils:
				{
					switch (destination)
					{
						case Units.Inches:
							return value * 1f / 1000f;

						case Units.Feet:
							return (value * 1f / 1000f) * 1f / 12f;

						case Units.Yards:
							return (value * 1f / 1000f) * 1f / 36f;

						case Units.Centimeters:
							return (value * 2.54f) * 1f / 1000f;

						case Units.Kilometers:
							return (value * 2.54f) * 1f / 100000000f;

						case Units.Meters:
							return (value * 2.54f) * 1f / 100000f;

						case Units.Millimeters:
							return (value * 2.54f) / 100;

						case Units.Pixels:
							// A mil is 1/1000 in: 1000 mil at 96 dpi is 96 px, and 1 mil is 0.096
							// px.
							return (value * 1f / 1000f) * dpi;

						case Units.Points:
							return (value * 1f / 1000f) / (1f / 72);

						case Units.Picas:
							return (value * 1f / 1000f) / (1f / 72 * 12f);
					}
				}
					break;
				case Units.Pixels:
				{
					switch (destination)
					{
						case Units.Inches:
							// Pixels go to inches by dividing by dpi first, so a dpi of 0 yields
							// infinity or NaN rather than an exception.
							return value / dpi;

						case Units.Feet:
							return (value / dpi) / 12f;

						case Units.Yards:
							return (value / dpi) / 36f;

						case Units.Centimeters:
							return (value / dpi) * 2.54f;

						case Units.Kilometers:
							return (value / dpi) * 2.54f / 100000f;

						case Units.Meters:
							return (value / dpi) * 2.54f / 100f;

						case Units.Millimeters:
							return (value / dpi) * 2.54f * 10f;

						case Units.Mils:
							return (value / dpi) * 1000f;

						case Units.Points:
							return (value / dpi) * 72f;

						case Units.Picas:
							return (value / dpi) * 6f;
					}
				}
					break;
				case Units.Points:
				{
					switch (destination)
					{
						case Units.Inches:
							return (value * 1f / 72f);

						case Units.Feet:
							return (value * 1f / 72f) * 1f / 12f;

						case Units.Yards:
							return (value * 1f / 72f) * 1f / 36f;

						case Units.Centimeters:
							return (value / 72f) * 2.54f;

						case Units.Kilometers:
							return (value / 72f) * 2.54f / 100000f;

						case Units.Meters:
							return (value / 72f) * 2.54f / 100f;

						case Units.Millimeters:
							return (value / 72f) * 2.54f * 10f;

						case Units.Mils:
							return (value / 72f) * 1000f;

						case Units.Pixels:
							return (value * 1f / 72f) * dpi;

						case Units.Picas:
							// 12 points make a pica, so 24 pt is 2 pc.
							return value / 12f;
					}
				}
					break;
				case Units.Picas:
				{
					switch (destination)
					{
						case Units.Inches:
							return (value * 1f / 6f);

						case Units.Feet:
							return (value / 6f) / 12f;

						case Units.Yards:
							return (value / 6f) / 36f;

						case Units.Centimeters:
							return (value / 6f) * 2.54f;

						case Units.Kilometers:
							return (value / 6f) * 2.54f / 100000f;

						case Units.Meters:
							return (value / 6f) * 2.54f / 100f;

						case Units.Millimeters:
							return (value / 6f) * 2.54f * 10f;

						case Units.Mils:
							return (value * 1f / 6f) * 1000f;

						case Units.Pixels:
							return (value * 1f / 6f) * dpi;

						case Units.Points:
							return value * 1f * 12f;
					}
				}
					break;
				case Units.Yards:
				{
					switch (destination)
					{
						case Units.Feet:
							return value * 3f;

						case Units.Inches:
							return value * 36f;

						case Units.Centimeters:
							return (value * 36f) * 2.54f;

						case Units.Meters:
							return (value * 36f) * 2.54f * 1f / 100f;

						case Units.Millimeters:
							return (value * 36f) * 2.54f * 10f;

						case Units.Kilometers:
							return (value * 36f) * 2.54f * 1f / 100000f;

						case Units.Mils:
							return (value * 36f) * 1000f;

						case Units.Pixels:
							// A yard is 36 inches: 1 yd at 96 dpi is 3456 px.
							return (value * 36f) * dpi;

						case Units.Points:
							return (value * 36f) * 72f;

						case Units.Picas:
							return (value * 36f) * 6f;
					}
				}
					// Reached only for a source or destination value with no case above; the input
					// is then returned unconverted.
					break;
			}

			// everything failed, just return the original value
			return value;
		}
	}
}
