using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Common
{
    /// <summary>
    /// The "Reuse block" section of the component view models: the vault, revision and lifecycle
    /// state of the reuse blocks the selected components were placed from, read as the vault
    /// source section reads a component's own revision.
    /// </summary>
    public class ReusableBlockViewModel : VaultSourceViewModel
    {
        private bool isLoading;

        public ReusableBlockViewModel(IReuseBlockSource source, IColorService colorService, IVaultHelperService vaultHelperService)
            : base(new ReuseBlockRevisions(source), null, colorService, vaultHelperService)
        {
            Loaded += (sender, args) => IsReusableBlockInfoAvailable = DefinedRevision && !IsUnavailable && !IsDeleted && !IsError;
        }

        /// <summary>The reuse block's name can be placed on the document.</summary>
        public bool CanPlaceName { get; set; }

        /// <summary>The last load read the reuse block's revision from its vault.</summary>
        public bool IsReusableBlockInfoAvailable { get; set; }

        /// <summary>
        /// Set by the owner from the start of its reload until the load has run, as well as while
        /// LoadDataAsync reads the vault.
        /// </summary>
        public new bool IsLoading
        {
            get => isLoading || base.IsLoading;
            set => isLoading = value;
        }

        private sealed class ReuseBlockRevisions : IVaultSource
        {
            private readonly IReuseBlockSource source;

            public ReuseBlockRevisions(IReuseBlockSource source)
            {
                this.source = source;
            }

            public IEnumerable<IVaultItemRevision> ItemRevisions => source?.ItemRevisions;
        }
    }
}
