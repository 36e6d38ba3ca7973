// Stand-in for the licensing component, whose licence server cannot be had here. It always
// refuses: no key, setting or date makes it answer true.
using System.Windows.Forms;

namespace InterconnectMapper
{
    public static class License
    {
        public static bool VerifyLicense()
        {
            return false;
        }

        public static bool CreateLicense(IWin32Window owner)
        {
            MessageBox.Show(owner, "Licensing is refused: no licence server is available.", "Licensing");
            return false;
        }
    }
}
