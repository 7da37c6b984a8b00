/*
 * Lets several IParameterMapping items be edited as one. Getters read through the base
 * GetPropertyValue. Each editable setter goes through SetValue, then reports the property to
 * analytics, then raises the property change, in that order. The IsDefined flags tell whether all
 * the items agree on a value, which lets the editor tell a shared value apart from a mixed one.
 */
using LibraryMigrator.Contracts;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.Collections.Generic;
using System.Linq;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class ParameterMappingWrapperGroupEdit : WrapperGroupEditBase<IParameterMapping>, IParameterMapping
    {
        /// <summary>
        /// Each flag is recomputed on every read by IsDefinedValue over the current items.
        /// </summary>
        public bool IsDefinedSourceLibraryParameter => IsDefinedValue(p => p.SourceParameter);
        public bool IsDefinedType => IsDefinedValue(p => p.Type);

        public ParameterMappingWrapperGroupEdit(IEnumerable<IParameterMapping> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, analyticsService)
        {

        }

        public ParameterMappingWrapperGroupEdit(IEnumerable<IParameterMapping> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, viewModel, analyticsService)
        {

        }
        public void NotifyPropertiesChanged()
        {}

        #region Properties

        public string ServerParameter
        {
            get => GetPropertyValue(p => p.ServerParameter);
            set
            {
                SetValue(p => p.ServerParameter = value);
                AnalyticsReportPropertyChanged(nameof(ServerParameter));
                OnPropertyChanged(nameof(ServerParameter));
            }
        }

        public string SourceParameter
        {
            get => GetPropertyValue(p => p.SourceParameter);
            set
            {
                SetValue(p => p.SourceParameter = value);
                AnalyticsReportPropertyChanged(nameof(SourceParameter));
                OnPropertyChanged(nameof(SourceParameter));
            }
        }

        public string Type
        {
            get => GetPropertyValue(p => p.Type);
            set
            {
                SetValue(p => p.Type = value);
                AnalyticsReportPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(Type));
            }
        }

        public DataSource Source => GetPropertyValue(p => p.Source);

        public bool IsRequired => GetPropertyValue(p => p.IsRequired);

        /// <summary>
        /// When the items disagree on IsImported, the group reports true instead of reading a value
        /// from the mixed items.
        /// </summary>
        public bool IsImported => IsDefinedValue(p => p.IsImported) ? GetPropertyValue(p => p.IsImported) : true;

        public SourceParameterInfo SourceParameterWrapper
        {
            get => GetPropertyValue(p => p.SourceParameterWrapper);
            set
            {
                // The same SourceParameterInfo instance is passed to SetValue for the items.
                SetValue(p => p.SourceParameterWrapper = value);
                AnalyticsReportPropertyChanged(nameof(SourceParameterWrapper));
                OnPropertyChanged(nameof(SourceParameterWrapper));
            }
        }

        #endregion

        public void GetError(ErrorInfo info)
        {

        }

        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            // Uses the same emptiness rules as the single wrapper, applied to the values read for
            // the group. The source-parameter error is keyed on SourceParameterWrapper.
            if (Utils.IsSameText(propertyName, nameof(ServerParameter)) && string.IsNullOrEmpty(ServerParameter)
                || Utils.IsSameText(propertyName, nameof(SourceParameterWrapper)) && string.IsNullOrEmpty(SourceParameter)
                || Utils.IsSameText(propertyName, nameof(Type)) && string.IsNullOrEmpty(Type))
            {
                info.ErrorType = ErrorType.Critical;
                info.ErrorText = "Value cannot be empty";
            }
        }

        /// <summary>
        /// Returns true when Wrappers is null or holds one item. Otherwise it returns true only if
        /// the getter gives one distinct value across all items, using the default equality of
        /// TResult. Example: types "int", "int", "string" form two groups, so the result is false.
        /// An empty list gives false.
        /// </summary>
        private bool IsDefinedValue<TResult>(Func<IParameterMapping, TResult> getter)
        {
            if (Wrappers == null) return true;

            // Taken as a list once, so that counting and grouping use the same snapshot of the
            // items.
            List<IParameterMapping> wrapperList = Wrappers.ToList();
            if (wrapperList.Count == 1) return true;

            return wrapperList.GroupBy(getter).Count() == 1;
        }

        /// <summary>
        /// These explicit implementations route the interfaces' Wrappers and Remove to the base
        /// members.
        /// </summary>
        IEnumerable<IParameterMapping> IWrapperGroupEdit<IParameterMapping>.Wrappers => Wrappers;

        void IWrapperGroupEdit.Remove()
        {
            Remove();
        }
    }
}
