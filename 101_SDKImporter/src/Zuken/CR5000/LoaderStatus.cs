/*
 * Enumerates loader states; Waiting, listed first, has value zero and is the default.
 */
using System.Windows.Forms;

namespace SDKImporter.Zuken.CR5000
{
    internal enum LoaderStatus
    {
        Waiting,
        Busy,
        Error,
        Cancelled,
        Succeed
    }
}
