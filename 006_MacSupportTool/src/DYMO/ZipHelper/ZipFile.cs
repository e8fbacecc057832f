using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

// Delegate for event handler for showing progress in save.
namespace DYMO.ZipHelper
{
/// <summary>
/// BytesTransferred is cumulative across all entries, so it climbs from 0 to TotalBytesToTransfer
/// over the whole save.
/// </summary>
public class SaveProgressEventArgs : EventArgs
{
  public SaveProgressEventArgs(long bytesTransferred, long totalBytesToTransfer)
  {
    BytesTransferred = bytesTransferred;
    TotalBytesToTransfer = totalBytesToTransfer;
  }
  public long BytesTransferred { get; set; }
  public long TotalBytesToTransfer { get; set; }
}

// ZipFile class used for compressing entries into a ZipFile.
public class ZipFile
{
  public event EventHandler<SaveProgressEventArgs> SaveProgress;
  private readonly IList<(string, string)> _entries = new List<(string, string)>();

  /// <summary>
  /// Add a directory as an entry to the Zip archive. This function is recursive,
  /// and will add all subdirectories as well.
  /// </summary>
  /// <param name="path">The path of the directory that needs to get added.</param>
  /// <param name="entryName">The name that the entry should be added as.</param>
  public void AddDirectory(string path, string? entryName = null)
  {
    entryName = entryName ?? string.Empty;

    var dirs = Directory.EnumerateDirectories(path);
    var files = Directory.EnumerateFiles(path);

    foreach (var file in files)
    {
      // Entry names always use '/'. A top-level file keeps its bare name, while b.log in subfolder
      // "sub" becomes "sub/b.log".
      _entries.Add((file, string.IsNullOrEmpty(entryName) ? Path.GetFileName(file) : $"{entryName}/{Path.GetFileName(file)}"));
    }

    foreach (var dir in dirs)
    {
      // The prefix grows one level per call. An empty folder adds no entry at all.
      AddDirectory(dir, string.IsNullOrEmpty(entryName) ? Path.GetFileName(dir) : $"{entryName}/{Path.GetFileName(dir)}");
    }
  }

  /// <summary>
  /// Save the Zip archive asynchronous to the specified zip file.
  /// </summary>
  /// <param name="zipPath">The zip path.</param>
  public async Task SaveAsync(string zipPath)
  {
    // A null or empty path writes nothing.
    if (!string.IsNullOrEmpty(zipPath))
    {
      // Create zip from the added entries
      if (File.Exists(zipPath))
      {
        // Create mode will not open an existing file, so an earlier archive is deleted first.
        File.Delete(zipPath);
      }

      long total = 0;
      // The total is fixed from file sizes before writing. A log that grows meanwhile can push the
      // transferred count past it.
      var totalLength = _entries.Sum(entry => new FileInfo(entry.Item1).Length);

      using var zipFile = System.IO.Compression.ZipFile.Open(zipPath, ZipArchiveMode.Create);
      foreach (var (filePath, entryName) in _entries)
      {
        // create entry for file
        var zipEntry = zipFile.CreateEntry(entryName, CompressionLevel.Optimal);

        // write file to entry stream
        using var fsFrom = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var zipEntryStream = zipEntry.Open();
        byte[]? buffer = new byte[81920];
        int bytesRead;
        while ((bytesRead = await fsFrom.ReadAsync(buffer, 0, buffer.Length)) > 0)
        {
          await zipEntryStream.WriteAsync(buffer, 0, bytesRead);
          total += bytesRead;
          // Raised once per read chunk of up to 81920 bytes, on whatever thread runs this loop.
          SaveProgress?.Invoke(this, new SaveProgressEventArgs(total, totalLength));
        }
        buffer = null;
      }
    }
  }
}
}
