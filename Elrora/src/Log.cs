/*
 * Appends timestamped lines to a log file. The folder comes from the LogFolder setting, or else
 * from the configuration file's folder for web applications or the current directory, and is then
 * made absolute.
 */
using System;
using System.Web;
using System.Xml;
using System.IO;
using System.Text;
using Elrora.Configuration;

namespace Elrora
{
	public class Log
	{
		protected Log()
		{
		}

		public static string Folder
		{
			get
			{
				string value = ConfigSettings.GetSetting("LogFolder", "", "Elrora/Common");
				if (value == null || value.Length == 0)
				{
					if (GlobalSettings.IsWebApplication)
					{
						value = Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
					}
					else
					{
						value = @".\";
					}
				}

				value = FileUtility.ResolvePath(value);
				return Path.GetFullPath(value);
			}
		}

		public static void WriteToFile(string file, string format, params object[] values)
		{
			// Each call re-reads Folder and reopens the file in append mode, writing UTC time, " :
			// " and the message as UTF-8 without a byte-order mark.
			using (StreamWriter writer = new StreamWriter(Path.Combine(Folder, file), true, new UTF8Encoding(false)))
			{
				writer.Write(XmlConvert.ToString(DateTime.UtcNow));
				writer.Write(" : ");
				writer.WriteLine(string.Format(format, values));

				writer.Flush();
				writer.Close();
			}
		}

		public static void Write(string format, params object[] values)
		{
			WriteToFile(GlobalSettings.ApplicationName + ".log", format, values);
		}
	}
}
