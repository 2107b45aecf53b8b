using System.IO;
using UnityEngine;

namespace Cross
{
	public static class FileCustom
	{
		/// <summary>
		/// Creates (or empties) the file and the folders above it; null when it cannot be written.
		/// </summary>
		public static FileStream Create(string path)
		{
			try
			{
				string directory = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(directory))
				{
					Directory.CreateDirectory(directory);
				}
				return File.Create(path);
			}
			catch (IOException e)
			{
				Debug.LogError("FileCustom.Create " + path + " : " + e.Message);
				return null;
			}
			catch (System.UnauthorizedAccessException e)
			{
				Debug.LogError("FileCustom.Create " + path + " : " + e.Message);
				return null;
			}
		}
	}
}
