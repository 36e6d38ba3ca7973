/*
 * Holds a sender header as public fields, which parse fills one text line at a time and write
 * turns back into text lines. A reader calls parse on each header line with the same instance
 * until it returns true on the title line. write emits the fields in a fixed order, with key
 * prefixes taken from LiteralDecryptor. It formats Cycle with the invariant culture, the same
 * culture parse reads it with.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Encryption;
namespace InterconnectMapper
{
  public class data_header_SENDER
  {
    /// <summary>
    /// Fields that no parsed line names keep whatever value the instance already held, which is 0
    /// or null on a new instance.
    /// </summary>
    public string Guid;
    public string protocol;
    public string version;
    public string application;
    public int handoff;
    public string release;
    public string comment;
    public string System_ID;
    public int Sender;
    public double Cycle;
    public int size_SENDER;
    /// <summary>
    /// These patterns hold no regex metacharacters, so each one matches its key text anywhere in
    /// the line, not only at the start.
    /// </summary>
    public static Regex rex_GUID = new Regex("GUID: ");
    private static Regex rex_protocol = new Regex("DataBuilderProtocol: ");
    private static Regex rex_version = new Regex("Version: ");
    private static Regex rex_application = new Regex("Application: ");
    private static Regex rex_handoff = new Regex("Handoff: ");
    private static Regex rex_release = new Regex("Release: ");
    private static Regex rex_comment = new Regex("Comment: ");
    private static Regex rex_System_ID = new Regex("SystemID: ");
    private static Regex rex_Sender = new Regex("Sender: ");
    private static Regex rex_Cycle = new Regex("SenderCycle: ");
    private static Regex rex_size_SENDER = new Regex("SenderSize: ");
    private static Regex rex_TITLE = new Regex("##TITLE");

    /// <summary>
    /// Assigns at most one field per call. header must be non-null once a key matches. The numeric
    /// keys throw from int.Parse or double.Parse when the rest of the line is not a number in
    /// range.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool parse(string line, ref data_header_SENDER header)
    {
      bool is_read_complete = false;
      // Keys are tried in this order and the first match wins, so a Comment value containing
      // "GUID: " sets Guid instead. Replace swaps every occurrence of the key for the string from
      // LiteralDecryptor.Decrypt(524), and the result becomes the field's value.
      if (data_header_SENDER.rex_GUID.IsMatch(line))
        header.Guid = data_header_SENDER.rex_GUID.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_protocol.IsMatch(line))
        header.protocol = data_header_SENDER.rex_protocol.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_version.IsMatch(line))
        header.version = data_header_SENDER.rex_version.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_application.IsMatch(line))
        header.application = data_header_SENDER.rex_application.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_handoff.IsMatch(line))
        header.handoff = int.Parse(data_header_SENDER.rex_handoff.Replace(line, LiteralDecryptor.Decrypt(524)));
      else if (data_header_SENDER.rex_release.IsMatch(line))
        header.release = data_header_SENDER.rex_release.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_comment.IsMatch(line))
        header.comment = data_header_SENDER.rex_comment.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_System_ID.IsMatch(line))
        header.System_ID = data_header_SENDER.rex_System_ID.Replace(line, LiteralDecryptor.Decrypt(524));
      else if (data_header_SENDER.rex_Sender.IsMatch(line))
        header.Sender = int.Parse(data_header_SENDER.rex_Sender.Replace(line, LiteralDecryptor.Decrypt(524)));
      else if (data_header_SENDER.rex_Cycle.IsMatch(line))
        header.Cycle = double.Parse(data_header_SENDER.rex_Cycle.Replace(line, LiteralDecryptor.Decrypt(524)), CultureInfo.InvariantCulture);
      else if (data_header_SENDER.rex_size_SENDER.IsMatch(line))
        header.size_SENDER = int.Parse(data_header_SENDER.rex_size_SENDER.Replace(line, LiteralDecryptor.Decrypt(524)));
      else if (data_header_SENDER.rex_TITLE.IsMatch(line))
        is_read_complete = true;
      // Returns true only for a line matching the title pattern; a line with no known key returns
      // false and changes nothing.
      return is_read_complete;
    }

    /// <summary>
    /// Builds a new list on each call. The int fields use the current culture through ToString,
    /// while Cycle uses the invariant one. The last entry carries no field value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<string> write() => new List<string>()
    {
      LiteralDecryptor.Decrypt(1272) + this.Guid,
      LiteralDecryptor.Decrypt(1286) + this.protocol,
      LiteralDecryptor.Decrypt(1308) + this.version,
      LiteralDecryptor.Decrypt(1328) + this.application,
      LiteralDecryptor.Decrypt(1356) + this.handoff.ToString(),
      LiteralDecryptor.Decrypt(1376) + this.release,
      LiteralDecryptor.Decrypt(1396) + this.comment,
      LiteralDecryptor.Decrypt(1416) + this.System_ID,
      LiteralDecryptor.Decrypt(2062) + this.Sender.ToString(),
      LiteralDecryptor.Decrypt(2080) + this.Cycle.ToString(CultureInfo.InvariantCulture),
      LiteralDecryptor.Decrypt(2096) + this.size_SENDER.ToString(),
      LiteralDecryptor.Decrypt(1486)
    };
  }
}
