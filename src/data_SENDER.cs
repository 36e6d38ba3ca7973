/*
 * Holds one SENDER entry of six text fields: address, data type, endianness, factor/offset, source
 * and comment. parse builds an entry from a whitespace-separated line, and Write turns it back
 * into the same layout, so the two round-trip. CheckValidity records per-field validity and error
 * messages. Value_hex and Value_show read live bytes from the UDP receiver's data for the member
 * picked in the main window's selector, starting 22 bytes into the buffer plus the entry's
 * address.
 */
using System.Collections.Generic;
using System.Linq;

namespace InterconnectMapper
{
    public class data_SENDER : data_base
    {
        #region variables and getsetters
        dataElement address;
        dataElement datatype;
        dataElement endianness;
        dataElement factorOffset;
        dataElement source;
        dataElement comment;
        public dataElement Address { get { return address; } set { address = value; } }
        public dataElement Datatype { get { return datatype; } set { datatype = value; } }
        public dataElement Endianness { get { return endianness; } set { endianness = value; } }
        public dataElement FactorOffset { get { return factorOffset; } set { factorOffset = value; } }
        public dataElement Source { get { return source; } set { source = value; } }
        public dataElement Comment { get { return comment; } set { comment = value; } }


        /// <summary>
        /// Returns "" when no member is selected or nothing has been received for it, otherwise the
        /// hex of the bytes at offset 22 + Address, 4 bytes wide or 2.
        /// </summary>
        public string Value_hex
        {
            get
            {
                int index = Plant.TheMainWindow.Visu_Memberselector.SelectedIndex;
                if (index < 0) return "";

                Member member = (Member)Plant.Members[index];
                byte[] data = Plant.TheUDPReceiver.AllReceivedData[member.Id].Data;
                if (data == null) return "";

                // if it is neither boolean or word (returns false), make 4 character (32 bit) otherwise 2 (16bit)
                return Helpers.BytesAsHex(data, 22 + Address.value_asInt, Helpers.isNotWord(Datatype.value) ? 4 : 2);
            }
        }

        /// <summary>
        /// Decodes the same bytes as Value_hex into a readable number, or "?" when there is no
        /// selection or no data.
        /// </summary>
        public string Value_show
        {
            get
            {
                int index = Plant.TheMainWindow.Visu_Memberselector.SelectedIndex;
                if (index < 0) return "?";

                Member member = (Member)Plant.Members[index];
                byte[] dataReceived = Plant.TheUDPReceiver.AllReceivedData[member.Id].Data;
                if (dataReceived == null) return "?";

                // The buffer is 4 bytes even for 16-bit types, so the unused high bytes stay zero.
                byte[] data = new byte[4];
                int length = Helpers.isNotWord(Datatype.value) ? 4 : 2; // if it is neither boolean or word (returns false), make 4 character (32 bit) otherwise 2 (16bit)

                // Both branches leave data[0] as the least significant byte. For "BIG" the copy
                // runs backwards: with UINT at address 4 and bytes 0x12,0x34 at offsets 26,27,
                // data[0]=0x34 and data[1]=0x12, giving 0x1234 = 4660.
                if (Endianness.value == "BIG")
                    for (int i = 0; i < length; i++)
                        data[i] = dataReceived[22 + Address.value_asInt + length - i - 1];
                else
                    for (int i = 0; i < length; i++)
                        data[i] = dataReceived[22 + Address.value_asInt + i];

                string output = "";
                // Values are assembled little-endian from the reordered buffer. A data type not
                // listed here yields an empty string.
                switch (Datatype.value)
                {
                    case "UINT": // 16-bit unsigned
                        output = ((ushort)(data[0] + (data[1] << 8))).ToString();
                        break;
                    case "INT": // 16-bit signed
                        output = ((short)(data[0] + (data[1] << 8))).ToString();
                        break;
                    case "UDINT": // 32-bit unsigned / DWORD
                        output = ((uint)(data[0] + (data[1] << 8) + (data[2] << 16) + (data[3] << 24))).ToString();
                        break;
                    case "DINT": // 32-bit signed
                        output = ((int)(data[0] + (data[1] << 8) + (data[2] << 16) + (data[3] << 24))).ToString();
                        break;
                    case "REAL":
                        // Reads the 4 bytes in the machine's byte order, which on little-endian
                        // hosts matches the ordering built above.
                        output = System.BitConverter.ToSingle(data, 0).ToString();
                        break;

                }
                return output;
            }
        }
        #endregion

