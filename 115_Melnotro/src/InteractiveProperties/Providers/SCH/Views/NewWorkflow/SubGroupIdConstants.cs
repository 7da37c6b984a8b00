using System;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow
{
    /// <summary>
    /// The sub-groups that keep rows together inside a group.
    /// </summary>
    internal static class SubGroupIdConstants
    {
        public static readonly Guid ReuseBlock = new Guid("6b539b4f-bc5a-469c-a996-9ddfc59d8a91");

        public static readonly Guid HealthIndicator = new Guid("19be9037-5cd5-4954-8680-4ce59d18a032");
    }
}
