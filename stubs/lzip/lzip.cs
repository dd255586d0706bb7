// Stand-in for the lzip zip plug-in's class lzip (library stand-in over System.IO.Compression, see README).
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

/// <summary>Reads zip archives given as a file or as bytes in memory (the buffer wins when both are given).</summary>
public static class lzip
{
    /// <summary>Entry names of the archive last read by getFileInfo, in archive order.</summary>
    public static List<string> ninfo = new List<string>();

    /// <summary>Fills ninfo with the archive's file entries and returns their number. The folder is where the
    /// native plug-in kept its scratch file; reading in memory needs none.</summary>
    public static int getFileInfo(string zipArchive, string path, byte[] FileBuffer)
    {
        var names = new List<string>();
        using (var zip = Open(zipArchive, FileBuffer))
        {
            foreach (var entry in zip.Entries)
            {
                if (!entry.FullName.EndsWith("/")) names.Add(entry.FullName);
            }
        }
        ninfo = names;
        return names.Count;
    }

    /// <summary>The unpacked bytes of one entry, or null when the archive has no such entry.</summary>
    public static byte[] entry2Buffer(string zipArchive, string entry, byte[] FileBuffer)
    {
        using (var zip = Open(zipArchive, FileBuffer))
        {
            var found = zip.GetEntry(entry);
            if (found == null) return null;
            using (var input = found.Open())
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }

    static ZipArchive Open(string zipArchive, byte[] buffer)
    {
        Stream stream = buffer != null ? new MemoryStream(buffer, false) : File.OpenRead(zipArchive);
        return new ZipArchive(stream, ZipArchiveMode.Read, false);
    }
}
