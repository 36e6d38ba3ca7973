/*
 * Runs SCPmaker.make on two one-line sources in a temp folder whose name contains spaces, then
 * opens the SCP file as a zip and expects both inputs under their map names, send first.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Xunit;

namespace InterconnectMapper.Tests
{
    public class SCPmakerTests
    {
        [Fact]
        public void StarterBesideTheProgramWritesBothMapsIntoTheSCPFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "INM scp " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string send = Path.Combine(folder, "send_source.txt");
            string receive = Path.Combine(folder, "receive_source.txt");
            File.WriteAllText(send, "SENDER: 12 UINT");
            File.WriteAllText(receive, "RECEIVER: B0 BYTE");
            string scpFile = Path.Combine(folder, "SCP_member.scp");
            string programFolder = AppDomain.CurrentDomain.BaseDirectory;

            SCPmaker.make(send, receive, "s.map", "r.map", "App", scpFile, false, programFolder, folder);

            string[] maps = null;
            // make may return before the file is complete, so this retries for about ten seconds
            // while opening fails as missing, locked or not yet a valid zip.
            for (int i = 0; i < 100 && maps == null; i++)
            {
                Thread.Sleep(100);
                try
                {
                    using (ZipArchive scp = ZipFile.OpenRead(scpFile))
                        maps = scp.Entries.Select(entry => entry.Name + ":" + new StreamReader(entry.Open()).ReadToEnd()).ToArray();
                }
                catch (Exception e) when (e is IOException || e is InvalidDataException) { }
            }
            // If no attempt succeeds maps stays null and this comparison fails.
            Assert.Equal(new[] { "s.map:SENDER: 12 UINT", "r.map:RECEIVER: B0 BYTE" }, maps);
        }
    }
}
