/*
 * Acts as an xUnit class fixture shared by every test of a class that takes it. The constructor
 * finds the folder holding both scripts, starts each with python3 and waits for its port; Dispose
 * kills any process still running and deletes both folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace InterconnectMapper.Tests
{
    /// <summary>
    /// Starts a member's FTP server (tests/ftp_server.py) and the simulation service stand-in on
    /// free ports of 127.0.0.1, each with a folder of its own, and stops them at the end.
    /// </summary>
    public class LocalServers : IDisposable
    {
        public const string User = "member";
        public const string Password = "secret";
        /// <summary>
        /// Field initializers run before the constructor body, so folders and ports are ready when
        /// the scripts start.
        /// </summary>
        public string FtpFolder = NewFolder();
        public string SimuFolder = NewFolder();
        public int FtpPort = FreePort();
        public int SimuPort = FreePort();
        Process ftp, simu;

        public LocalServers()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            ftp = Start(Path.Combine(root, "tests", "ftp_server.py") + " " + User + " " + Password + " " + FtpFolder + " " + FtpPort, FtpPort);
            simu = Start(Path.Combine(root, "stubs", "simulation_service.py") + " --port " + SimuPort + " --folder " + SimuFolder, SimuPort);
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "INM_server_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static int FreePort()
        {
            // Port 0 makes the system choose an unused loopback port, which is released again so
            // the server can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process Start(string arguments, int port)
        {
            Process process = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Draining both redirected streams asynchronously keeps the child from blocking on a
            // full pipe.
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            // Tries up to 100 connections 100 ms apart, about ten seconds, and returns once one
            // succeeds, closing that probe connection.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return process;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("server on port " + port + " did not start: python3 " + arguments);
        }

        public void Dispose()
        {
            foreach (Process p in new[] { ftp, simu })
            {
                if (p != null && !p.HasExited) p.Kill();
            }
            Directory.Delete(FtpFolder, true);
            Directory.Delete(SimuFolder, true);
        }
    }
}
