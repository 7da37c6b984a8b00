namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Moves a property's value into the control that ControlRegistry made for it.
    /// </summary>
    public interface IControlBinder
    {
        void Reload(object propertyValue);

        void SetCaption(object value);

        bool DisplaysCaption();

        void ClearBinds();
    }
}
