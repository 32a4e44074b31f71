/*
 * Variant of UnitTypeConverter that always parses into and prints in mils, ignoring any
 * TargetUnitAttribute, so a bare number is read as mils and a suffixed one is converted from its
 * unit.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Elrora
{
	public class MilsTypeConverter : UnitTypeConverter
	{
		public MilsTypeConverter()
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null) return (float)0.0;
			if (!(value is string)) throw new ArgumentException("value is a " + value.GetType().ToString(), "value");

			if (value is string)
			{
				Units targetUnit = Units.Mils;
				Units sourceUnit = Units.Mils;
				int index = 0;
				float number = 0;

				string str = value as string;
				if (str == null || str.Length == 0) return 0f;

				// Unlike the base class, the string is not trimmed first, so a suffix matches only
				// if nothing follows it. For example, "2.54cm" stops at index 4, matches "cm", and
				// converts to 1000 mils.
				for(index = 0; index < str.Length; index++) 
				{
					if((str[index] < '0' || str[index] > '9') && (str[index] != '.' && str[index] != ',' && str[index] != '-' && str[index] != ' '))
					{
						break;
					}
				}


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

				if (index == str.Length) 
				{
					number = float.Parse(str.Trim(), culture);
				}
				else 
				{
					number = float.Parse(str.Substring(0, index).Trim(), culture);
				}

				return Convert(number, sourceUnit, targetUnit, 96);
			}

			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				Units targetUnit = Units.Mils;
				string result = null;
				if (value is double)
				{
					result = ((double)value).ToString(culture);
				}
				else if (value is float)
				{
					result = ((float)value).ToString(culture);
				}
				// Appends "mil" to the culture-formatted number without converting it, so 1000f
				// gives "1000mil", which parses back to 1000.
				result += _suffixes[targetUnit];
				return result;
			}

			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
