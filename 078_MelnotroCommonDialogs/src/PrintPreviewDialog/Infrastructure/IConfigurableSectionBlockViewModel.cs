/*
 * Describes the view model of a print settings block, and a generic form that gives the block's
 * model its own type.
 */
using System;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// View model of an <see cref="IConfigurableSectionBlock"/>.
    /// </summary>
    public interface IConfigurableSectionBlockViewModel : IDisposable
    {
        string Name { get; }

        bool IsAvailable { get; }

        bool IsValid { get; }

        IConfigurableSectionBlock Model { get; }

        void Initialize();

        void Invalidate();
    }

    /// <summary>
    /// T is covariant, so a view model typed for a derived block also counts as one typed for its
    /// base.
    /// </summary>
    public interface IConfigurableSectionBlockViewModel<out T> : IConfigurableSectionBlockViewModel
        where T : IConfigurableSectionBlock
    {
        new T Model { get; }
    }
}
