/*
 * Extracts a RAR archive with SharpCompress into a target folder, keeping each entry's path and
 * overwriting existing files.
 */
using SharpCompress.Archives;
using SharpCompress.Archives.Rar;
using SharpCompress.Common;

namespace CyvaTor
{
    public static class RAR
    {
        /// <summary>
        /// 解压RAR文件：把 rarFile 中的每个文件连同目录解压到 unRarPath，覆盖已有文件
        /// </summary>
        /// <param name="path">工作目录（解压不需要外部程序，未使用）</param>
        public static void WinRAR(string path, string rarFile, string unRarPath)
        {
            // The using block disposes the archive, so the file is released even when an entry
            // fails.
            using (RarArchive archive = RarArchive.Open(rarFile))
            {
                foreach (RarArchiveEntry entry in archive.Entries)
                {
                    // Directory entries are skipped because ExtractFullPath creates the folders
                    // each file needs.
                    if (!entry.IsDirectory)
                    {
                        entry.WriteToDirectory(unRarPath, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                    }
                }
            }
        }
    }
}