        #region constructors & destructors
        /// <summary>
        /// Defaults for a fresh entry; parse also starts from these before replacing each field.
        /// </summary>
        public data_SENDER() : base()
        {
            address = new dataElement("4", "%RW%");
            datatype = new dataElement("UINT", "%R%");
            endianness = new dataElement("BIG", "%R%");
            factorOffset = new dataElement("0/0", "%R%");
            source = new dataElement("ExampleSender", "%R8%");
            comment = new dataElement("", "%R%");
        }
        #endregion

        #region parsing
        /// <summary>
        /// Returns an error text, or "" both on success and when the line is not a SENDER line with
        /// at least six tokens; only `valid` tells these apart. On "Invalid entry", data is left
        /// partly filled and valid stays false.
        /// </summary>
        public static string parse(string line, out data_SENDER data, out bool valid)
        {
            valid = false;
            data = new data_SENDER();

            string[] elements = line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Tokens are address, type, endianness, factor/offset and source, in that fixed order
            // after the keyword.
            if ((elements.Count() >= 6) && (elements[0] == "SENDER"))
            {
                if (dataElement.is_valid("%RW%", elements[1]))
                    data.Address = new dataElement(elements[1], "%RW%");
                else
                    return "Invalid entry";

                if (dataElement.is_valid("%R%", elements[2]))
                    data.Datatype = new dataElement(elements[2], "%R%");
                else
                    return "Invalid entry";

                if (dataElement.is_valid("%R%", elements[3]))
                    data.Endianness = new dataElement(elements[3], "%R%");
                else
                    return "Invalid entry";

                if (dataElement.is_valid("%R%", elements[4]))
                    data.FactorOffset = new dataElement(elements[4], "%R%");
                else
                    return "Invalid entry";

                // Source is tried against four patterns in turn; the first one it matches becomes
                // its stored pattern.
                if (dataElement.is_valid("%R8%", elements[5]))
                    data.Source = new dataElement(elements[5], "%R8%");
                else if (dataElement.is_valid("%R16%", elements[5]))
                    data.Source = new dataElement(elements[5], "%R16%");
                else if (dataElement.is_valid("%R32%", elements[5]))
                    data.Source = new dataElement(elements[5], "%R32%");
                else if (dataElement.is_valid("%R64%", elements[5]))
                    data.Source = new dataElement(elements[5], "%R64%");
                else
                    return "Invalid entry";

                string comment = "";
                // A comment is looked for only when there are more than six tokens. It then takes
                // everything after the first ';' in the raw line, spaces included, but for the one
                // space that Write puts after the ';'.
                if (elements.Count() > 6)
                {
                    int firstIndex = line.IndexOf(';');
                    if (firstIndex >= 0) // comment found, store if available
                    {
                        string rest = line.Substring(firstIndex);
                        if (rest.StartsWith("; ")) comment = rest.Substring(2);
                        else if (rest.Length > 1) comment = rest.Substring(1);
                    }
                }
                // Comment is always set, to "" when none was found.
                data.Comment = new dataElement(comment, "%R%");

                valid = true;
            }
            return "";
        }
        #endregion

        #region writing
        /// <summary>
        /// The comment part is left out when empty; its " ; " separator is what parse strips back
        /// off.
        /// </summary>
        public override string Write()
        {
            string output = "SENDER " + Address.value + " " + Datatype.value + " " + Endianness.value + " " + FactorOffset.value + " " + Source.value;
            if (Comment.value != "") output += " ; " + Comment.value;
            return output;
        }

        #endregion

        #region validity checking
        /// <summary>
        /// Comment is not checked. Validity and Errorlist are replaced as a whole, not merged with
        /// earlier results.
        /// </summary>
        public override void CheckValidity()
        {
            List<string> errorList = new List<string>();
            Dictionary<string, bool> validity = new Dictionary<string, bool>();
            AddError_generic(errorList, ref validity, Address, "Address");
            AddError_generic(errorList, ref validity, Datatype, "Datatype");
            AddError_generic(errorList, ref validity, Endianness, "Endianness");
            AddError_generic(errorList, ref validity, FactorOffset, "FactorOffset");
            AddError_generic(errorList, ref validity, Source, "Source");
            // Address gets a range check on top of the generic check, with bounds 0 and 243.
            AddError_OutOfRange(errorList, ref validity, Address, "Address", 0, 243);
            Validity = validity;
            Errorlist = errorList;
        }
        #endregion
    }
}
