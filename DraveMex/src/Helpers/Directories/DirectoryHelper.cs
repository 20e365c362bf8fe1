/*
 * Provides static file-system helpers that create directories on demand, copy directory trees,
 * empty directories while keeping named entries, and compare paths. The copy methods recurse
 * through CopyDirectories. The delete overloads remove subdirectories first and then hand the
 * top-level files to a DeleteFilesInDirectory overload. The directory given to them is emptied but
 * never itself deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DraveMex.Helpers.Directories
{
    public class DirectoryHelper
    {
        #region API

        public static void CreateDirectoryOfFilePathIfNotExists(string pathToFile)
        {
            // Parent is null for a root path such as "C:\", and then nothing is created.
            // CreateDirectory also creates any missing intermediate folders.
            var fileDi = new DirectoryInfo(pathToFile).Parent;
            if (fileDi != null && Directory.Exists(fileDi.FullName) == false)
            {
                Directory.CreateDirectory(fileDi.FullName);
            }
        }

        public static void CreateDirectoryIfNotExists(string directory)
        {
            if (Directory.Exists(directory) == false)
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Copies top-level files, overwriting existing ones, then recurses into each subdirectory
        /// when copySubDirs is true. For example, source A holding x.txt and folder B, copied to Z,
        /// yields Z\x.txt and Z\B with its contents. A missing source throws before anything is
        /// created.
        /// </summary>
        public static void CopyDirectories(string sourceDirName, string destDirName, bool copySubDirs)
        {
            var dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists) throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);


            var dirs = dir.GetDirectories();
            if (!Directory.Exists(destDirName)) Directory.CreateDirectory(destDirName);

            var files = dir.GetFiles();
            foreach (var file in files)
            {
                var tempPath = Path.Combine(destDirName, file.Name);
                file.CopyTo(tempPath, true);
            }

            if (copySubDirs)
                foreach (var subdir in dirs)
                {
                    var tempPath = Path.Combine(destDirName, subdir.Name);
                    CopyDirectories(subdir.FullName, tempPath, copySubDirs);
                }
        }

        /// <summary>
        /// Copies no files from the top level of the source, only whole subdirectory trees through
        /// CopyDirectories. With copySubDirs false, it only ensures the destination exists.
        /// </summary>
        public static void CopyOnlySubDirectories(string sourceDirName, string destDirName, bool copySubDirs)
        {
            var dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists) throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);


            var dirs = dir.GetDirectories();
            if (!Directory.Exists(destDirName)) Directory.CreateDirectory(destDirName);

            if (copySubDirs)
                foreach (var subdir in dirs)
                {
                    var tempPath = Path.Combine(destDirName, subdir.Name);
                    CopyDirectories(subdir.FullName, tempPath, copySubDirs);
                }
        }

        /// <summary>
        /// Empties path, deleting every subdirectory and file, but leaves the directory itself in
        /// place.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            DeleteDirectory(path, new List<string>());
        }
        public static void DeleteDirectory(string path, List<string> subDirectoriesToPersist, List<string> fileNamesToPersist)
        {
            foreach (var dir in Directory.EnumerateDirectories(path))
            {
                // Entries are kept only on an exact, case-sensitive string match. With path
                // "C:\Data" and d "Keep", the entry "C:\Data\Keep" survives, but "C:\Data\keep" is
                // deleted.
                if (subDirectoriesToPersist.Any(d => Path.Combine(path, d) == dir) == false)
                    Directory.Delete(dir, true);
            }
            // Files are matched the same way as folders, by exact string equality of path combined
            // with the listed name. Only top-level files are considered here.
            DeleteFilesInDirectory(path, fileNamesToPersist);
        }

        public static void DeleteDirectory(string path, List<string> subDirectoriesToPersist)
        {
            foreach (var dir in Directory.EnumerateDirectories(path))
            {
                if (subDirectoriesToPersist.Any(d => Path.Combine(path, d) == dir) == false)
                    Directory.Delete(dir, true);
            }
            DeleteFilesInDirectory(path);
        }

        public static void DeleteFilesInDirectory(string path, List<string> fileNamesToPersist)
        {
            foreach (var file in Directory.EnumerateFiles(path))
            {
                if (fileNamesToPersist.Any(f => Path.Combine(path, f) == file) == false)
                    File.Delete(file);
            }
        }

        public static void DeleteFilesInDirectory(string path)
        {
            foreach (var file in Directory.EnumerateFiles(path))
            {
                File.Delete(file);
            }
        }

        public static void DeleteFileIfExists(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Counts both files and subdirectories, and stops at the first entry found.
        /// </summary>
        public static bool IsDirectoryEmpty(string path) => Directory.EnumerateFileSystemEntries(path).Any() == false;

        /// <summary>
        /// Resolves relative paths against the current directory, strips trailing separators and
        /// upper-cases, so "c:\data\" and "C:\Data" both become "C:\DATA" for comparison.
        /// </summary>
        public static string NormalizePath(string path)
        { 
            return Path.GetFullPath(path)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                .ToUpperInvariant();
        }
        #endregion
    }
}
