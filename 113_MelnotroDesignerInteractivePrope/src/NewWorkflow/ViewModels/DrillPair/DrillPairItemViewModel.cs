/*
 * Wraps a drill layer pair as a combo box item. The pair's type and the positions of its two
 * layers in the board's layer stack are read once at construction and keep those values. Name is
 * read live from the pair and becomes null once ReleaseModel drops the reference. ToString returns
 * Name, so any text shown through ToString follows it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Autofac;
using DataHelper = PCB.PcbLayerHelper;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillPair;

internal class DrillPairItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public DrillPairItemViewModel(RT_PCB.IPCB_DrillLayerPair model)
    {
        this.Model = model;
        this.LayerHighNumber = model.GetState_Board().GetState_LayerStack().LayerNumberInStack(DataHelper.GetState_LowLayerV7(model));
        this.LayerLowNumber = model.GetState_Board().GetState_LayerStack().LayerNumberInStack(DataHelper.GetState_HighLayerV7(model));
        this.LayerPairType = model.GetState_DrillLayerPairType();
    }

    public RT_PCB.IPCB_DrillLayerPair Model { get; private set; }

    public string Name => this.Model?.GetState_Name();

    public int LayerHighNumber { get; }
    public int LayerLowNumber { get; }
    public RT_PCB.TDrillLayerPairType LayerPairType { get; }

    public void ReleaseModel()
    {
        this.Model = null;
    }

    public override string ToString()
    {
        return this.Name;
    }
}
