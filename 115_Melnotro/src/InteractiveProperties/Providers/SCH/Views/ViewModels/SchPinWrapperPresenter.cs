using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    /// <summary>
    /// One row of the component's pin grid: the pin and the run styles its alternative function
    /// names are shown with. Two presenters of the same pin are equal, so a rebuilt grid keeps its
    /// selection.
    /// </summary>
    public class SchPinWrapperPresenter
    {
        public SchPinWrapperPresenter(SchPinWrapper pinWrapper, ISchStyleDataProvider styleDataProvider)
        {
            PinWrapper = pinWrapper;
            StyleDataProvider = styleDataProvider;
        }

        public SchPinWrapper PinWrapper { get; }

        public ISchStyleDataProvider StyleDataProvider { get; }

        public override bool Equals(object obj) => obj is SchPinWrapperPresenter other && Equals(PinWrapper?.WrappedObject, other.PinWrapper?.WrappedObject);

        public override int GetHashCode() => PinWrapper?.WrappedObject?.GetHashCode() ?? 0;
    }
}
