/*
 * Mirrors the transmission line corrector for via spans, except that CorrectViaSpan identifies its
 * target by ViaSpanId rather than by object and takes no force flag; an internal editor interface
 * exposes the corrector.
 */
using Melnotro.LayerStackManager.Abstractions;
using Melnotro.LayerStackManager.Implementation;
using Melnotro.LayerStackManager.Implementation.DataModel;

namespace Melnotro.LayerStackManager.Services
{
    public interface IViaSpanCorrector
    {
        void CorrectViaSpan(StackupDataModel stackupDataModel, ViaSpanId viaSpanId, ViaSpanCorrectorPreference preference);
    }

    public interface IViaSpanEditorInternal : IViaSpanEditor, IStackupEntityEditorInternal
    {
        IViaSpanCorrector ViaSpanCorrector { get; }
    }

    /// <summary>
    /// NoPreference comes first, so it is this enum's default value.
    /// </summary>
    public enum ViaSpanCorrectorPreference
    {
        NoPreference,
        KeepType,
        KeepLayers,
        KeepStartLayer,
        KeepStopLayer,
    }
}
