/*
 * Declares a corrector that takes a data model, a transmission line object, a preference and a
 * force flag, and returns nothing, plus the internal editor interface that exposes that corrector.
 */
using Melnotro.LayerStackManager.Abstractions;
using Melnotro.LayerStackManager.Implementation;
using Melnotro.LayerStackManager.Implementation.DataModel;

namespace Melnotro.LayerStackManager.Services
{
    public interface ITransmissionLineCorrector
    {
        void CorrectTransmissionLine(StackupDataModel stackupDataModel, ITransmissionLine transmissionLine, TransmissionLineCorrectorPreference preference, bool forceCorrection);
    }

    public interface ITransmissionLineEditorInternal : ITransmissionLineEditor, IStackupEntityEditorInternal
    {
        ITransmissionLineCorrector TransmissionLineCorrector { get; }
    }

    /// <summary>
    /// NoPreference is the first member, so an uninitialized preference (value 0) means
    /// NoPreference.
    /// </summary>
    public enum TransmissionLineCorrectorPreference
    {
        NoPreference,
        KeepTopRef,
        KeepBottomRef,
        ResetLayerRef
    }
}
