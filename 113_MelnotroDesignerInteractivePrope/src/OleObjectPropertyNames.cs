namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Names of the OLE object editor properties of PcbOleObjectViewModel that PcbOleObjectBehavior enables and updates.
    /// </summary>
    public static class OleObjectPropertyNames
    {
        public const string CancelChangesCommand = nameof(PcbOleObjectViewModel.CancelChangesCommand);
        public const string EditorRunning = nameof(PcbOleObjectViewModel.EditorRunning);
        public const string RunEditorCommand = nameof(PcbOleObjectViewModel.RunEditorCommand);
        public const string SaveChangesCommand = nameof(PcbOleObjectViewModel.SaveChangesCommand);
    }
}
