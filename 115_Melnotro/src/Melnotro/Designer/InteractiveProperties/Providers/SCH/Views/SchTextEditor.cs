namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// The schematic text editor that a property marked with its id opens in the panel (an
    /// off-sheet connector's net name).
    /// </summary>
    public static class SchTextEditor
    {
        public const string SchTextEditorId = nameof(SchTextEditor);
    }
}
