using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace InterconnectMapper
{
    /// <summary>
    /// Shared helpers for member addresses, Id-keyed lists (members and receive blocks), GUID
    /// checks, received data and the simulation service's model list.
    /// </summary>
    public static class Helpers
    {
        private static Regex rx_ipv4 = new Regex(@"^(\d{1,3})\.(\d{1,3})\.(\d{1,3})\.(\d{1,3})$");

        /// <summary>
        /// "ipaddr" for a dotted IPv4 address, "folder" for a rooted directory path, "" otherwise.
        /// </summary>
        public static string PathInfo(string address)
        {
            if (string.IsNullOrEmpty(address)) return "";
            Match m = rx_ipv4.Match(address);
            if (m.Success)
            {
                for (int i = 1; i <= 4; i++)
                    if (int.Parse(m.Groups[i].Value) > 255) return "";
                return "ipaddr";
            }
            if (address.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(address)) return "folder";
            return "";
        }

        /// <summary>
        /// A position outside the collection, such as the -1 of a block not found, removes nothing.
        /// </summary>
        public static void RemoveMember(ObservableCollection<object> collection, int pos)
        {
            if (pos >= 0 && pos < collection.Count) collection.RemoveAt(pos);
        }

        /// <summary>
        /// The first element whose Id equals id, with its index; null and -1 when there is none.
        /// </summary>
        public static dynamic GetElementWithCertainId(ObservableCollection<object> collection, int id, out int index)
        {
            for (index = 0; index < collection.Count; index++)
            {
                if (IdOf(collection[index]) == id) return collection[index];
            }
            index = -1;
            return null;
        }

        /// <summary>
        /// The lowest Id in 1..127 that no element holds; -1 when all are taken.
        /// </summary>
        public static int GetNextFreeId(ObservableCollection<object> collection)
        {
            List<int> existingId = collection.Select(IdOf).ToList();
            for (int i = 1; i <= 127; i++)
            {
                if (!existingId.Contains(i)) return i;
            }
            return -1;
        }

        private static int IdOf(object element)
        {
            Member member = element as Member;
            return member != null ? member.Id : ((Receive_block)element).Id;
        }

        public static string GetGUID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Swaps the element with the one before it and returns its new index; the first element
        /// and an index out of range stay where they are.
        /// </summary>
        public static int MoveMemberUp(ObservableCollection<object> collection, int index)
        {
            if (index < 1 || index >= collection.Count) return index;
            collection.Move(index, index - 1);
            return index - 1;
        }

        public static int MoveMemberDown(ObservableCollection<object> collection, int index)
        {
            if (index < 0 || index >= collection.Count - 1) return index;
            collection.Move(index, index + 1);
            return index + 1;
        }

        /// <summary>
        /// Each file holds the GUID of the map its member runs; a missing file is not ok.
        /// </summary>
        public static void DiagnoseGUIDs(string sendfile, string receivefile, string activeGuid, out string diagnosis)
        {
            diagnosis = "send GUID " + (GuidFileHolds(sendfile, activeGuid) ? "ok" : "not ok")
                + ", receive GUID " + (GuidFileHolds(receivefile, activeGuid) ? "ok" : "not ok");
        }

        private static bool GuidFileHolds(string filename, string guid)
        {
            return File.Exists(filename) && File.ReadAllText(filename).Trim() == guid;
        }

        /// <summary>
        /// Two hex digits per byte; bytes past the end of data are left out.
        /// </summary>
        public static string BytesAsHex(byte[] data, int offset, int length)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = offset; i < offset + length && i < data.Length; i++)
            {
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// True for the 32-bit types that data_SENDER.Value_show decodes from 4 bytes.
        /// </summary>
        public static bool isNotWord(string datatype)
        {
            return datatype == "UDINT" || datatype == "DINT" || datatype == "REAL";
        }

        /// <summary>
        /// The service's list is a JSON object: model -> instance -> { "send.guid", "receive.guid" }.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> ParseAPI_v1_model_list(string json)
        {
            return new JavaScriptSerializer().Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(json);
        }

        public static List<string> ModelsFromAPI_v1_model_list(Dictionary<string, Dictionary<string, Dictionary<string, string>>> models)
        {
            return models.Keys.ToList();
        }

        /// <summary>
        /// Each entry is "instance:model", the form Member.Upload_Web and the GUID check split on ':'.
        /// </summary>
        public static List<string> InstancesFromAPI_v1_model_list(string model, Dictionary<string, Dictionary<string, Dictionary<string, string>>> models)
        {
            if (string.IsNullOrEmpty(model) || !models.ContainsKey(model)) return new List<string>();
            return models[model].Keys.Select(instance => instance + ":" + model).ToList();
        }
    }
}
