/*
 * Signature of progress handlers: the sender and the counts reached.
 */
namespace SDKImporter.Common
{
    internal delegate void ProgressDelegate(object sender, ProgressEventArgs e);
}
