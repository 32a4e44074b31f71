using System;
using System.IO;

namespace Elrora.Tests
{
	/// <summary>The base of test classes that work in a temp folder of their own, removed after each test.</summary>
	public abstract class TempFolderTests : IDisposable
	{
		protected readonly string _dir = Path.Combine(Path.GetTempPath(), "elrora-" + Guid.NewGuid().ToString("N"));

		protected TempFolderTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>Writes the text to the file at the path below the temp folder and returns its full path.</summary>
		protected string WriteFile(string relative, string text)
		{
			string path = Path.Combine(_dir, relative);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			return path;
		}
	}
}
