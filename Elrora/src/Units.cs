using System;

namespace Elrora
{
	/// <summary>
	/// Units of measurement.
	/// </summary>
	[Flags]
	public enum Units
	{
		/// <summary>
		/// Centimeters
		/// </summary>
		Centimeters = 0,
		/// <summary>
		/// Meters
		/// </summary>
		Meters = 1,
		/// <summary>
		/// Kilometers
		/// </summary>
		Kilometers = 2,
		/// <summary>
		/// Millimeters
		/// </summary>
		Millimeters = 4,
		/// <summary>
		/// Inches
		/// </summary>
		Inches = 8,
		/// <summary>
		/// Feet
		/// </summary>
		Feet = 16,
		/// <summary>
		/// Yards
		/// </summary>
		Yards = 32,
		/// <summary>
		/// Points
		/// </summary>
		Points = 64,
		/// <summary>
		/// Pixels
		/// </summary>
		Pixels = 128,
		/// <summary>
		/// Mils
		/// </summary>
		Mils = 256,
		/// <summary>
		/// Picas
		/// </summary>
		Picas = 512
	}
}
