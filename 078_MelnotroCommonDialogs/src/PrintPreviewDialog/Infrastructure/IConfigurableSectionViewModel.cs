/*
 * Describes a settings section's view model, which is itself a section, exposes its model and
 * validity, and has a generic form typing the model.
 */
using System;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// View model of an <see cref="IConfigurableSection"/>.
    /// </summary>
    public interface IConfigurableSectionViewModel : IConfigurableSection, IDisposable
    {
        IConfigurableSection Model { get; }

        bool IsValid { get; }
    }

    public interface IConfigurableSectionViewModel<out T> : IConfigurableSectionViewModel
        where T : IConfigurableSection
    {
        new T Model { get; }
    }
}
