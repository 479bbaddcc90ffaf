/*
 * Tests TELBENIACompress. A round trip through a temporary folder must keep nested subfolders.
 * DeCompress must reject a package whose entry path climbs out of the target folder, or whose
 * content is not the expected list type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TELBENIA;
using Xunit;

namespace CyvaTor.Tests
{
    public class TELBENIATests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test works in its own folder, named
        /// by a fresh GUID.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "telbenia-" + Guid.NewGuid().ToString("N")) + "/";

        [Fact]
        public void CompressAndDeCompressKeepSubfolders()
        {
            Directory.CreateDirectory(dir + "in/sub/deeper");
            File.WriteAllText(dir + "in/a.txt", "a");
            File.WriteAllText(dir + "in/sub/deeper/b.txt", "b");

            TELBENIACompress.Compress(dir + "in/", dir + "p.telbenia");
            TELBENIACompress.DeCompress(dir + "p.telbenia", dir + "out/");

            Assert.Equal("a", File.ReadAllText(dir + "out/a.txt"));
            Assert.Equal("b", File.ReadAllText(dir + "out/sub/deeper/b.txt"));
        }

        /// <summary>
        /// Writes a package as Compress does, holding what is given in place of the file list.
        /// </summary>
        private string Package(object content)
        {
            // The package is a BinaryFormatter graph inside gzip, so any object can be written
            // where DeCompress expects its file list.
            Directory.CreateDirectory(dir);
            using (FileStream file = File.Create(dir + "p.telbenia"))
            using (GZipStream gzip = new GZipStream(file, CompressionMode.Compress))
                new BinaryFormatter().Serialize(gzip, content);
            return dir + "p.telbenia";
        }

        [Fact]
        public void DeCompressRefusesPathsThatClimbOutAndOtherTypes()
        {
            // SerializeFileInfo is a private nested type, so the list is built by reflection, with
            // ../ as the entry's third constructor argument.
            Type info = typeof(TELBENIACompress).GetNestedType("SerializeFileInfo", System.Reflection.BindingFlags.NonPublic);
            Type list = typeof(List<>).MakeGenericType(info);
            System.Collections.IList files = (System.Collections.IList)Activator.CreateInstance(list);
            files.Add(Activator.CreateInstance(info, new object[] { "x.txt", new byte[] { 1 }, "../" }));

            Assert.Throws<InvalidDataException>(() => TELBENIACompress.DeCompress(Package(files), dir + "out/"));
            // Checks that nothing was written one level above out/, where the ../ entry would
            // land.
            Assert.False(File.Exists(dir + "x.txt"));
            Assert.Throws<SerializationException>(() => TELBENIACompress.DeCompress(Package(new List<string> { "x" }), dir + "out/"));
        }
    }
}
