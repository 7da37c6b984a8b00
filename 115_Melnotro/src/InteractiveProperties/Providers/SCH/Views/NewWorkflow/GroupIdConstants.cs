/*
 * Each group is a single static GroupData, built once from a fixed Guid and its caption. Every
 * reference to a field therefore gets the same instance.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow
{
    /// <summary>
    /// The groups of the schematic properties panel; the Guid tells a group apart, so each stays
    /// unique and unchanged.
    /// </summary>
    internal static class GroupIdConstants
    {
        public static readonly GroupData General = new GroupData(new Guid("8de9bb5d-5d38-4431-b79b-10ca020a726b"), "General");

        public static readonly GroupData Location = new GroupData(new Guid("639fd301-c13e-407b-b8f8-fe8360f4b186"), "Location");

        public static readonly GroupData Properties = new GroupData(new Guid("7d626abe-c7f7-4aaf-8be0-fd1cb013592c"), "Properties");

        public static readonly GroupData Parameters = new GroupData(new Guid("70aa38cf-b5ef-456a-a778-076b70594209"), "Parameters");

        /// <summary>
        /// The captions are display text, so changing one leaves the group's identity, its Guid,
        /// the same.
        /// </summary>
        public static readonly GroupData SheetEntries = new GroupData(new Guid("fbd639ac-8265-4811-8201-00e8b5d50bdd"), "Sheet Entries");

        public static readonly GroupData PowerObjectNameMapping = new GroupData(new Guid("a2efd1be-09d2-406b-94f1-31ee0fa61301"), "Power Object Name Mapping");
    }
}
