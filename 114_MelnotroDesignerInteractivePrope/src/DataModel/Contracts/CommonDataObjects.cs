using System;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts
{
    /// <summary>
    /// Size.
    /// </summary>
    public interface ISizeDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Height.
        /// </summary>
        Int32 Height {get; set;}
        /// <summary>
        /// Width.
        /// </summary>
        Int32 Width {get; set;}
    }

    /// <summary>
    /// SchParameters.
    /// </summary>
    public interface IParametersDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Current parameters.
        /// </summary>
        SchParameterWrapperCollection Parameters {get;}
        /// <summary>
        /// Reloads parameter's collection from object.
        /// </summary>
        void ReloadParameters();

        /// <summary>
        /// Opens modal dialog box for new parameter creation.
        /// </summary>
        /// <returns>Created parameter.</returns>
        SchParameterWrapper AddParameter(string name, string value);

        /// <summary>
        /// Opens modal dialog box for editing parameter.
        /// </summary>
        /// <param name="parameter">Reference parameter.</param>
        /// <returns>Was user's changes accepted</returns>
        bool EditParameter(SchParameterWrapper parameter);

        /// <summary>
        /// Checks whether the given name has already been used for some parameter name.
        /// </summary>
        /// <param name="parameterName">Parameter name to check.</param>
        bool ExistsParameterName(string parameterName);
    }
    
    /// <summary>
    /// Fill.
    /// </summary>
    public interface IFillDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Shows whether Has Solid Fill field should be visible.
        /// </summary>
        bool ShowIsSolid {get;}
        /// <summary>
        /// Has Solid Fill.
        /// </summary>
        bool IsSolid {get; set;}

        /// <summary>
        /// Fill color.
        /// </summary>
        uint FillColor {get; set;}
    }

    /// <summary>
    /// Line style.
    /// </summary>
    public interface ILineStyleDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Line Style.
        /// </summary>
        string LineStyleName {get;}
        
        /// <summary>
        /// Specifies whether the Line Style is visible.
        /// </summary>
        bool ShowLineStyleVisible {get;}

        /// <summary>
        /// Specifies whether the line is visible.
        /// </summary>
        bool IsLineVisible {get; set;}

        /// <summary>
        /// Specifies whether the Line Width is visible.
        /// </summary>
        /// <remarks>
        /// Implemented because in CAM documents the width of lines is set to Smallest and Smallest is not visible in the schematic interface.
        /// </remarks>
        bool ShowLineWidth {get;}
        
        /// <summary>
        /// Line width.
        /// </summary>
        Rt_Schematic.TSize LineWidth {get; set;}

        /// <summary>
        /// Line color.
        /// </summary>
        uint LineColor {get; set;}
    }

    /// <summary>
    /// Designator.
    /// </summary>
    public interface IDesignatorDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Designator.
        /// </summary>
        string Designator {get; set;}

        /// <summary>
        /// Designator visibility.
        /// </summary>
        bool DesignatorVisible {get;set;}

        /// <summary>
        /// Indicates whether the Designator Locked property can be shown.
        /// </summary>
        bool ShowDesignatorLocked {get;}

        /// <summary>
        /// Designator locked.
        /// </summary>
        bool DesignatorLocked {get; set;}
    }

    /// <summary>
    /// Is file name.
    /// </summary>
    public interface IFileNameDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// File name.
        /// </summary>
        string FileName {get; set;}

        /// <summary>
        /// File name visibility.
        /// </summary>
        bool FileNameVisible {get;set;}
        
        /// <summary>
        /// File name read only.
        /// </summary>
        bool FileNameReadOnly {get;}
    }
    
    /// <summary>
    /// Description.
    /// </summary>
    public interface IDescriptionDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Description
        /// </summary>
        string Description {get; set;}
    }

    /// <summary>
    /// Reuse Block.
    /// </summary>
    public interface IReuseBlockDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Reuse Block.
        /// </summary>
        string ReuseBlockName {get;}
    }

    /// <summary>
    /// Bus text style.
    /// </summary>
    public interface IBusTextStyleDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Bus text style.
        /// </summary>
        /// <remarks>
        /// TBusTextStyle.eNameOnly and TBusTextStyle.RangeOnly are read-only in components.
        /// Use eFull to get range and name of the bus or entry.
        /// </remarks>
        Rt_Schematic.TBusTextStyle BusTextStyle {get;set;}
    }

    /// <summary>
    /// Orientation.
    /// </summary>
    public interface IOrientationDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Orientation.
        /// </summary>
        Rt_Schematic.TRotationBy90 Orientation {get; set;}
    }

    /// <summary>
    /// Power object name mappings. Only valid in workbench integrated library documents.
    /// </summary>
    public interface IPowerObjectNameMappingDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Collection of power object name mappings. Rt_Schematic error codes are stored in
        /// ISchPowerObjectNameMap.LastNetNameMappingError
        /// </summary>
        System.Collections.Generic.IReadOnlyList<SchPowerObjectNameMap> PowerObjectsNameMaps { get; }

        /// <summary>
        /// Navigated power objects might be deleted or reloaded.
        /// This method prompt update mappings.
        /// </summary>
        void InvalidatePowerObjectsNameMaps();
    }
    
    /// <summary>
    /// Sheet entries.
    /// </summary>
    public interface ISheetEntriesDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Sheet entries
        /// </summary>
        SchSheetEntryWrapperCollection SheetEntries {get;}
    }
}
