/*
 * Defines an internal callback shape for progress reports: a sender plus ProgressEventArgs.
 */
namespace SDKImporter.Common
{
    internal delegate void ProgressDelegate(object sender, ProgressEventArgs e);
}
