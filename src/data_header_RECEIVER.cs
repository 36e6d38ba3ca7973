/*
 * Reads and writes the header block of a RECEIVER file as lines of the form "<KEY=value",
 * optionally closed by ">". A caller passes parse one line at a time with the same header object,
 * which fills the field whose key matches, and stops when parse returns true on the "<!--
 * _errors_end -->" marker. write emits the fields in the same order, ending with that marker, so
 * its output parses back to the same values, with a null text field read back as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace InterconnectMapper
{
	/// <summary>
	/// data_header_RECEIVER
	/// This is just the default header for any RECEIVER file.
	/// </summary>
	public class data_header_RECEIVER
	{
		public string Guid;
		public string protocol;
		public string version;
		public string application;
		public int handoff;
		public string release;
		public string comment;
		public string System_ID;
		public int Receiver;
		public int Receivers;

		/// <summary>
		/// The lazy group and the optional "&gt;" capture the value with or without a closing
		/// bracket: "&lt;GUID=ab&gt;" and "&lt;GUID=ab" both give "ab".
		/// </summary>
		private static Regex rx_Guid = new Regex(@"^\s*<GUID=(.*?)>?$");
		private static Regex rx_protocol = new Regex(@"^\s*<PROTOCOL=(.*?)>?$");
		private static Regex rx_version = new Regex(@"^\s*<VERSION=(.*?)>?$");
		private static Regex rx_application = new Regex(@"^\s*<APPLICATION=(.*?)>?$");
		private static Regex rx_handoff = new Regex(@"^\s*<HANDOFF=(.*?)>?$");
		private static Regex rx_release = new Regex(@"^\s*<RELEASE=(.*?)>?$");
		private static Regex rx_comment = new Regex(@"^\s*<COMMENT=(.*?)>?$");
		private static Regex rx_System_ID = new Regex(@"^\s*<SYSTEM_ID=(.*?)>?$");
		private static Regex rx_Receiver = new Regex(@"^\s*<RECEIVER=(.*?)>?$");
		private static Regex rx_Receivers = new Regex(@"^\s*<NUMBER_RECEIVERS=(.*?)>?$");
		private static Regex rx_errors_end = new Regex(@"^\s*<!-- _errors_end -->");

		/// <summary>
		/// Constructor
		/// </summary>
		public data_header_RECEIVER()
		{
		}
		

		/// <summary>
		/// Only the first matching pattern is applied; a line that matches none leaves the header
		/// unchanged and returns false.
		/// </summary>
		public static bool parse(string line, ref data_header_RECEIVER header)
		{
			bool is_read_complete = false;
			if (rx_Guid.IsMatch(line))
			{
				// Replace swaps the whole anchored line, leading spaces included, for the captured
				// value.
				header.Guid = rx_Guid.Replace(line, "$1");
			}
			else if (rx_protocol.IsMatch(line))
			{
				header.protocol = rx_protocol.Replace(line, "$1");
			}
			else if (rx_version.IsMatch(line))
			{
				header.version = rx_version.Replace(line, "$1");
			}
			else if (rx_application.IsMatch(line))
			{
				header.application = rx_application.Replace(line, "$1");
			}
			else if (rx_handoff.IsMatch(line))
			{
				// int.Parse throws on a value that is not an integer, such as "<HANDOFF=x>", and
				// the exception leaves this method; the same holds for both receiver counts.
				header.handoff = int.Parse(rx_handoff.Replace(line, "$1"));
			}
			else if (rx_release.IsMatch(line))
			{
				header.release = rx_release.Replace(line, "$1");
			}
			else if (rx_comment.IsMatch(line))
			{
				header.comment = rx_comment.Replace(line, "$1");
			}
			else if (rx_System_ID.IsMatch(line))
			{
				header.System_ID = rx_System_ID.Replace(line, "$1");
			}
			else if (rx_Receiver.IsMatch(line))
			{
				header.Receiver = int.Parse(rx_Receiver.Replace(line, "$1"));
			}
			else if (rx_Receivers.IsMatch(line))
			{
				header.Receivers = int.Parse(rx_Receivers.Replace(line, "$1"));
			}
			else if (rx_errors_end.IsMatch(line))
			{
				is_read_complete = true;
			}
			return is_read_complete;
		}

        public  List<string> write()
		{
			// These lines have no closing ">", which the parse patterns accept.
			return new List<string>()
				{
					"<GUID=" + Guid,
					"<PROTOCOL=" + protocol,
					"<VERSION=" + version,
					"<APPLICATION=" + application,
					"<HANDOFF=" + handoff.ToString(),
					"<RELEASE=" + release,
					"<COMMENT=" + comment,
					"<SYSTEM_ID=" + System_ID,
					"<RECEIVER=" + Receiver.ToString(),
					"<NUMBER_RECEIVERS=" + Receivers.ToString(),
					"<!-- _errors_end -->"
				};
		}
	}
}
