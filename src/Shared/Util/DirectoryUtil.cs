/*
 * Copies a directory tree recursively, creating destination folders as needed.
 */
using System.IO;

namespace Shared.Util
{
    public static class DirectoryUtil
    {
        public static void CopyDirectory(string sourceDir, string destDir, bool overwrite = false)
        {
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            // Copiar todos os ficheiros
            var files = Directory.GetFiles(sourceDir);
            foreach (var file in files)
            {
                var destFile = Path.Combine(destDir, Path.GetFileName(file));
                // Without overwrite, files already at the destination are kept and skipped; with
                // it, every file is copied over, so overwrite: true on the copy only takes effect
                // when the flag is set.
                if (overwrite || !File.Exists(destFile))
                {
                    File.Copy(file, destFile, overwrite: true);
                }
            }

            // Chamar recursivamente para todas as subpastas
            var subDirs = Directory.GetDirectories(sourceDir);
            foreach (var subDir in subDirs)
            {
                var destSubDir = Path.Combine(destDir, Path.GetFileName(subDir));
                // Each subfolder is copied under the same name, with the same overwrite choice.
                CopyDirectory(subDir, destSubDir, overwrite);
            }
        }
    }
}
