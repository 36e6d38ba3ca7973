/*
 * Static helpers reach a remote device by ICMP ping, by FTP (probe a path, upload a local file,
 * download to a local file) and by HTTP (post a file, fetch and parse a model list). No state is
 * kept between calls, so they can be called in any order. Each FTP method builds its URL the same
 * way and reports through a bool plus an out Response string. Response carries the server's text
 * only when the server answers with FTP status 550 (file unavailable); any other WebException
 * yields "" and false. Exceptions of other types are not caught and reach the caller.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
    public static class Uploader
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PingHost(string IPaddress)
        {
            bool pingable = false;
            Ping pinger = null;

            try
            {
                pinger = new Ping();
                // PingException is the only exception caught below; any other exception thrown by
                // Send reaches the caller after the finally block runs.
                PingReply reply = pinger.Send(IPaddress);
                // Any status other than Success, such as a timeout, gives false.
                pingable = reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }
            finally
            {
                // The null test covers a failure before the Ping was created, so disposal runs on
                // every path that reaches it.
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }

            return pingable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PathExists(string IPaddress, int port, string Targetpath, string UserId, string Password, out string Response)
        {
            // A negative port leaves the port out, so the scheme's default applies: port 21 gives
            // ":21", port -1 gives "".
            string port_str = port >= 0 ? ":" + port.ToString() : "";

            string uri = "ftp://" + IPaddress + port_str + @"/" + Targetpath;

            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
                request.Credentials = new NetworkCredential(UserId, Password);
                // The SIZE request serves as an existence probe: a successful reply means the
                // server found the path.
                request.Method = WebRequestMethods.Ftp.GetFileSize;
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    Response = response.StatusDescription;
                    return true;
                }
            }
            catch (WebException e)
            {
                // e.Response is null when no FTP reply arrived, for example on a connection
                // failure; the method then falls through to "" and false.
                if (e.Response != null)
                {
                    FtpWebResponse r = (FtpWebResponse)e.Response;
                    // Only 550 returns the server's text with false; other statuses fall through
                    // to the empty Response below.
                    if (r.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                    {
                        Response = r.StatusDescription;
                        return false;
                    }
                }
            }
            Response = "";
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UploadFile(string IPaddress, int port, string PathOnTarget, string FilenameOnTarget, string SourceFilename, string UserId, string Password, out string Response)
        {
            string port_str = port >= 0 ? ":" + port.ToString() : "";
            string url = "ftp://" + IPaddress + port_str + @"/" + PathOnTarget + @"/" + FilenameOnTarget;

            try
            {
                // The whole source file is read into memory first; a missing or unreadable local
                // file throws an exception that is not a WebException and is not caught here.
                byte[] data = File.ReadAllBytes(SourceFilename);
                WebRequest req = WebRequest.Create(url);
                req.Method = WebRequestMethods.Ftp.UploadFile;
                req.Credentials = new NetworkCredential(UserId, Password);
                // The response is never read, so true means only that no WebException arose while
                // opening or writing the request stream.
                using (Stream reqFile = req.GetRequestStream())
                    reqFile.Write(data, 0, data.Length);

            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    FtpWebResponse r = (FtpWebResponse)e.Response;
                    if (r.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                    {
                        Response = r.StatusDescription;
                        return false;
                    }
                }
                Response = "";
                return false;
            }
            // Success leaves Response empty, unlike PathExists, which returns the server's status
            // text.
            Response = "";
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownloadFile(string IPaddress, int port, string PathOnTarget, string FilenameOnTarget, string ResultFilename, string UserId, string Password, out string Response)
        {
            string port_str = port >= 0 ? ":" + port.ToString() : "";
            string url = "ftp://" + IPaddress + port_str + @"/" + PathOnTarget + @"/" + FilenameOnTarget;

            try
            {
                WebClient request = new WebClient();
                request.Credentials = new NetworkCredential(UserId, Password);
                // The download is buffered in memory, so the local file is created only after all
                // data has arrived.
                byte[] data = request.DownloadData(url);

                // FileMode.Create overwrites an existing file at ResultFilename.
                using (FileStream outfile = new FileStream(ResultFilename, FileMode.Create, FileAccess.Write))
                {
                    outfile.Write(data, 0, data.Length);
                }
            }

            catch (WebException e)
            {
                if (e.Response != null)
                {
                    FtpWebResponse r = (FtpWebResponse)e.Response;
                    if (r.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                    {
                        Response = r.StatusDescription;
                        return false;
                    }
                }
                Response = "";
                return false;
            }
            Response = "";
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PostFile_Web(string IPaddress, string filename, string filenameWoPath, string model, int instance)
        {
            try
            {
                NameValueCollection nvc = new NameValueCollection();
                WebClient client = new WebClient();
                nvc.Add("model_type", model);
                nvc.Add("instance", instance.ToString());
                client.QueryString = nvc; // This is a WebClient object

                // IPaddress must be a complete absolute URI here, scheme included; the relative
                // "/interconnect" replaces any path of that base, and the query string from nvc is
                // appended to the request. A malformed base throws UriFormatException, which is
                // not caught.
                client.UploadFile(new System.Uri(new System.Uri(IPaddress), "/interconnect"), filename);
            }

            catch (WebException)
            {
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ModelsInSimu_Web(string IPaddress, string Model, out List<string> Models, out List<string> Instances, out Dictionary<string, Dictionary<string, Dictionary<string, string>>> apireturn)
        {
            // The outs are set first so that on a WebException the caller still gets empty lists
            // and a null apireturn.
            Models = new List<string>();
            Instances = new List<string>();
            apireturn = null;

            string uri = "http://" + IPaddress + "/interconnect/api/v1/model/list";

            try
            {
                WebRequest request = WebRequest.Create(uri);
                string data;
                using (WebResponse response = request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    data = sr.ReadToEnd();

                // The parsed dictionary is returned and also feeds both extractions; the instances
                // are filtered by Model. Exceptions from these helpers are not caught.
                apireturn = Helpers.ParseAPI_v1_model_list(data);
                Models = Helpers.ModelsFromAPI_v1_model_list(apireturn);
                Instances = Helpers.InstancesFromAPI_v1_model_list(Model, apireturn);
            }
            catch (WebException)
            {
            }
        }
    }
}
