using System.Collections.Generic;
using System.IO;
using Xunit;

namespace InterconnectMapper.Tests
{
    /// <summary>
    /// xUnit builds one LocalServers for this class, passes it in here and disposes it after the
    /// last test.
    /// </summary>
    public class UploaderTests : IClassFixture<LocalServers>
    {
        LocalServers servers;

        public UploaderTests(LocalServers servers)
        {
            this.servers = servers;
        }

        private string TempFile(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void UploadedFileDownloadsUnchangedAndItsPathExists()
        {
            string source = TempFile("Id 3", "Timeout 1.5");
            string result = Path.GetTempFileName();
            string response;

            // Upload, existence check and download use the same name, and the downloaded text must
            // match the source text.
            Assert.True(Uploader.UploadFile("127.0.0.1", servers.FtpPort, "", "receive.map", source, LocalServers.User, LocalServers.Password, out response));
            Assert.True(Uploader.PathExists("127.0.0.1", servers.FtpPort, "receive.map", LocalServers.User, LocalServers.Password, out response));
            Assert.True(Uploader.DownloadFile("127.0.0.1", servers.FtpPort, "", "receive.map", result, LocalServers.User, LocalServers.Password, out response));
            Assert.Equal(File.ReadAllText(source), File.ReadAllText(result));
        }

        [Fact]
        public void MissingFileGivesFalseWithTheServersText()
        {
            string response;

            Assert.False(Uploader.DownloadFile("127.0.0.1", servers.FtpPort, "", "missing.guid", Path.GetTempFileName(), LocalServers.User, LocalServers.Password, out response));
            // On failure the out text carries the server's reply, here FTP code 550 for a file
            // that is not there.
            Assert.StartsWith("550", response);
            Assert.False(Uploader.PathExists("127.0.0.1", servers.FtpPort, "missing.guid", LocalServers.User, LocalServers.Password, out response));
            Assert.StartsWith("550", response);
        }

        [Fact]
        public void PostedMapsAreListedWithTheirGuids()
        {
            data_header_RECEIVER header = new data_header_RECEIVER { Guid = "guid-7" };
            string receivemap = TempFile(header.write().ToArray());
            string sendmap = TempFile("GUID: guid-8", "* sender data ********************************************************* {");
            string url = "http://127.0.0.1:" + servers.SimuPort + "/";

            // The last argument is the instance: modelA instance 2 gets both maps, modelB instance
            // 5 only the receive map.
            Assert.True(Uploader.PostFile_Web(url, receivemap, "r", "modelA", 2));
            Assert.True(Uploader.PostFile_Web(url, sendmap, "s", "modelA", 2));
            Assert.True(Uploader.PostFile_Web(url, receivemap, "r", "modelB", 5));

            List<string> models, instances;
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> list;
            Uploader.ModelsInSimu_Web("127.0.0.1:" + servers.SimuPort, "modelA", out models, out instances, out list);

            // models lists every posted model, while instances holds only those of modelA, the
            // model asked for, as instance:model, and list maps model, instance and file name to
            // the guid.
            Assert.Equal(new[] { "modelA", "modelB" }, models);
            Assert.Equal(new[] { "2:modelA" }, instances);
            Assert.Equal("guid-7", list["modelA"]["2"]["receive.guid"]);
            Assert.Equal("guid-8", list["modelA"]["2"]["send.guid"]);
        }

        [Fact]
        public void NoListWhenNothingListens()
        {
            List<string> models, instances;
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> list;

            // A freshly freed port has no listener, so the lists come back empty and the
            // dictionary null instead of an exception.
            Uploader.ModelsInSimu_Web("127.0.0.1:" + LocalServers.FreePort(), "modelA", out models, out instances, out list);

            Assert.Empty(models);
            Assert.Empty(instances);
            Assert.Null(list);
        }

        [Fact]
        public void LocalHostAnswersPing()
        {
            Assert.True(Uploader.PingHost("127.0.0.1"));
        }
    }
}
