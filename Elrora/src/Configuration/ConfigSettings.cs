using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Elrora.Configuration
{
	/// <summary>
	/// Reads settings from the application's .config file, where each section (such as "Elrora/Common"
	/// or "Elrora/Web") is declared with a <see cref="NameValueSectionHandler"/> and holds
	/// &lt;add key="..." value="..."/&gt; entries.
	/// </summary>
	public sealed class ConfigSettings
	{
		private ConfigSettings()
		{
		}

		/// <summary>
		/// Returns the setting, or null when the section or the key is absent.
		/// </summary>
		private static string ReadSetting(string key, string section)
		{
			NameValueCollection settings = ConfigurationManager.GetSection(section) as NameValueCollection;
			return settings == null ? null : settings[key];
		}

		public static string GetSetting(string key, string defaultValue, string section)
		{
			string value = ReadSetting(key, section);
			return value == null ? defaultValue : value;
		}

		public static bool GetSetting(string key, bool defaultValue, string section)
		{
			string value = ReadSetting(key, section);
			return value == null ? defaultValue : bool.Parse(value);
		}

		/// <summary>
		/// Returns the setting, and throws when it is absent.
		/// </summary>
		public static string GetMandatorySetting(string key, string section)
		{
			string value = ReadSetting(key, section);
			if (value == null)
				throw new ConfigurationErrorsException(string.Format("The setting '{0}' is missing from the '{1}' section of the configuration file.", key, section));
			return value;
		}
	}
}
