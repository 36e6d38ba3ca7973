// Stand-in for the maker's map generator programs, DataConnectionCreator.exe and
// ClassLibrary_Starter.exe, which cannot be had. One small program serves under both names. Started
// as SCPmaker starts the starter, it writes the SCP file as a plain zip that holds the send and
// receive maps under their target names. It does not read the settings file, which SCPmaker
// rewrites for the next member while this may still run.
using System.IO;
using System.IO.Compression;

namespace MapGenerator
{
    static class Program
    {
        /// <summary>
        /// The arguments end in "&lt;send&gt;-&lt;receive&gt;-plant.txt", the send map source, the
        /// receive map source, the settings file, the generator copy and the SCP file. They are
        /// taken from the end.
        /// </summary>
        static void Main(string[] args)
        {
            int n = args.Length;
            string scpFile = args[n - 1];
            string receiveSource = args[n - 4];
            string sendSource = args[n - 5];
            string[] targetNames = args[n - 6].Split('-');
            File.Delete(scpFile);
            using (ZipArchive scp = ZipFile.Open(scpFile, ZipArchiveMode.Create))
            {
                scp.CreateEntryFromFile(sendSource, targetNames[0]);
                scp.CreateEntryFromFile(receiveSource, targetNames[1]);
            }
        }
    }
}
