/*
 * Wraps a drill layer pair as a selectable row, with an IsSelected flag that raises change
 * notifications. The layer positions in the stack and the pair type are captured at construction
 * and keep their values. Name and ToString read the pair live and return null after ReleaseModel
 * clears it.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;
using Autofac;
using DataHelper = PCB.PcbLayerHelper;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillPair;

internal class TemplateLayerPairViewModel : NotifyPropertyChangedBase
{
    private bool isSelected;

    public TemplateLayerPairViewModel(RT_PCB.IPCB_DrillLayerPair model)
    {
        this.Model = model;
        this.LayerHighNumber = model.GetState_Board().GetState_LayerStack().LayerNumberInStack(DataHelper.GetState_LowLayerV7(model));
        this.LayerLowNumber = model.GetState_Board().GetState_LayerStack().LayerNumberInStack(DataHelper.GetState_HighLayerV7(model));
        this.LayerPairType = model.GetState_DrillLayerPairType();
    }

    public bool IsSelected
    {
        get => this.isSelected;
        set => this.Set(ref this.isSelected, value);
    }

    public int LayerHighNumber { get; }
    public int LayerLowNumber  { get; }
    public RT_PCB.TDrillLayerPairType LayerPairType { get; }

    public RT_PCB.IPCB_DrillLayerPair Model { get; private set; }

    public string Name => this.Model?.GetState_Name();

    public void ReleaseModel()
    {
        this.Model = null;
    }

    public override string ToString()
    {
        return this.Name;
    }
}
