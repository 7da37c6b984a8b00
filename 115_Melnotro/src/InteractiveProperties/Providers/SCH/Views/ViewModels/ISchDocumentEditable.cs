/*
 * Internal contract that reports whether the underlying schematic document may be edited.
 */
namespace InteractiveProperties.Providers.SCH.Views.ViewModels;

internal interface ISchDocumentEditable
{
    bool IsDocumentEditable { get; }
}
