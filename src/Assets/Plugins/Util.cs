/*
 * Extracts a zip stream into a folder. DecompressToDirectory reads the entries in order and uses
 * ReplaceFirst to strip one leading backslash from directory names. It resolves each name against
 * the full target path and uses IsWithinDirectory to skip any entry that lands outside that
 * folder. Missing parent folders are created, and file entries are copied in 2048-byte chunks.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Assets.Plugins
{
    public static class Util
    {
        public static void DecompressToDirectory(this Stream source, string targetPath)
        {
            targetPath = Path.GetFullPath(targetPath);
            using (ZipInputStream input = new ZipInputStream(source))
            {
				input.Password = "ZIP_PASSWORD_PLACEHOLDER";
				
				
                ZipEntry entry;
                while ((entry = input.GetNextEntry()) != null)
                {
                    string name = entry.Name;
                    // Removing the leading backslash keeps Path.Combine from treating the name as
                    // rooted, which would make it ignore targetPath.
                    if (entry.IsDirectory && entry.Name.StartsWith(@"\"))
                        name = entry.Name.ReplaceFirst(@"\", string.Empty);

                    // GetFullPath collapses '..' segments, so a name such as '../x' resolves above
                    // targetPath and the next check rejects it.
                    string finalPath = Path.GetFullPath(Path.Combine(targetPath, name));
                    if (!IsWithinDirectory(targetPath, finalPath))
                        continue;
                    string finalDirPath = Path.GetDirectoryName(finalPath);
                    if (!string.IsNullOrEmpty(finalDirPath) && !Directory.Exists(finalDirPath))
                        Directory.CreateDirectory(finalDirPath);

                    if (!entry.IsDirectory)
                    {
                        byte[] bytes = new byte[2048];
                        using (FileStream output = File.Create(finalPath))
                        {
                            int size;
                            // Read returns 0 at the end of the current entry, so each file
                            // receives only its own entry's bytes.
                            while ((size = input.Read(bytes, 0, bytes.Length)) > 0)
                                output.Write(bytes, 0, size);
                        }
                    }
                }
		
            }
        }

        /// <summary>
        /// An exact match with the base counts as inside. Appending a separator before the ordinal
        /// prefix test keeps a sibling such as '/data2' from matching the base '/data'.
        /// </summary>
        private static bool IsWithinDirectory(string basePath, string path)
        {
            if (string.Equals(path, basePath, StringComparison.Ordinal))
                return true;
            string prefix = basePath;
            if (!prefix.EndsWith(Path.DirectorySeparatorChar.ToString()) && !prefix.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                prefix += Path.DirectorySeparatorChar;
            return path.StartsWith(prefix, StringComparison.Ordinal);
        }

        /// <summary>
        /// Replaces only the first occurrence of oldValue at or after startAt, and returns input
        /// unchanged when there is none. For example, \a\b with oldValue \ and an empty newValue
        /// gives a\b.
        /// </summary>
        public static string ReplaceFirst(this String input, string oldValue, string newValue, int startAt = 0)
        {
            int indexOfOldValue = input.IndexOf(oldValue, startAt);
            if (indexOfOldValue < 0)
                return input;
            else
                return input.Substring(0, indexOfOldValue) + newValue + input.Substring(indexOfOldValue + oldValue.Length);
        }
    }
}
