/*
 * Exposes a footprint library parameter's name and value for editing. Reads go straight to the
 * parameter object. Writes go through the library data object and then raise a change notification
 * using the stored property-name constants.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LibraryFootprint;

internal class LibFootprintParameterViewModel : NotifyPropertyChangedBase
{
    /// <summary>
    /// Property names kept as constants so the setters' notifications match the bound properties.
    /// </summary>
    public const string NameFieldName  = nameof(Name);
    public const string ValueFieldName = nameof(Value);

    private PcbLibraryDataObject libraryDataObject;
    private RT_PCB.IPCB_Parameter parameter;

    public LibFootprintParameterViewModel(RT_PCB.IPCB_Parameter parameter, PcbLibraryDataObject libraryDataObject)
    {
        this.libraryDataObject = libraryDataObject;
        this.parameter         = parameter;
    }

    public string Name
    {
        get => parameter?.GetName();
        set
        {
            libraryDataObject.SetParameterName(parameter, value);
            OnPropertyChanged(NameFieldName);
        }
    }

    public string Value
    {
        get => parameter?.GetValue();
        set
        {
            libraryDataObject.SetParameterValue(parameter, value);
            OnPropertyChanged(ValueFieldName);
        }
    }

    /// <summary>
    /// Drops both references; afterwards the Name and Value getters return null.
    /// </summary>
    public void ReleaseComObjects()
    {
        parameter         = null;
        libraryDataObject = null;
    }
}
