#region

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract
{
    /// <summary>
    /// Footprint list of a parameter set, with creation, replication, editing and copying of its
    /// footprints.
    /// </summary>
    public interface IFootprintSource : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// Collection of the footprint wrappers that the methods below act on.
        /// </summary>
        SchFootprintWrapperCollection Footprints { get; }

        /// <summary>
        /// Creates new footprint in the parameter set.
        /// </summary>
        /// <returns>Created footprint.</returns>
        Rt_Schematic.ISch_Implementation CreateNewFootprint();

        /// <summary>
        ///  Replicates footprint in the parameter set.
        /// </summary>
        /// <param name="footprintToReplicate"> Footprint to replicate.</param>
        void ReplicateFootprint(Rt_Schematic.ISch_Implementation footprintToReplicate);

        /// <summary>
        ///  Opens modal dialog box for editing footprint.
        /// </summary>
        /// <param name="wrapper">Footprint to edit.</param>
        /// <returns>Was user changes accepted?</returns>
        bool EditFootprint(ISchFootprint wrapper);

        /// <summary>
        /// Copies footprint settings from source to destination; both must be wrappers of this
        /// source.
        /// </summary>
        void CopyFootprint(ISchFootprint source, ISchFootprint destination);
    }
}
