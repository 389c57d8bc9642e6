using System;
using System.Collections.Generic;
using System.IO;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// File and folder names for the stored settings.
	/// </summary>
	public static class PathHelper
	{
		/// <summary>
		/// Replaces each character that is invalid in a file name (in a path when isPath) with '_'.
		/// </summary>
		public static string ReplaceIllegalChar(string text, bool isPath)
		{
			char[] illegalChars = isPath ? Path.GetInvalidPathChars() : Path.GetInvalidFileNameChars();
			foreach (char illegalChar in illegalChars)
			{
				text = text.Replace(illegalChar, '_');
			}
			return text;
		}
		/// <summary>
		/// The user's application data folder, then the company, then the product.
		/// </summary>
		public static string ToAppDataFolder(string companyName, string productName)
		{
			// DoNotVerify: otherwise the path is empty while the folder does not exist yet.
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
			return Path.Combine(folder, companyName, productName);
		}
		/// <summary>
		/// The files that match the pattern, leaving out those inside a hidden directory.
		/// </summary>
		public static List<string> GetFilesExcludingHiddenDirectories(string folder, string searchPattern, SearchOption searchOption)
		{
			List<string> result = new List<string>(Directory.GetFiles(folder, searchPattern, SearchOption.TopDirectoryOnly));
			if (searchOption == SearchOption.AllDirectories)
			{
				foreach (string directory in Directory.GetDirectories(folder))
				{
					if ((File.GetAttributes(directory) & FileAttributes.Hidden) == 0)
						result.AddRange(GetFilesExcludingHiddenDirectories(directory, searchPattern, searchOption));
				}
			}
			return result;
		}
	}
}
