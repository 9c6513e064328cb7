/*
 * Helpers for counting lines, sizing, checking names, copying and saving files. With a backup
 * requested, SaveTextFile calls BackupFile, which adds a UTC time stamp from ToFilenameString and
 * copies through CopyFile; GetFullName resolves each name there.
 */
using System;
using System.IO;
using System.Reflection;

namespace DotNet.Utils.SystemExt
{
    public static class FileHandling
    {
        public static int CountLinesInFile( string fileName )
        {
            using (var sr = new StreamReader(fileName))
            {
                var i = 0;
                // A final line break adds no extra line, and an empty file gives 0.
                while (sr.ReadLine() != null)
                {
                    i++;
                }
                return i;
            }
        }

        public static long FileSize( this string fileNameAndPath )
        {
            // Null, empty or missing paths report 0, the same as an existing empty file.
            if (
                !String.IsNullOrEmpty(fileNameAndPath) &&
                File.Exists(fileNameAndPath)
            )
            {
                var info = new FileInfo(fileNameAndPath);
                return info.Length;
            }

            return 0;
        }

        public static bool IsFileNameValid(string fileName, string directory = ".")
        {
            // A valid name is non-empty, has none of the characters the platform forbids in file
            // names, and is not yet taken in directory, which defaults to the working directory.
            var isValid = !string.IsNullOrEmpty(fileName) &&
                          fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                          !File.Exists(Path.Combine(directory, fileName));

            return isValid;
        }

        public static void BackupFile( string fileName )
        {
            // Millisecond stamps keep backups of one file apart; File.Copy does not overwrite, so
            // a name clash throws.
            var backupFileName = fileName + "." + ToFilenameString(DateTime.UtcNow) + ".bak";
            CopyFile( fileName, backupFileName);
        }

        public static void CopyFile(string oldFileName, string newFileName)
        {
            File.Copy(GetFullName(oldFileName), GetFullName(newFileName));
        }

        public static string GetFullName(string filename)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var assemblyPath = Path.GetDirectoryName(assembly.Location);
            // Path.Combine returns a rooted filename unchanged, so only relative names land in the
            // assembly's folder.
            return Path.Combine(assemblyPath, filename);
        }

        public static string ToFilenameString(this DateTime dateTime)
        {
            // Gives yy-MM-dd_HH-mm-ss-fff, so 7 ms becomes 007; Substring(2,2) needs a year of at
            // least four digits.
            return dateTime.Year.ToString().Substring(2,2)       + "-" +
                   dateTime.Month.ToString().PadLeft(2, '0')     + "-" +
                   dateTime.Day.ToString().PadLeft(2, '0')       + "_" +
                   dateTime.Hour.ToString().PadLeft(2, '0')      + "-" +
                   dateTime.Minute.ToString().PadLeft(2, '0')    + "-" +
                   dateTime.Second.ToString().PadLeft(2, '0')    + "-" +
                   dateTime.Millisecond.ToString().PadLeft(3, '0') ;
        }

        public static void SaveTextFile( string filename, string text, bool backupOldFile = false )
        {
            // The backup runs before the write, so the old contents are copied first; a file that
            // does not exist yet has none. A relative name resolves against the working directory,
            // as for the write. If the copy throws, nothing is written.
            if (backupOldFile && File.Exists(filename)) BackupFile(Path.GetFullPath(filename));
            File.WriteAllText(filename, text);
        }
    }
}
