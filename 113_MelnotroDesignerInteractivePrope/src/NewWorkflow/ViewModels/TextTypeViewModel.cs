/*
 * Drives the text type property of PCB text objects: a choice between a single-line string and a
 * multiline frame, plus the content editor that goes with it. TextTypeViewModel owns the two mode
 * items and one content view model. The content is a TextParameterViewModel when any selected
 * object is a parameter, otherwise a TextFrameViewModel or a TextStringViewModel depending on the
 * selected mode. Content view models write through the owner's update strategy under the owner's
 * PropertyId, then call back into the owner to notify dependent properties. Changing the mode or
 * calling Update rebuilds the content, so the mode must always be set up before the content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xaml;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextTypeViewModel : PropertyViewModelBase<PcbTextDataObject>
{
    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// Font type, width and font height view models are identified by their type GUIDs and are
    /// notified whenever this property or its content changes.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds = { typeof(TextFontTypeViewModel).GUID, typeof(TextWidthViewModel).GUID, typeof(TextFontHeightViewModel).GUID };

    private TextTypeModeViewModel selectedMode;
    /// <summary>
    /// Created once in the constructor and reused, unlike frame and string content, which are
    /// rebuilt on each mode change.
    /// </summary>
    private TextParameterViewModel textParameterViewModel;
    /// <summary>
    /// The typed accessors below cast this with as, so any accessor that does not match the current
    /// type returns null.
    /// </summary>
    private ITextTypeContentViewModel contentViewModel;

    public Melnotro.Controls.Wpf.ObservableCollectionEx<TextTypeModeViewModel> Modes { get; } = new Melnotro.Controls.Wpf.ObservableCollectionEx<TextTypeModeViewModel>();

    public TextTypeViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        :base(dataObjects)
    {
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        // Collection change events are suppressed while the two fixed items are added.
        using (Modes.DeclareSuppressChangeEventsBlock())
        {
            Modes.Add(new TextTypeModeViewModel(false, Resources.Text_String, this));
            Modes.Add(new TextTypeModeViewModel(true, Resources.Text_Frame, this));
        }

        textParameterViewModel = new TextParameterViewModel(DataObjectsUnchecked, this, updateStrategy);
        // SetupSelectedMode must run first, because SetupSelectedContent reads selectedMode.
        SetupSelectedMode();
        SetupSelectedContent();
    }

    public override string PropAutomationId => "TextTypeMode";

    public TextStringViewModel TextStringViewModel => contentViewModel as TextStringViewModel;
    public TextFrameViewModel TextFrameViewModel => contentViewModel as TextFrameViewModel;
    public TextParameterViewModel TextParameterViewModel => contentViewModel as TextParameterViewModel;

    /// <summary>
    /// True as soon as one object is a parameter, which is the same test that makes
    /// SetupSelectedContent pick the parameter editor.
    /// </summary>
    public bool IsParameter => DataObjectsChecked.Any(text => text.IsParameter);
    public bool ModeIsDefined => GetIsPropertyValueDefined(text => text.IsMultiline);

    public TextTypeModeViewModel SelectedMode
    {
        get => selectedMode;
        set
        {
            // The field is assigned before the update because the lambda reads
            // selectedMode.IsMultiLine for each object.
            selectedMode = value;

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.IsMultiline = selectedMode.IsMultiLine,
                                         PropertyId, nameof(PcbTextDataObject.IsMultiline), true);
            // Content is rebuilt after the write, so switching from string to frame creates a new
            // TextFrameViewModel over the same objects, unless any object is a parameter.
            SetupSelectedContent();

            // The typed content accessors may now return a different object, so their bindings are
            // refreshed.
            RaisePropertyChanged(nameof(TextFrameViewModel));
            RaisePropertyChanged(nameof(TextStringViewModel));
            RaisePropertyChanged(nameof(SelectedMode));
            RaisePropertyChanged(nameof(ModeIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// The special-string form can only be opened while a single object is selected.
    /// </summary>
    public bool IsEditorAvailable => !IsMultiselect;

    public override void ReleaseDataObjects()
    {
        // The null-conditional calls release whichever of the frame or string content is currently
        // held, and only then does the owner release its own objects.
        TextFrameViewModel?.ReleaseDataObjects();
        TextStringViewModel?.ReleaseDataObjects();
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => DependentPropertyIds;

    public override void Update()
    {
        // An Update that arrives while a write under this PropertyId is in progress leaves the
        // current mode and content in place.
        if (updateStrategy.IsUpdatingProperty(PropertyId))
        {
            return;
        }

        // The mode is re-read from the objects and the content is rebuilt from it, in the same
        // order as in the constructor.
        SetupSelectedMode();
        SetupSelectedContent();
        RaisePropertyChanged(string.Empty);
    }

    public void ShowSpecialStringForm()
    {
        // Does nothing when several objects are selected.
        if (!IsEditorAvailable)
        {
            return;
        }

        // Gathers each distinct, non-null document of the checked objects to pass to the
        // special-string call.
        var documents = DataObjectsChecked.Select(text => (object)text.GetObjectDocument()).Where(document => document != null).Distinct().ToArray();

        updateStrategy.ExecuteUpdate<PcbTextDataObject>(DataObjectsUnchecked, text =>
        {
            // The update visits every object, but only the first is changed; the others return at
            // once.
            if (!(FirstObjectUnchecked.Equals(text)))
            {
                return;
            }

            // Passes the first object's current Text, the string-text attribute and the collected
            // documents.
            text.SetSpecialStringForSelectedObject(FirstObjectUnchecked.Text,
                                                   xPCBTypes.TPrimitiveAttribute.ePrimitiveAttribute_StringText,
                                                   documents);
        }, PropertyId, nameof(PcbTextDataObject.Text), true);


        // Makes the current content editor re-read Text after the call.
        contentViewModel?.UpdateText();
        InvokeNotifyDependentProperties();
    }


    /// <summary>
    /// Combines both mode names with the strings of the current content view model.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Frame or string
        return Modes.Select(text => text.Name).Concat(contentViewModel.GetSearchableStrings());
    }

    private void SetupSelectedMode()
    {
        // The mode stays null when any object is a parameter or ModeIsDefined is false. Otherwise
        // it is the item whose IsMultiLine matches the first object.
        selectedMode = DataObjectsUnchecked.All(text => !text.IsParameter) && ModeIsDefined
                       ? Modes.FirstOrDefault(text => text.IsMultiLine == FirstObjectUnchecked.IsMultiline)
                       : null;
    }

    private void SetupSelectedContent()
    {
        // Any parameter object wins and selects the shared parameter editor. Otherwise a null mode
        // falls back to the frame editor, and only a single-line mode gets the string editor.
        contentViewModel = DataObjectsUnchecked.Any(text => text.IsParameter)
                               ? textParameterViewModel
                               : selectedMode == null || selectedMode.IsMultiLine
                                   ? new TextFrameViewModel(DataObjectsUnchecked, this, updateStrategy)
                                   : new TextStringViewModel(DataObjectsUnchecked, this, updateStrategy);
    }
}

/// <summary>
/// Edits frame text on all objects and offers a list of special strings that can be appended to it.
/// </summary>
internal class TextFrameViewModel : ViewModelBase<PcbTextDataObject>, ITextTypeContentViewModel
{
    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// Backs IsOpenSpecialStrings; AddSpecialStringAction sets it back to false after inserting.
    /// </summary>
    private bool isOpenSpecialStrings;

    public Melnotro.Controls.Wpf.ObservableCollectionEx<string> SpecialStrings { get; } = new Melnotro.Controls.Wpf.ObservableCollectionEx<string>();

    public TextFrameViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, TextTypeViewModel owner, IUpdateStrategy updateStrategy)
        :base(dataObjects)
    {
        Owner = owner;
        this.updateStrategy = updateStrategy;

        AddSpecialStringCommand = new RelayCommand<string>(AddSpecialStringAction);
        ShowSpecialStringFormCommand = new SimpleCommand(() => Owner?.ShowSpecialStringForm());
        using (SpecialStrings.DeclareSuppressChangeEventsBlock())
        {
            // The list is read only from the board of the first object, so dataObjects must not be
            // empty.
            foreach (var specialString in PcbHelper.GetSpecialStrings(dataObjects[0].GetBoard()))
            {
                SpecialStrings.Add(specialString);
            }
        }
    }
    /// <summary>
    /// Within this class, only AddSpecialStringAction sets this, and it sets it to true.
    /// </summary>
    public bool SpecialStringAdded { get; set; }
    public ICommand AddSpecialStringCommand { get; }
    public ICommand ShowSpecialStringFormCommand { get; }

    public bool TextIsDefined => GetIsPropertyValueDefined(text => text.Text);

    public string Text
    {
        get => GetFromFirstObjectChecked(f => f.Text);
        set
        {
            // Writes under the owner's PropertyId, which is the same id that Owner.Update checks
            // with IsUpdatingProperty.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.Text = value, Owner.PropertyId, nameof(PcbTextDataObject.Text), true);
            RaisePropertyChanged(nameof(Text));
            RaisePropertyChanged(nameof(TextIsDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public bool IsOpenSpecialStrings
    {
        get => isOpenSpecialStrings;
        set => Set(ref isOpenSpecialStrings, value);
    }

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public void UpdateText()
    {
        RaisePropertyChanged(nameof(Text));
    }

    public IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Text;
        // The current text is yielded too, so the value itself counts as a search match.
        yield return Text;
    }

    public TextTypeViewModel Owner { get; }

    private void AddSpecialStringAction(string specialString)
    {
        // A null or empty choice is ignored.
        if (string.IsNullOrEmpty(specialString))
        {
            return;
        }

        // Wraps the name in single quotes, so Name becomes 'Name'.
        specialString = FormatSpecialString(specialString);
        SpecialStringAdded = true;
        // Goes through the Text setter, so the write reaches all objects and raises its notices.
        // Empty text is replaced by the quoted string; otherwise the string is appended, so abc
        // plus 'X' gives abc'X'.
        Text = string.IsNullOrEmpty(Text)
                   ? specialString
                   : Text.Insert(Text.Length, specialString);
        IsOpenSpecialStrings = false;
    }

    private string FormatSpecialString(string specialString)
    {
        return $"'{specialString}'";
    }
}

/// <summary>
/// Edits parameter text and its ShowText flag, and refuses text that fails DataMatrix validation
/// when the first object is a DataMatrix barcode.
/// </summary>
internal class TextParameterViewModel : ViewModelBase<PcbTextDataObject>, ITextTypeContentViewModel
{
    private readonly IUpdateStrategy updateStrategy;
    public Melnotro.Controls.Wpf.ObservableCollectionEx<string> SpecialStrings { get; } = new Melnotro.Controls.Wpf.ObservableCollectionEx<string>();

    public TextParameterViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, TextTypeViewModel owner, IUpdateStrategy updateStrategy)
        :base(dataObjects)
    {
        Owner = owner;
        this.updateStrategy = updateStrategy;
        ShowSpecialStringFormCommand = new SimpleCommand(() => Owner?.ShowSpecialStringForm());
    }

    public ICommand ShowSpecialStringFormCommand { get; }
    public bool TextIsDefined => GetIsPropertyValueDefined(text => text.Text);
    public bool ShowTextIsDefined => GetIsPropertyValueDefined(text => text.ShowText);
    public bool ShowText
    {
        get => GetFromFirstObjectChecked(f => f.ShowText);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.ShowText = value, Owner.PropertyId, nameof(PcbTextDataObject.ShowText), true);
            RaisePropertyChanged(nameof(ShowText));
            RaisePropertyChanged(nameof(ShowTextIsDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    /// <summary>
    /// True only when every checked object is a parameter, whereas the owner's IsParameter needs
    /// only one.
    /// </summary>
    public bool IsAllParameter => DataObjectsChecked.All(text => text.IsParameter);

    public string Text
    {
        get => GetFromFirstObjectChecked(f => f.Text);
        set
        {
            // Rejected text shows a warning and returns before anything is written or any notice
            // is raised.
            if (IsDataMatrix() && !IsValidDataMatrixString(value))
            {
                DXP.Utils.ShowWarning(Resources.Text_CannotConvertToDataMatrix, string.Empty);
                return;
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.Text = value, Owner.PropertyId, nameof(PcbTextDataObject.Text), true);
            RaisePropertyChanged(nameof(Text));
            RaisePropertyChanged(nameof(TextIsDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public void UpdateText()
    {
        RaisePropertyChanged(nameof(Text));
    }

    public IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Text_ParameterValue;
        yield return Text;
    }

    public TextTypeViewModel Owner { get; }

    private bool IsValidDataMatrixString(string textValue)
    {
        // Validation needs an IPCB_Board4. When the first object has no such board, the string
        // counts as invalid, which blocks the write.
        if (FirstObjectUnchecked?.Board is PCBInterfaces.IPCB_Board4 pcbBoard)
        {
            return pcbBoard.GetState_GraphicCodeGenerator().IsValidDataMatrixString(textValue);
        }

        return false;
    }

    private bool IsDataMatrix()
    {
        // Only the first object decides whether the DataMatrix check applies to the whole
        // selection.
        return FirstObjectUnchecked.TextKind == RT_PCB.TTextKind.eTextKind_BarCode
            && FirstObjectUnchecked.BarCodeKind == RT_PCB.TBarcodeKind.eBarCodeKind_DataMatrix;
    }
}
