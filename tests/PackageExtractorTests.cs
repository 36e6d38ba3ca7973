/*
 * Builds small zip packages in a private temp folder and unpacks them with
 * PackageExtractor.UnpackageAndGuts, which returns an empty string on success or an error message.
 * Afterwards the static getters report values read from Qualify_input.txt and from folder names in
 * the package, and a later refused unpack does not keep values from an earlier good one.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace InterconnectMapper.Tests
{
    public class PackageExtractorTests : IDisposable
    {
        string folder = Path.Combine(Path.GetTempPath(), "INM_tests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Arguments come in pairs of entry name and text; each call creates package.zip in the
        /// same folder.
        /// </summary>
        private string MakeZip(params string[] entriesAndTexts)
        {
            Directory.CreateDirectory(folder);
            string zip = Path.Combine(folder, "package.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                for (int i = 0; i < entriesAndTexts.Length; i += 2)
                {
                    using (StreamWriter w = new StreamWriter(archive.CreateEntry(entriesAndTexts[i]).Open()))
                        w.Write(entriesAndTexts[i + 1]);
                }
            }
            return zip;
        }

        [Fact]
        public void UnpacksAPackageAndReadsItsIdentityOrderAndVersion()
        {
            // Qualify_input.txt holds one key and value per line separated by a space, and the
            // folder name unpacked_Order42_V1_2_3 yields order 42 and version 1.2.3.
            string zip = MakeZip(
                "unpacked_config_files/Qualify_input.txt", "productFamilyDescr PF1\ndatabaseName DB1\ndeviceRevision 7\nProjectRelease R2\n",
                "unpacked_Order42_V1_2_3/readme.txt", "");
            string dest = Path.Combine(folder, "unpacked");

            Assert.Equal("", PackageExtractor.UnpackageAndGuts(zip, dest, true));
            Assert.Equal("PF1", PackageExtractor.Get_productFamilyDescr());
            Assert.Equal("R2", PackageExtractor.Get_ProjectRelease());
            Assert.Equal("42", PackageExtractor.GetOrderNumber());
            Assert.Equal("1.2.3", PackageExtractor.GetVersion());
        }

        [Fact]
        public void APackageWithoutQualifyInputIsRefused()
        {
            string zip = MakeZip("unpacked_config_files/texts/ams.txt", "1\n");

            Assert.Equal("Could not find production family, database, and/or device revision",
                PackageExtractor.UnpackageAndGuts(zip, Path.Combine(folder, "unpacked"), true));
        }

        [Fact]
        public void APackageLackingAKeyIsRefusedAfterAGoodOne()
        {
            string dest = Path.Combine(folder, "unpacked");
            Assert.Equal("", PackageExtractor.UnpackageAndGuts(MakeZip("unpacked_config_files/Qualify_input.txt",
                "productFamilyDescr PF1\ndatabaseName DB1\ndeviceRevision 7\n"), dest, true));
            // ZipFile.Open in create mode fails on an existing file, so the first package is
            // deleted before the next is made.
            File.Delete(Path.Combine(folder, "package.zip"));

            // The second package lacks deviceRevision and is refused, and the revision 7 from the
            // first does not carry over.
            Assert.NotEqual("", PackageExtractor.UnpackageAndGuts(MakeZip("unpacked_config_files/Qualify_input.txt",
                "productFamilyDescr PF2\ndatabaseName DB2\n"), dest, true));
            Assert.Equal("", PackageExtractor.Get_deviceRevision());
        }
    }
}
