using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace InterconnectMapper
{
    public static class Fileparser
    {
        public static string parse_SENDER(string filename, out data_header_SENDER header, out List<data_SENDER> sends)
        {
            header = new data_header_SENDER();
            sends = new List<data_SENDER>();


            bool have_not_seen_header = true;
            using (System.IO.StreamReader file = new System.IO.StreamReader(filename))
            {
                while (!file.EndOfStream)
                {
                    string newline = file.ReadLine();

                    if (have_not_seen_header)
                    {
                        if (data_header_SENDER.parse(newline, ref header))
                        {
                            // it is header-data. Mark it as seen to prevent 
                            // it from being parsed again
                            have_not_seen_header = false;
                        }
                    }
                    else
                    {
                        // Only lines whose first word is "SENDER", as data_SENDER writes them, are
                        // passed to the sender parser, and invalid ones are dropped.
                        string[] splittedWords = newline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splittedWords.Count() == 0)
                        { continue; }
                        if (splittedWords[0] != "SENDER")
                        { continue; }
                        bool valid;
                        data_SENDER returnsender;
                        data_SENDER.parse(newline, out returnsender, out valid);
                        if (valid)
                        {
                            sends.Add(returnsender);
                        }
                    }
                }
            }
            // Always returns an empty string. Open and read errors surface as exceptions, not as
            // the message.
            return "";
        }
        public static string parse_RECEIVER(string filename, out data_header_RECEIVER header, out List<Receive_block> receiveblocks)
        {//the returned message. "" means all went well
            header = new data_header_RECEIVER();
            receiveblocks = new List<Receive_block>();


            int blockIndex = -1;

            bool have_not_seen_header = true;

            using (System.IO.StreamReader file = new System.IO.StreamReader(filename))
            {

                while (!file.EndOfStream)
                {
                    string newline = file.ReadLine();
                    if (have_not_seen_header)
                    {
                        // Lines before the header is recognised are skipped, and after that no
                        // line is checked as header again.
                        if (data_header_RECEIVER.parse(newline, ref header))
                        {
                            // it is header-data. Mark it as seen to prevent 
                            // it from being parsed again
                            have_not_seen_header = false;
                        }
                    }
                    else
                    {
                        // Splitting on spaces only, so a line that holds nothing but spaces yields
                        // an empty array and is skipped.
                        string[] splittedWords = newline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splittedWords.Count() == 0)
                        { continue; } // go one line down
                        // Each "Id" line opens a new block, and later lines in that block are
                        // applied to the last one added. A "Timeout", "Timeoutflag" or receiver
                        // line before the first "Id" indexes -1 and throws.
                        if (splittedWords[0] == "Id")
                        {
                            //that is the start of a new data-Set
                            blockIndex = blockIndex + 1;

                            Receive_block block = new Receive_block();
                            // Throws if "Id" has no number after it or the number is not an
                            // integer.
                            block._Id = Int32.Parse(splittedWords[1]);

                            receiveblocks.Add(block);
                        }
                        else if (splittedWords[0] == "Timeout")
                        {
                            // Parsed with invariant culture so a dot is always the decimal
                            // separator, whatever the machine's locale.
                            receiveblocks[blockIndex].Timeout = double.Parse(splittedWords[1], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (splittedWords[0] == "Timeoutflag")
                        {// the rest of the line, an LM timeout flag or the "0: ****" of none
                            string flag = newline.Trim().Substring("Timeoutflag".Length).Trim();
                            receiveblocks[blockIndex].Timeoutflag = new dataElement(flag, dataElement.is_valid("timeout", flag) ? "timeout" : "new_misc");
                        }
                        else if (splittedWords[0] == "W")
                        {
                        }
                        else if (splittedWords[0] == "*" && splittedWords.Count() > 1 && splittedWords[1] == "RECEIVER:")
                        {

                            bool valid;
                            data_RECEIVER ret_rec;
                            // Receive lines that fail to parse are dropped silently.
                            data_RECEIVER.parse(newline, out ret_rec, out valid);
                            if (valid)
                            {
                                receiveblocks[blockIndex].Receivers.Add(ret_rec);
                            }
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Sum of the UTF-8 byte values of the string, so a non-ASCII character adds each of its
        /// bytes. Example: "AB" gives 65 + 66 = 131. The sum is not masked and can overflow int on
        /// very long input.
        /// </summary>
        private static int calcChecksum(string a)
        {
            int sum = 0;
            foreach(byte c in Encoding.UTF8.GetBytes(a))
            {
                sum = sum + c;
            }
            return sum;
        }
        /// <summary>
        /// The checksum grows only for lines that go through here, so every output line must be
        /// written this way for the total to match the list.
        /// </summary>
        public static void writeline_withChecksum(List<string> target, ref int checksum, string s)
        {
            checksum = checksum + calcChecksum(s);
            target.Add(s);
        }

    }
}
