/*
 * MEF export attribute that registers a class as IViewModel under a contract name made of the
 * dialog or popup type name followed by "ViewModel". For example, DialogType.SplitEntries gives
 * "SplitEntriesViewModel", which is what SplitEntriesViewModel is exported under.
 */
using Melnotro.Designer.SystemDesign.Services.DialogDirector;

using System;

using System.ComponentModel.Composition;





namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    [MetadataAttribute]
    [AttributeUsageAttribute(AttributeTargets.Class)]
    public class ViewModelAttribute : ExportAttribute
    {
        public ViewModelAttribute(DialogType dialogType)
            : base(GetContractByType(dialogType), typeof(IViewModel))
        {
        }

        public ViewModelAttribute(PopupType popupType) : base(GetContractByType(popupType), typeof(IViewModel))
        {
            
        }

        /// <summary>
        /// Public so that code importing a view model can compute the same contract name from a
        /// DialogType.
        /// </summary>
        public static string GetContractByType(DialogType itemType)
        {
            return GetContractByTypeImpl(itemType.ToString());
        }

        private static string GetContractByTypeImpl(string itemType)
        {
            return $"{itemType}{"ViewModel"}";
        }

        public static string GetContractByType(PopupType itemType)
        {
            return GetContractByTypeImpl(itemType.ToString());
        }
    }
}
