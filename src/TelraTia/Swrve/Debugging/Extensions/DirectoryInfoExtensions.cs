using System.IO;

namespace TelraTia.Swrve.Debugging.Extensions
{
	public static class DirectoryInfoExtensions
	{
		/// <summary>
		/// Deletes the files and/or the subdirectories (with all they hold) of the directory, which stays.
		/// </summary>
		public static void DeleteContents(this DirectoryInfo directory, bool deleteFiles, bool deleteDirectories)
		{
			if (deleteFiles)
			{
				foreach (FileInfo file in directory.GetFiles())
				{
					file.Delete();
				}
			}
			if (deleteDirectories)
			{
				foreach (DirectoryInfo subdirectory in directory.GetDirectories())
				{
					subdirectory.Delete(true);
				}
			}
		}
	}
}
