// Stand-in for the string table that an obfuscated build carried. It decodes nothing and holds
// no text: every lookup answers a placeholder that names the number, so the callers run.
namespace MtTn43WiHZFsYMD38Ij
{
    public static class mnlhSIWIQef5LS8ntxt
    {
        public static string LDFOKeNyAv(int n)
        {
            return "#" + n;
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
