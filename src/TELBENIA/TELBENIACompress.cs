/*
 * Packs a directory tree into one gzip file and unpacks it again. Compress walks the tree, loads
 * every file into a SerializeFileInfo holding its name, bytes and relative folder,
 * binary-serializes the whole list into memory, then gzips that stream to disk. DeCompress runs
 * the reverse path: it gunzips into memory, deserializes with a binder that admits only the list
 * types, checks each folder path, then recreates folders and writes files under the target
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELBENIA
{
    public class TELBENIACompress
    {
        public static void Compress(string dirPath, string fileName)
        {
            List<SerializeFileInfo> serializeFileList = new List<SerializeFileInfo>();

            // A null subPath starts at the root; nested files are gathered into one flat list,
            // each carrying its own folder.
            SetSerializeFileInfo(dirPath,null,serializeFileList);

            IFormatter formatter = new BinaryFormatter();

            using (Stream stream = new MemoryStream())
            {
                formatter.Serialize(stream, serializeFileList);
                // Serialize leaves the position at the end, so without rewinding,
                // CreateCompressFile would read nothing and write an empty archive.
                stream.Position = 0;
                CreateCompressFile(stream, fileName);
            }
        }

        public static void DeCompress(string fileName, string dirPath)
        {
            using (Stream inStream = File.OpenRead(fileName))
            {
                using (Stream ms = new MemoryStream())
                {
                    using (GZipStream gzipStream = new GZipStream(inStream,
                     CompressionMode.Decompress, true))
                    {
                        byte[] tmpBytes = new byte[4096];
                        int i;
                        while ((i = gzipStream.Read(tmpBytes, 0, tmpBytes.Length)) != 0)
                        {
                            ms.Write(tmpBytes, 0, i);
                        }
                    }
                    ms.Flush();
                    // The whole payload is buffered and rewound so that deserialization reads from
                    // the first byte.
                    ms.Position = 0;
                    DeSerializeFiles(ms, dirPath);
                }
            }
        }

        /// <summary>
        /// 反序列化文件
        /// </summary>
        private static void DeSerializeFiles(Stream s, string dirPath)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Any type name other than SerializeFileInfo, its array or its list makes
            // deserialization throw, so a package cannot instantiate other types.
            formatter.Binder = new SerializeFileInfoBinder();

            List<SerializeFileInfo> sfiles = (List<SerializeFileInfo>)formatter.Deserialize(s);

            foreach (SerializeFileInfo sfi in sfiles)
            {
                // This check runs before any folder is created, so a bad entry stops the loop
                // without writing outside dirPath through that entry.
                if (!IsRelativeSubPath(sfi.FilePath))
                {
                    throw new InvalidDataException("Invalid folder path in package: " + sfi.FilePath);
                }
                if (!Directory.Exists(dirPath + sfi.FilePath))
                {
                    Directory.CreateDirectory(dirPath + sfi.FilePath);
                }
                // Parts are joined by plain concatenation, so dirPath needs a trailing separator.
                // Path.GetFileName drops any folder part stored in the name.
                string _FileName = dirPath + sfi.FilePath + Path.GetFileName(sfi.FileName);
                FileStream outFile = new FileStream(_FileName, FileMode.Create, FileAccess.Write);
                using (outFile)
                {
                    outFile.Write(sfi.FileBuffer, 0, sfi.FileBuffer.Length);
                    outFile.Close();
                }
            }
        }

        private static bool IsRelativeSubPath(string path)
        {
            // Empty or null means a file at the top level of the package.
            if (string.IsNullOrEmpty(path))
            {
                return true;
            }
            if (Path.IsPathRooted(path) || path.IndexOf(':') >= 0)
            {
                return false;
            }
            foreach (string part in path.Split('/', '\\'))
            {
                string trimmed = part.Trim();
                // Rejects segments made only of dots and longer than one character; for "a/../",
                // ".." fails, while "./" and "a.b/" pass.
                if (trimmed.Length > 1 && trimmed.Trim('.').Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 创建压缩文件
        /// </summary>
        private static void CreateCompressFile(Stream source, string destinationName)
        {
            using (Stream destination = new FileStream(destinationName, FileMode.Create, FileAccess.Write))
            {

                using (GZipStream gzip = new GZipStream(destination, CompressionMode.Compress))
                {
                    byte[] buffer = new byte[4096];
                    int numberBytes;
                    while ((numberBytes = source.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        gzip.Write(buffer, 0, numberBytes);
                    }
                }
            }
        }

        /// <summary>
        /// 组装序列化文件对象
        /// </summary>
        private static void SetSerializeFileInfo(string dirpath, string subPath, List<SerializeFileInfo> sfiles)
        {
            // Folder paths always end with "/": "docs" becomes "docs/", and its child "img" is
            // passed as "docs/img", becoming "docs/img/".
            subPath = string.IsNullOrEmpty(subPath) ? "" : subPath + "/";
            DirectoryInfo directory = new DirectoryInfo(dirpath + subPath);

            foreach (var f in directory.GetFileSystemInfos())
            {
                if(f is FileInfo)
                {
                    // Each file is read whole into memory, so the package size is bounded by
                    // available memory.
                    byte[] tmpBuffer = File.ReadAllBytes(dirpath + subPath + f.Name);
                    SerializeFileInfo sfInfo = new SerializeFileInfo(f.Name, tmpBuffer, subPath);
                    sfiles.Add(sfInfo);
                }
                else if(f is DirectoryInfo)
                {
                    SetSerializeFileInfo(dirpath, subPath + f.Name, sfiles);
                }
            }
        }

        private sealed class SerializeFileInfoBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                string itemName = typeof(SerializeFileInfo).FullName;
                if (typeName == itemName)
                {
                    return typeof(SerializeFileInfo);
                }
                // A serialized List stores its items as an array, so the array type must be bound
                // too.
                if (typeName == itemName + "[]")
                {
                    return typeof(SerializeFileInfo[]);
                }
                // Generic names are assembly-qualified, so only the prefix up to the item's full
                // name is compared.
                if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[" + itemName + ",", StringComparison.Ordinal))
                {
                    return typeof(List<SerializeFileInfo>);
                }
                throw new SerializationException("Unexpected type in package: " + typeName);
            }
        }

        /// <summary>
        /// FilePath is "" for top-level files, otherwise a relative path ending in "/".
        /// </summary>
        [Serializable]
        private class SerializeFileInfo
        {
            private string fileName;
            private byte[] fileBuffer;
            private string filePath;

            public SerializeFileInfo(string name, byte[] buffer, string path)
            {
                fileName = name;
                fileBuffer = buffer;
                filePath = path;
            }

            public string FileName { get { return fileName; } }
            public byte[] FileBuffer { get { return fileBuffer; } }
            public string FilePath { get { return filePath; } }

        }

    }
}
