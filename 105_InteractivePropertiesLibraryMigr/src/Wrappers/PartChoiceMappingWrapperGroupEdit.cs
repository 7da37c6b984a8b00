/*
 * Declares a part-choice mapping with a name field and a part-number field, each also held as a
 * SourceParameterInfo, plus a group editor that routes edits to its wrapped items. Getters read
 * through the base GetPropertyValue. Each setter stores the value through SetValue, reports the
 * change to analytics, then raises OnPropertyChanged, in that order. Validation flags one field as
 * empty only when the other field is set.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using LibraryMigrator.Contracts;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers;

public interface IPartChoiceMapping : IWrapperGroupEdit<IPartChoiceMapping>
{
    string NameFieldName { get; set; }    
    string PartNumberFieldName { get; set; }

    SourceParameterInfo NameFieldNameWrapper { get; set; }
    SourceParameterInfo PartNumberFieldNameWrapper { get; set; }
}

public class PartChoiceMappingWrapperGroupEdit : WrapperGroupEditBase<IPartChoiceMapping>, IPartChoiceMapping, IDXDataErrorInfo
{
    public PartChoiceMappingWrapperGroupEdit(IEnumerable<IPartChoiceMapping> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
        : base(wrappers, dataObjects, analyticsService)
    {
    }

    public PartChoiceMappingWrapperGroupEdit(IEnumerable<IPartChoiceMapping> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
        : base(wrappers, dataObjects, viewModel, analyticsService)
    {
    }
    
    public void NotifyPropertiesChanged()
    {

    }

    public string NameFieldName
    {
        get { return GetPropertyValue(p => p.NameFieldName); }
        set
        {
            SetValue(p => p.NameFieldName = value);
            AnalyticsReportPropertyChanged(nameof(NameFieldName));
            OnPropertyChanged(nameof(NameFieldName));
        }
    }

    public string PartNumberFieldName
    {
        get { return GetPropertyValue(p => p.PartNumberFieldName); }
        set
        {
            SetValue(p => p.PartNumberFieldName = value);
            AnalyticsReportPropertyChanged(nameof(PartNumberFieldName));
            OnPropertyChanged(nameof(PartNumberFieldName));
        }
    }

    public SourceParameterInfo NameFieldNameWrapper
    {
        get { return GetPropertyValue(p => p.NameFieldNameWrapper); }
        set
        {
            SetValue(p => p.NameFieldNameWrapper = value);
            AnalyticsReportPropertyChanged(nameof(NameFieldNameWrapper));
            OnPropertyChanged(nameof(NameFieldNameWrapper));
        }
    }

    public SourceParameterInfo PartNumberFieldNameWrapper
    {
        get { return GetPropertyValue(p => p.PartNumberFieldNameWrapper); }
        set
        {
            SetValue(p => p.PartNumberFieldNameWrapper = value);
            AnalyticsReportPropertyChanged(nameof(PartNumberFieldNameWrapper));
            OnPropertyChanged(nameof(PartNumberFieldNameWrapper));
        }
    }

    public void GetError(ErrorInfo info)
    {
    }

    /// <summary>
    /// The check reads the string properties but reports the error against the matching Wrapper
    /// property. For example, an empty NameFieldName with PartNumberFieldName "X" marks
    /// NameFieldNameWrapper. When both fields are empty or both are set, info is left untouched.
    /// </summary>
    public void GetPropertyError(string propertyName, ErrorInfo info)
    {
        if ((Utils.IsSameText(propertyName, nameof(NameFieldNameWrapper)) &&
            string.IsNullOrEmpty(NameFieldName) &&
            !string.IsNullOrEmpty(PartNumberFieldName)) ||
            (Utils.IsSameText(propertyName, nameof(PartNumberFieldNameWrapper)) &&
            string.IsNullOrEmpty(PartNumberFieldName) &&
            !string.IsNullOrEmpty(NameFieldName)))
        {
            info.ErrorType = ErrorType.Default;
            info.ErrorText = "Value cannot be empty";
        }        
    }

    /// <summary>
    /// Implements the generic interface explicitly by handing back the base Wrappers as the typed
    /// sequence.
    /// </summary>
    IEnumerable<IPartChoiceMapping> IWrapperGroupEdit<IPartChoiceMapping>.Wrappers => Wrappers;

    /// <summary>
    /// Forwards the non-generic interface's Remove to the base Remove.
    /// </summary>
    void IWrapperGroupEdit.Remove()
    {
        Remove();
    }
}
