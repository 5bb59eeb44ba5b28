// Stand-in for the SimpleFileBrowser store asset: file helpers on the real file system; the dialog's answer comes from a queue the player fills.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SimpleFileBrowser
{
    public struct FileSystemEntry
    {
        public readonly string Path, Name, Extension;
        public readonly bool IsDirectory;
        public FileSystemEntry(string path, bool isDirectory)
        {
            Path = path; IsDirectory = isDirectory;
            Name = System.IO.Path.GetFileName(path);
            Extension = isDirectory ? "" : System.IO.Path.GetExtension(path);
        }
    }

    public static class FileBrowserHelpers
    {
        // Paths may be built with '\' (as on Windows): it is read as a separator here too.
        static string Native(string path) => path?.Replace('\\', Path.DirectorySeparatorChar);
        public static bool DirectoryExists(string path) => Directory.Exists(Native(path));
        public static bool FileExists(string path) => File.Exists(Native(path));
        public static byte[] ReadBytesFromFile(string sourcePath) => File.ReadAllBytes(Native(sourcePath));
        public static FileSystemEntry[] GetEntriesInDirectory(string path, bool extractOnlyDirectories = false)
        {
            var dir = new DirectoryInfo(Native(path));
            var dirs = dir.GetDirectories().Select(d => new FileSystemEntry(d.FullName, true));
            return (extractOnlyDirectories ? dirs : dirs.Concat(dir.GetFiles().Select(f => new FileSystemEntry(f.FullName, false)))).ToArray();
        }
    }

    public class FileBrowser
    {
        public enum PickMode { FilesAndFolders = 2 }

        public class Filter
        {
            public readonly string name;
            public readonly string[] extensions;
            public Filter(string name, params string[] extensions) { this.name = name; this.extensions = extensions; }
        }

        public static bool Success { get; private set; }
        public static string[] Result { get; private set; }
        public static bool IsOpen { get; private set; }
        public static Filter[] Filters { get; private set; } = new Filter[0];
        public static string DefaultFilter { get; private set; }

        // Stand-in only: the answers the player gives to the dialogs, in order. An entry is the chosen paths; null or empty cancels.
        public static readonly Queue<string[]> answers = new Queue<string[]>();

        public static bool SetFilters(bool showAllFilesFilter, params Filter[] filters) { Filters = filters; return true; }
        public static bool SetDefaultFilter(string defaultFilter) { DefaultFilter = defaultFilter; return true; }

        // Stays open (yielding every frame) until the player answers.
        public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection = false, string initialPath = null, string initialFilename = null, string title = "Load", string loadButtonText = "Select")
        {
            IsOpen = true;
            while (answers.Count == 0) yield return null;
            var chosen = answers.Dequeue();
            IsOpen = false;
            Success = chosen != null && chosen.Length > 0;
            Result = Success ? (allowMultiSelection ? chosen : chosen.Take(1).ToArray()) : null;
        }
    }
}
