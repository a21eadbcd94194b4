// Stand-in for the device's GPRS connection manager. There is no dial-up here: the network is up, so
// Setup reports a connection and ReleaseAll has nothing to release.
namespace bravaNia.Utils
{
    public class GPRSConnection
    {
        public static bool Setup(string url)
        {
            return true;
        }

        public static void ReleaseAll()
        {
        }
    }
}
