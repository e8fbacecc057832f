using System;
using System.IO;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.CrossPlatform.Common.Mac
{
	/// <summary>
	/// Writes the log to one file per day in the user's log folder, the folder the support tool
	/// zips.
	/// </summary>
	[DYMOExport(typeof(IDYMOLoggingProvider), true)]
	public class MacLoggingProvider : IDYMOLoggingProvider
	{
		private static readonly object _lock = new object();

		private static string LogFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "DYMOConnect", "Logs");

		public void Info(string message)
		{
			Write("Info", message);
		}

		public void Error(Exception exception)
		{
			Write("Error", exception.ToString());
		}

		/// <summary>
		/// Deletes the log files last written more than the given number of days ago.
		/// </summary>
		public static void RemoveHistory(int days)
		{
			lock (_lock)
			{
				if (!Directory.Exists(LogFolder))
					return;

				DateTime limit = DateTime.Now.AddDays(-days);
				foreach (string file in Directory.GetFiles(LogFolder, "*.log"))
				{
					if (File.GetLastWriteTime(file) < limit)
						File.Delete(file);
				}
			}
		}

		/// <summary>
		/// A log that cannot be written is skipped, so logging never stops the application.
		/// </summary>
		private static void Write(string level, string text)
		{
			DateTime now = DateTime.Now;
			lock (_lock)
			{
				try
				{
					Directory.CreateDirectory(LogFolder);
					File.AppendAllText(Path.Combine(LogFolder, $"DYMOConnect-{now:yyyy-MM-dd}.log"), $"{now:yyyy-MM-dd HH:mm:ss.fff} {level}: {text}{Environment.NewLine}");
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
				}
			}
		}
	}
}
