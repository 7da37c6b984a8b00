/*
 * Controls the barcode type of selected barcode text objects, offering three UI choices (Linear,
 * QR code, Data Matrix) that map to and from the internal TBarcodeKind. The getter maps the first
 * object's kind to a UI choice. The setter first checks that Data Matrix can encode the text, then
 * writes through the shared update strategy, reports the change to analytics, and notifies both
 * itself and the dependent symbology, size, render and border properties. The property is visible
 * only when every text object is a barcode and the PCB helper allows these properties.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TextQrMode;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Linq;
using RT_PCB;

using PcbDataModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using PcbDataModel;

    // ReSharper disable once InconsistentNaming
    internal class TextQrModeViewModel : PropertyViewModelBase<PcbTextDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Kept so the setter can read CurrentScope when reporting analytics.
        /// </summary>
        private readonly PcbPropertiesSharedData propertiesSharedData;
        public ObservableCollectionEx<TextQrModeItemViewModel> Modes { get; } = new ObservableCollectionEx<TextQrModeItemViewModel>();
        public TextQrModeViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, IAnalyticsService analyticsService, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.analyticsService = analyticsService;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;

            Modes.Add(new TextQrModeItemViewModel(BarCodeKind.Linear, Resources.Text_Linear, this));
            Modes.Add(new TextQrModeItemViewModel(BarCodeKind.QRCode, Resources.Text_QRCode, this));
            Modes.Add(new TextQrModeItemViewModel(BarCodeKind.DataMatrix, Resources.Text_DataMatrix, this));
        }


        public bool ModeIsDefined => GetIsPropertyValueDefined(text => text.BarCodeKind);

        public TextQrModeItemViewModel SelectedMode
        {
            get
            {
                var pcbMode = GetFromFirstObjectChecked(f => f.BarCodeKind);
                // MapToUiBarCodeKind always returns one of the three kinds added in the
                // constructor, so First finds a match; for example, Code128 maps to Linear.
                return Modes.First(mode => mode.BarCodeKind == MapToUiBarCodeKind(pcbMode));
            }
            set
            {
                if (value.BarCodeKind == BarCodeKind.DataMatrix)
                {
                    // On failure a warning is shown and the setter returns before anything is
                    // written or notified.
                    if (!IsValidDataMatrixString())
                    {
                        DXP.Utils.ShowWarning(Resources.Text_CannotConvertToDataMatrix, string.Empty);

                        return;
                    }
                }

                // Linear is always written as Code39, so a Code128 object set to Linear becomes
                // Code39.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeKind = MapToInternalBarCodeKind(value.BarCodeKind), PropertyId, "PcbBarCodeKind");
                analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope, AnalyticsConstants.GetAnalyticStringWithValue("PcbBarCodeKind", AnalyticsConstants.BarCodeKindValues[value.BarCodeKind]));
                RaisePropertyChanged(nameof(SelectedMode));
                // Dependent properties are notified after this property's own change notification.
                InvokeNotifyDependentProperties();
            }
        }

        protected override bool IsVisibleOverride()
        {
            // All is true for an empty list, so with no objects the result rests on the helper
            // alone.
            return DataObjectsChecked.All(text => text.TextKind == TTextKind.eText_Barcode) && PcbHelper.CanShowQrModeProperties();
        }

        public override string PropAutomationId => "TextQrMode";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// Dependents are identified by the GUIDs of their view model types; the array is static
        /// and shared by all instances.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = { typeof(TextSymbologyModeViewModel).GUID, typeof(TextQrSizeModeViewModel).GUID, typeof(TextRenderModeViewModel).GUID, typeof(TextBorderModeViewModel).GUID};
        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Text_Type;
            yield return Resources.Text_Linear;
            yield return Resources.Text_QRCode;
            yield return Resources.Text_DataMatrix;
        }

        /// <summary>
        /// Unrecognised internal kinds are shown as QR code, while unrecognised UI kinds map to
        /// Code39 in MapToInternalBarCodeKind.
        /// </summary>
        private BarCodeKind MapToUiBarCodeKind(TBarcodeKind barcodeKind) => barcodeKind switch
        {
            TBarcodeKind.eBarcodeKind_Code128 => BarCodeKind.Linear,
            TBarcodeKind.eBarcodeKind_Code39 => BarCodeKind.Linear,
            TBarcodeKind.eBarcodeKind_QRcode => BarCodeKind.QRCode,
            TBarcodeKind.eBarcodeKind_DataMatrix => BarCodeKind.DataMatrix,
            _ => BarCodeKind.QRCode
        };

        /// <summary>
        /// The mapping does not round-trip: Code128 is shown as Linear, and writing Linear stores
        /// Code39.
        /// </summary>
        private TBarcodeKind MapToInternalBarCodeKind(BarCodeKind barcodeKind) => barcodeKind switch
        {
            BarCodeKind.Linear => TBarcodeKind.eBarcodeKind_Code39,
            BarCodeKind.QRCode => TBarcodeKind.eBarcodeKind_QRcode,
            BarCodeKind.DataMatrix => TBarcodeKind.eBarcodeKind_DataMatrix,
            _ =>TBarcodeKind.eBarcodeKind_Code39
        };

        /// <summary>
        /// Only the first object's text is checked, against the graphic code generator of that
        /// object's board.
        /// </summary>
        private bool IsValidDataMatrixString()
        {
            // When the board is not an IPCB_Board4, the check returns false and Data Matrix is
            // refused.
            if (FirstObjectUnchecked is { Board: PCBInterfaces.IPCB_Board4 ipcbBoard4 })
            {
                return ipcbBoard4.GetState_GraphicCodeGenerator().IsValidDataMatrixString(FirstObjectUnchecked.Text);
            }

            return false;
        }
    }


    // ReSharper disable once InconsistentNaming
    internal class TextQrModeItemViewModel :NotifyPropertyChangedBase
    {
        /// <summary>
        /// Holds one choice: its kind, its display label and the owning view model; ToString
        /// returns the label.
        /// </summary>
        public TextQrModeItemViewModel(BarCodeKind barCodeKind, string name, TextQrModeViewModel owner)
        {
            BarCodeKind = barCodeKind;
            Name = name;
            Owner = owner;
        }

        public BarCodeKind BarCodeKind { get; }
        public string Name { get; }

        public TextQrModeViewModel Owner { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
