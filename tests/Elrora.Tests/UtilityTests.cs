/*
 * Tests small utilities one by one: unit type converters, unit-to-pixel conversion and grid
 * drawing, embedded resource lookup, SQL escaping, character-set flags, a collection that can be
 * frozen, and settings read from a configuration file. The converters are called through a
 * hand-made descriptor context on a sample class, so each property's own attributes decide the
 * target unit. The settings test runs code in a second AppDomain built with its own configuration
 * file and hands values back through AppDomain data.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Web.UI.WebControls;
using Xunit;

namespace Elrora.Tests
{
	/// <summary>The context a property grid hands to type converters and editors.</summary>
	internal sealed class Context : ITypeDescriptorContext
	{
		/// <summary>
		/// The object whose properties converters are asked about.
		/// </summary>
		private readonly object _instance;
		private readonly PropertyDescriptor _property;

		public Context(object instance, string property)
		{
			_instance = instance;
			// With a null name, PropertyDescriptor stays null; otherwise it is looked up on the
			// instance's type by name.
			_property = property == null ? null : TypeDescriptor.GetProperties(instance)[property];
		}

		/// <summary>
		/// No container and no services, so converters and editors get only the instance and
		/// property.
		/// </summary>
		public IContainer Container { get { return null; } }
		public object Instance { get { return _instance; } }
		public PropertyDescriptor PropertyDescriptor { get { return _property; } }
		/// <summary>
		/// Returning true allows the change to go ahead.
		/// </summary>
		public bool OnComponentChanging() { return true; }
		public void OnComponentChanged() { }
		public object GetService(Type serviceType) { return null; }
	}

	public class UtilityTests : TempFolderTests
	{
		/// <summary>
		/// Two properties share UnitTypeConverter but carry different TargetUnit attributes, so one
		/// text converts differently per property.
		/// </summary>
		private class Drawing
		{
			[TargetUnit(Units.Meters), TypeConverter(typeof(UnitTypeConverter))]
			public float Width { get; set; }

			[TargetUnit(Units.Kilometers), TypeConverter(typeof(UnitTypeConverter))]
			public float Distance { get; set; }

			[TypeConverter(typeof(MilsTypeConverter))]
			public float Margin { get; set; }
		}

		/// <summary>
		/// The context carries the property descriptor, letting the converter see that property's
		/// TargetUnit.
		/// </summary>
		private static object From(string property, string text)
		{
			Context context = new Context(new Drawing(), property);
			return context.PropertyDescriptor.Converter.ConvertFrom(context, CultureInfo.InvariantCulture, text);
		}

		private static string To(string property, float value)
		{
			Context context = new Context(new Drawing(), property);
			// ConvertTo is given the same context, so the output carries the target unit's symbol.
			return (string)context.PropertyDescriptor.Converter.ConvertTo(context, CultureInfo.InvariantCulture, value, typeof(string));
		}

		[Fact]
		public void Unit_converters_read_text_in_any_unit_into_the_property_target_unit()
		{
			// 150 cm is 1.5 m, the Width target unit.
			Assert.Equal(1.5f, (float)From("Width", "150cm"), 4);
			// Text with no unit is taken to already be in the target unit.
			Assert.Equal(2f, (float)From("Width", "2"));
			// 1000000 mil is 1000 in, 25.4 m, 0.0254 km.
			Assert.Equal(0.0254f, (float)From("Distance", "1000000mil"), 6);
			Assert.Equal("1.5m", To("Width", 1.5f));
			// Margin is in mils: 1 in is 1000 mil.
			Assert.Equal(1000f, (float)From("Margin", "1in"), 3);
			Assert.Equal("250mil", To("Margin", 250f));
			// Empty text gives 0, even with no context.
			Assert.Equal(0f, new UnitTypeConverter().ConvertFrom(null, CultureInfo.InvariantCulture, ""));
			// Only text is accepted; an int makes ConvertFrom throw ArgumentException.
			Assert.Throws<ArgumentException>(() => new MilsTypeConverter().ConvertFrom(null, CultureInfo.InvariantCulture, 3));
		}

		[Fact]
		public void ImageUtility_converts_units_to_pixels_and_draws_a_grid()
		{
			// At 96 pixels per inch, 1 cm is 96 / 2.54 ≈ 37.8, rounded to 38, and 12 pt is 12/72
			// in, 16 px.
			Assert.Equal(96, ImageUtility.UnitToPixel(Unit.Parse("1in", CultureInfo.InvariantCulture)));
			Assert.Equal(38, ImageUtility.UnitToPixel(Unit.Parse("1cm", CultureInfo.InvariantCulture)));
			Assert.Equal(16, ImageUtility.UnitToPixel(Unit.Parse("12pt", CultureInfo.InvariantCulture)));
			// A percentage has no absolute length, so it cannot become pixels.
			Assert.Throws<ApplicationException>(() => ImageUtility.UnitToPixel(Unit.Percentage(50)));

			using (Bitmap bitmap = new Bitmap(200, 200))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				ImageUtility.DrawGrid(Units.Centimeters, new RectangleF(0, 0, 200, 200), g);
				// Grid lines lie at x = 0 and at each centimetre, x ≈ 38, so those columns are no
				// longer white.
				Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(0, 100).ToArgb());
				Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(38, 150).ToArgb());
			}
		}

		[Fact]
		public void ResourceUtility_finds_a_resource_at_the_root_or_in_the_namespaces_of_the_scope_type()
		{
			// Found for the scope type's namespace, in the Setup assembly.
			using (Stream stream = ResourceUtility.GetEmbeddedResource("Setup.resources", typeof(Setup.Setup)))
				Assert.True(stream.Length > 0);
			// Found at the root of the scope type's assembly, outside its namespace.
			using (Stream stream = ResourceUtility.GetEmbeddedResource("xunit.runner.json", typeof(UtilityTests)))
				Assert.True(stream.Length > 0);
			// A missing resource gives null rather than an exception, for streams and images
			// alike.
			Assert.Null(ResourceUtility.GetEmbeddedResource("missing.gif", typeof(Setup.Setup)));
			Assert.Null(ResourceUtility.GetEmbeddedImage("missing.gif", typeof(Setup.Setup)));
		}

		[Fact]
		public void SqlUtility_escapes_values_and_search_patterns_and_refuses_comments()
		{
			// The quote is doubled, * becomes %, ? becomes _, and a literal _ is escaped with a
			// backslash so it matches only itself.
			Assert.Equal(@"it''s %a\_b_", SqlUtility.RewriteSearch("it's *a_b?"));
			// Null becomes DBNull.Value, the database's null.
			Assert.Equal(DBNull.Value, SqlUtility.SaveString(null));
			ElroraException refused = Assert.Throws<ElroraException>(() => SqlUtility.EscapeValue("1; /* x */"));
			Assert.Equal("Invalid query", refused.FriendlyMessage);
			// Message joins the friendly and detailed messages with a newline.
			Assert.Equal("Invalid query\n" + refused.DetailedMessage, refused.Message);
			Assert.Throws<ElroraException>(() => SqlUtility.EscapeExpression("a -- b"));
		}

		[Fact]
		public void ValidCharacterSet_combinations_hold_the_single_character_flags_they_name()
		{
			Assert.True(ValidCharacterSet.Email.HasFlag(ValidCharacterSet.Numeric | ValidCharacterSet.At | ValidCharacterSet.Period));
			Assert.True(ValidCharacterSet.AltWhitespace.HasFlag(ValidCharacterSet.Tab | ValidCharacterSet.CarriageReturn | ValidCharacterSet.LineFeed | ValidCharacterSet.Space));
			Assert.False(ValidCharacterSet.AltWhitespace.HasFlag(ValidCharacterSet.Hyphen));
			Assert.False(ValidCharacterSet.Currency.HasFlag(ValidCharacterSet.Lowercase));
			// Currency holds the mark_SingleCharacter flag but no letters.
			Assert.True(ValidCharacterSet.Currency.HasFlag(ValidCharacterSet.mark_SingleCharacter));
		}

		private class Names : TransientReadOnlyCollection
		{
			/// <summary>
			/// Writes go through the base class's List, which is what MakeReadOnly guards.
			/// </summary>
			public void Add(string name) { List.Add(name); }
		}

		[Fact]
		public void A_TransientReadOnlyCollection_refuses_changes_once_made_read_only()
		{
			Names names = new Names();
			names.Add("a");
			names.Add("b");
			names.RemoveAt(1);
			names.MakeReadOnly();
			Assert.True(names.IsReadOnly);
			Assert.Throws<ApplicationException>(() => names.Add("c"));
			Assert.Throws<ApplicationException>(() => names.RemoveAt(0));
			Assert.Throws<ApplicationException>(() => names.Clear());
			// Only "a" is left, from before the collection was made read-only.
			Assert.Single(names);
		}

		/// <summary>Runs in an AppDomain whose configuration file holds Elrora's settings.</summary>
		private static void UseSettings()
		{
			// Runs inside the new domain, so the log goes to the folder its configuration names;
			// static, so no instance crosses domains.
			Log.Write("Started {0}", 3);
			// The values come back as a string array set as domain data, which the caller reads
			// with GetData.
			AppDomain.CurrentDomain.SetData("settings", new string[] {
				GlobalSettings.CachePrefix, GlobalSettings.ApplicationName, GlobalSettings.ConnectionString,
				GlobalSettings.IsWebApplication.ToString(), FileUtility.ScratchFolder, Log.Folder });
		}

		[Fact]
		public void Settings_scratch_folder_and_log_come_from_the_configuration_file()
		{
			string config = Path.Combine(_dir, "app.config");
			File.WriteAllText(config, "<configuration><configSections><sectionGroup name='Elrora'><section name='Common' type='"
				+ typeof(NameValueSectionHandler).AssemblyQualifiedName + "'/></sectionGroup></configSections><Elrora><Common>"
				+ "<add key='ApplicationName' value='Sample'/><add key='LogFolder' value='logs'/><add key='ConnectionString' value='Data Source=db'/>"
				+ "<add key='ScratchFolder' value='/scratch/a/../b'/></Common></Elrora></configuration>");
			Directory.CreateDirectory(Path.Combine(_dir, "logs"));
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			setup.ConfigurationFile = config;
			// A configuration file is fixed for each AppDomain, so the settings need a domain of
			// their own; it keeps the test's base directory so the assemblies load.
			AppDomain domain = AppDomain.CreateDomain("settings", null, setup);
			string[] settings;
			try
			{
				domain.DoCallBack(UseSettings);
				settings = (string[])domain.GetData("settings");
			}
			finally
			{
				// Unloaded even when the callback throws.
				AppDomain.Unload(domain);
			}

			// Unset keys fall back to "Elrora." and False; "/scratch/a/../b" becomes
			// "\scratch\b\", and the relative "logs" resolves against the config file's folder.
			Assert.Equal(new[] { "Elrora.", "Sample", "Data Source=db", "False", @"\scratch\b\", Path.Combine(_dir, "logs") }, settings);
			// One line: timestamp, " : ", the formatted message, newline, in a file named after
			// ApplicationName.
			Assert.Matches(@"^\d{4}-\d\d-\d\dT\S+ : Started 3\n$", File.ReadAllText(Path.Combine(_dir, "logs", "Sample.log")));
			// The test domain's own configuration has no connection string, so reading it throws.
			Assert.Throws<ConfigurationErrorsException>(() => GlobalSettings.ConnectionString);
			// With true, separators become '/', "x\.." drops x, and a trailing slash is added.
			Assert.Equal("a/b/", FileUtility.AssureIsPath(@"a\x\..\b", true));
			Assert.Equal("b/", FileUtility.AssureIsPath(@"a\..\b", true));
			// Without the flag, separators become '\', so "//server/share" becomes a UNC path.
			Assert.Equal(@"\\server\share\", FileUtility.AssureIsPath("//server/share"));
			// Whitespace alone gives null.
			Assert.Null(FileUtility.AssureIsPath(" "));
		}
	}
}
