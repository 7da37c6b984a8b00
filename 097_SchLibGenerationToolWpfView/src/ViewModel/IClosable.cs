namespace SchLibGenerationTool.ViewModel
{
    /// <summary>
    /// Closes the dialog that shows the view model, with its result.
    /// </summary>
    public interface IClosable
    {
        void Close(bool result);
    }
}
