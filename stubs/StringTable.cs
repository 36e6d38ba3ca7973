// Stand-in for the string table that an obfuscated build carried. It decodes nothing and holds
// no text: every lookup answers a placeholder that names the number, padded to five digits
// ("#00246"), so the callers run, those that take a text's first five characters among them.
namespace MtTn43WiHZFsYMD38Ij
{
    public static class mnlhSIWIQef5LS8ntxt
    {
        public static string LDFOKeNyAv(int n)
        {
            return "#" + n.ToString("00000");
        }
    }
}

namespace Encryption
{
    /// <summary>
    /// The same table under the name data_header_SENDER uses; it hands on to the one above.
    /// </summary>
    public static class LiteralDecryptor
    {
        public static string Decrypt(int n)
        {
            return MtTn43WiHZFsYMD38Ij.mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(n);
        }
    }
}
