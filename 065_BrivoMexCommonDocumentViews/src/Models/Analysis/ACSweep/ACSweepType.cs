/*
 * The spacing of AC sweep points: linear, per decade or per octave.
 */
namespace BrivoMex.Common.DocumentViews.Models.Analysis.ACSweep
{
    public enum ACSweepType
    {
        Linear,
        Decade,
        Octave
    }
}
