/*
 * Backs the variant-edit dialog. It shows details of the component a library link points at, and
 * lets the user swap that component, open it in the vault view, or confirm the choice. The
 * constructor picks the vault-backed or library-backed loader from the link. Both loaders fill
 * bindable properties, falling back to the link's own fields and a placeholder when the component
 * can't be resolved. ReplaceComponent rewrites the passed-in link from a search result and reruns
 * the matching loader. ValidateAndApply loads the linked symbol, checks pin compatibility for
 * variant parts, and closes the window with a true result.
 */
using Melnotro.Controls.Wpf;
using RT_Library;
using RT_LibraryInterface;
using RT_Workspace;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Rt_EDMS;
using Melnotro.WorkspaceManager.UI.Utils;
using DevExpress.Mvvm;
using RT_ComponentSearch;
using Rt_Schematic;

namespace Melnotro.WorkspaceManager.UI.ViewModels
{
    internal class EditComponentVariantDialogViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The link being edited; ReplaceComponent writes the chosen component straight into this
        /// object through its setters.
        /// </summary>
        private IComponentLibraryLink libraryLink;
        /// <summary>
        /// Captured once at construction; loads through it use ?. so a null server simply yields no
        /// component.
        /// </summary>
        private readonly ISch_ServerInterface schServer = SCH.GlobalVars.SchServer;
        /// <summary>
        /// The component the variant is checked against; when it is null, ValidateAndApply skips
        /// the pin check.
        /// </summary>
        private readonly ISch_Component testSchComponent;
        private ILibraryInterface libraryInterface = EDP.Utils.GetLibraryInterface();
        /// <summary>
        /// Placeholder shown for fields that can't be read when the component isn't resolved.
        /// </summary>
        private const string Unavailable = "Unavailable";

        public EditComponentVariantDialogViewModel(IComponentLibraryLink libraryLink, TVariationKind variationKind, ISch_Component testSchComponent, bool libLinkOnly)
        {
            this.libraryLink = libraryLink;
            this.testSchComponent = testSchComponent;
            // Assigned through the field, so the constructor raises no change notification for
            // VariationKind or ShowAlternatePart.
            this.variationKind = variationKind;
            IsVariationLinkOnly = libLinkOnly;

            ReplaceComponentCommand = new DelegateCommand(ReplaceComponent);
            ValidateAndApplyCommand = new RelayCommand<Melnotro.Controls.Wpf.Window>(ValidateAndApply);
            NavigateToComponentCommand = new DelegateCommand(NavigateToComponent);


            // Vault-linked links are resolved by vault and revision GUID; the others by library
            // identifier and design item ID.
            if (libraryLink.DM_IsLinkedToVault())
            {
                LoadAlternateComponentAsManagedComponent(libraryLink);
            }
            else
            {
                LoadAlternateComponentAsLibraryComponent(libraryLink);
            }

        }

        /// <summary>
        /// Fills the library-side properties from a schematic component loaded by identifier kind,
        /// library identifier and design item ID. If the link is invalid, it stops early and leaves
        /// every display property unset.
        /// </summary>
        private void LoadAlternateComponentAsLibraryComponent(IComponentLibraryLink libraryLink)
        {
            if (!ValidateComponentLink())
            {
                return;
            }

            // Null when schServer is null or the load fails; both cases go to the link-only
            // fallback.
            var schComp = schServer?.LoadComponent(libraryLink.DM_LibIdentifierKind(), libraryLink.DM_LibraryIdentifier(), libraryLink.DM_DesignItemID());
            if (schComp != null)
            {
                try
                {
                    IsManagedComponent = false;
                    DesignItemId = schComp.GetState_DesignItemId();
                    Comment = schComp.GetState_SchComment()?.GetState_Text();
                    Description = schComp.GetState_ComponentDescription();
                    SourceLibraryName = schComp.GetState_SourceLibraryName();
                    DatabaseTableName = schComp.GetState_DatabaseTableName();
                    // Keeps the visibility flag in step with the table name: a null or empty name
                    // gives false.
                    IsDatabaseTableNameVisible = !string.IsNullOrEmpty(DatabaseTableName);
                }
                finally
                {
                    // The loaded component is only read here, so it is destroyed even if one of
                    // the getters throws.
                    ISch_BasicContainer obj = schComp;
                    schServer.DestroySchObject(ref obj);
                }
            }
            else
            {
                LoadAleternateComponentFromLibraryLink();
            }

            // Fallback that uses only what the link stores; comment and description aren't on the
            // link, so they show the placeholder.
            void LoadAleternateComponentFromLibraryLink()
            {
                IsManagedComponent = false;
                DesignItemId = libraryLink.DM_DesignItemID();
                Comment = Unavailable;
                Description = Unavailable;
                SourceLibraryName = libraryLink.DM_SourceLibraryName();
                DatabaseTableName = libraryLink.DM_DatabaseTableName();
                IsDatabaseTableNameVisible = !string.IsNullOrEmpty(DatabaseTableName);
            }
        }

        /// <summary>
        /// Resolves the vault by GUID and then the revision inside it. A missing or disabled vault,
        /// or a missing revision, falls back to link data instead of leaving the properties empty.
        /// </summary>
        private void LoadAlternateComponentAsManagedComponent(IComponentLibraryLink libraryLink)
        {
            if (!ValidateComponentLink())
            {
                return;
            }

            var vault = EDP.Utils.GetVaultManager().GetInstalledVaultByGUID(libraryLink.DM_VaultGUID());
            if (vault == null || !vault.GetEnabled())
            {
                LoadAleternateComponentFromLibraryLink();
                return;
            }

            var revision = vault.ItemRevisionByGUID(libraryLink.DM_RevisionGUID());
            if (revision == null)
            {
                LoadAleternateComponentFromLibraryLink();
                return;
            }

            LoadAlternateComponentAsManagedComponent(vault, revision);

            void LoadAleternateComponentFromLibraryLink()
            {
                IsManagedComponent = true;
                RevisionHrid = libraryLink.DM_DesignItemID();
                // Alpha 0 makes the color fully transparent, so no lifecycle state color shows for
                // an unresolved revision.
                RevisionStateColor = Color.FromArgb(0, 255, 255, 255);
                RevisionName = Unavailable;
                RevisionDescription = Unavailable;
                VaultHrid = Unavailable;
            }
        }

        /// <summary>
        /// Shared by the constructor path and ReloadLibraryLinkFromManagedComponent. It repeats the
        /// vault and revision guard, so a bad input returns without touching any property.
        /// </summary>
        private void LoadAlternateComponentAsManagedComponent(IEDMS_Vault vault, IULB_ItemRevision revision)
        {
            if (vault == null || !vault.GetEnabled() || revision == null)
            {
                return;
            }

            IsManagedComponent = true;
            RevisionHrid = revision.GetHRID();
            RevisionStateColor = RevisionStateToColor();
            RevisionName = revision.GetName();
            RevisionDescription = revision.GetDescription();
            VaultHrid = vault.GetHRID();

            // Parses the lifecycle state's text color as hexadecimal and hands the number to
            // PcbColorToColor. A missing state, null text or unparseable text leaves rgb at 0.
            // Example: the text "FF" gives 255.
            Color RevisionStateToColor()
            {
                uint.TryParse(vault.LifeCycleStateByGUID(revision.GetLifeCycleStateGUID())?.GetTextColor(),
                    NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint rgb);
                return Melnotro.Edp.UI.Utils.ColorUtils.PcbColorToColor(rgb);
            }
        }


        /// <summary>
        /// Setting it also signals ShowAlternatePart, which is derived from this value and has no
        /// setter of its own.
        /// </summary>
        public TVariationKind VariationKind
        {
            get => variationKind;
            set
            {
                Set(ref variationKind, value);
                OnPropertyChanged(nameof(ShowAlternatePart));
            }
        }

        /// <summary>
        /// True only for the variant-part kind; ValidateAndApply uses the same condition to decide
        /// whether to run the pin check.
        /// </summary>
        public bool ShowAlternatePart => VariationKind == TVariationKind.eVariationKind_VariantPart;

        public bool IsVariationLinkOnly { get; private set; }

        public string DesignItemId
        {
            get => designItemId;
            private set => Set(ref designItemId, value);
        }

        public string Comment
        {
            get => comment;
            private set => Set(ref comment, value);
        }

        public string Description
        {
            get => description;
            private set => Set(ref description, value);
        }

        public string SourceLibraryName
        {
            get => sourceLibraryName;
            private set => Set(ref sourceLibraryName, value);
        }

        public string DatabaseTableName
        {
            get => databaseTableName;
            private set => Set(ref databaseTableName, value);
        }

        private TVariationKind variationKind;

        public bool IsDatabaseTableNameVisible
        {
            get => isDatabaseTableNameVisible;
            private set => Set(ref isDatabaseTableNameVisible, value);
        }

        public string RevisionHrid
        {
            get => revisionHrid;
            private set => Set(ref revisionHrid, value);
        }

        public Color RevisionStateColor

        {
            get => revisionStateColor;
            private set => Set(ref revisionStateColor, value);
        }

        public string RevisionName
        {
            get => revisionName;
            private set => Set(ref revisionName, value);
        }

        public string RevisionDescription
        {
            get => revisionDescription;
            private set => Set(ref revisionDescription, value);
        }

        public string VaultHrid
        {
            get => vaultHrid;
            private set => Set(ref vaultHrid, value);
        }

        public bool IsManagedComponent
        {
            get => isManangedComponent;
            set => Set(ref isManangedComponent, value);
        }

        /// <summary>
        /// Written by ValidateComponentLink on every load and after each replacement, so it tracks
        /// the link's latest validity.
        /// </summary>
        public bool IsValidComponent
        {
            get => isValidComponent;
            set => Set(ref isValidComponent, value);
        }

        public ICommand ReplaceComponentCommand { get; }
        public ICommand ValidateAndApplyCommand { get; }
        public ICommand NavigateToComponentCommand { get; }


        private string designItemId;
        private string comment;
        private string description;
        private string sourceLibraryName;
        private string databaseTableName;
        private bool isDatabaseTableNameVisible;

        private string revisionHrid;
        private Color revisionStateColor;
        private string revisionName;
        private string revisionDescription;
        private string vaultHrid;
        private bool isManangedComponent;
        private bool isValidComponent;

        #region Actions

        /// <summary>
        /// The assignment inside the return both stores and returns the link's validity, so one
        /// call updates the bound flag and gates the caller.
        /// </summary>
        private bool ValidateComponentLink()
        {
            return IsValidComponent = libraryLink.DM_IsValid();            
        }

        /// <summary>
        /// Lets the user pick a replacement through the component search service, seeded from the
        /// current link as a managed or library identifier. A missing service, or a search that
        /// returns false, leaves the link untouched.
        /// </summary>
        private void ReplaceComponent()
        {
            var searchService = EDP.Utils.GetComponentSearch();
            if (searchService == null)
            {
                return;
            }

            var result = false;
            TComponentSearchResult componentSearchResult;
            if (libraryLink.DM_IsLinkedToVault())
            {
                var component = new ManagedComponentIdentifier()
                {
                    VaultGUID = libraryLink.DM_VaultGUID(),
                    ItemGUID = libraryLink.DM_ItemGUID(),
                    RevisionGUID = libraryLink.DM_RevisionGUID(),
                    FootprintName = libraryLink.DM_Footprint()
                };
                result = searchService.TrySelectComponentToReplace(component, out componentSearchResult);
            }
            else
            {
                var component = new LibraryComponentIdentifier()
                {
                    DesignItemID = libraryLink.DM_DesignItemID(),
                    LibraryIdentifier = libraryLink.DM_LibraryIdentifier(),
                    FootprintName = libraryLink.DM_Footprint()
                };
                result = searchService.TrySelectLibraryComponentToReplace(component, out componentSearchResult);
            }

            if (!result)
            {
                return;
            }

            // The search result decides the new link's kind, so a library link can become
            // vault-linked and the reverse.
            if (componentSearchResult.IsManaged)
            {
                ReloadLibraryLinkFromManagedComponent(componentSearchResult.ManagedComponent);
            }
            else
            {
                ReloadLibraryLinkFromLibraryComponent(componentSearchResult.LibraryComponent);
            }

            // Needed because the managed reload path does not revalidate. It also runs when that
            // path returns early without changing the link.
            ValidateComponentLink();
        }

        /// <summary>
        /// Rewrites the link's vault fields, HRIDs and footprint from the selected revision and
        /// clears the database table fields, then refreshes the managed display. If the vault is
        /// missing or disabled, or the revision isn't found, the link is left as it was.
        /// </summary>
        void ReloadLibraryLinkFromManagedComponent(TManagedComponentRevision component)
        {
            var vault = EDP.Utils.GetVaultManager().GetInstalledVaultByGUID(component.VaultGUID);
            if (vault == null || !vault.GetEnabled())
            {
                return;
            }

            IULB_ItemRevision revision = vault.ItemRevisionByGUID(component.ItemRevision.GetGUID());
            if (revision == null)
            {
                return;
            }

            // Computed before the link changes. It becomes the library identifier with the HRID
            // kind, so later loads go by this display path.
            var designItemLocationString = libraryInterface.FindComponentDisplayPath(TLibIdentifierKind.es_LibKind_HRIDs,
                vault.GetHRID(),
                revision.GetHRID());
            libraryLink.DM_SetDatabaseTableName(string.Empty);
            libraryLink.DM_SetUseDBTableName(false);
            libraryLink.DM_SetVaultGUID(vault.GetVaultGUID());
            libraryLink.DM_SetItemGUID(revision.GetItemGUID());
            libraryLink.DM_SetRevisionGUID(revision.GetGUID());
            libraryLink.DM_SetDesignItemID(revision.GetHRID());
            libraryLink.DM_SetSymbolReference(revision.GetHRID());
            libraryLink.DM_SetSourceLibraryName(vault.GetHRID());
            libraryLink.DM_SetUseLibraryName(true);
            libraryLink.DM_SetLibraryIdentifier(designItemLocationString);
            libraryLink.DM_SetLibIdentifierKind(TLibIdentifierKind.es_LibKind_HRIDs);
            libraryLink.DM_SetFootprint(component.FootprintName);

            LoadAlternateComponentAsManagedComponent(vault, revision);
        }

        /// <summary>
        /// Switches the link to a library component: vault GUIDs and the symbol reference are
        /// cleared, and the library and table names come from FindLibraryInformation. Each use flag
        /// follows whether its value is non-empty, so a component without a table gets an empty
        /// table name with the flag off.
        /// </summary>
        void ReloadLibraryLinkFromLibraryComponent(LibraryComponentIdentifier component)
        {
            libraryInterface.FindLibraryInformation(TLibIdentifierKind.es_LibKind_HRIDs,
                component.LibraryIdentifier,
                component.DesignItemID,
                out var libraryPath,
                out var tableName);
            libraryLink.DM_SetVaultGUID(string.Empty);
            libraryLink.DM_SetItemGUID(string.Empty);
            libraryLink.DM_SetRevisionGUID(string.Empty);
            libraryLink.DM_SetSymbolReference(string.Empty);
            libraryLink.DM_SetDesignItemID(component.DesignItemID);
            libraryLink.DM_SetLibraryIdentifier(component.LibraryIdentifier);
            libraryLink.DM_SetLibIdentifierKind(TLibIdentifierKind.es_LibKind_HRIDs);
            libraryLink.DM_SetSourceLibraryName(Path.GetFileName(libraryPath));
            libraryLink.DM_SetUseLibraryName(!string.IsNullOrEmpty(libraryPath));
            libraryLink.DM_SetDatabaseTableName(tableName ?? string.Empty);
            libraryLink.DM_SetUseDBTableName(!string.IsNullOrEmpty(tableName));
            libraryLink.DM_SetFootprint(component.FootprintName);

            // This reload also revalidates the link, and ReplaceComponent then validates it again.
            LoadAlternateComponentAsLibraryComponent(libraryLink);
        }
        /// <summary>
        /// Loads the symbol the link currently points at. The caller owns the returned component
        /// and destroys it.
        /// </summary>
        private ISch_Component LoadComponentFromLibraryLink()
        {
            ISch_Component schComp = null;
            if (libraryLink.DM_IsLinkedToVault())
            {
                // For vault links the GUID pair serves as the identifier, and the loaded component
                // is given the link's design item ID.
                schComp = schServer?.LoadComponent(libraryLink.DM_LibIdentifierKind(), libraryLink.DM_VaultGUID(), libraryLink.DM_RevisionGUID());
                if (schComp != null)
                {
                    schComp.SetState_DesignItemId(libraryLink.DM_DesignItemID());
                }
            }
            else
            {
                schComp = schServer?.LoadComponent(libraryLink.DM_LibIdentifierKind(), libraryLink.DM_LibraryIdentifier(), libraryLink.DM_DesignItemID());
            }

            // Side effect: an empty footprint on the link is filled from the component's current
            // PCB model, or set to empty if none is found.
            if (string.IsNullOrEmpty(libraryLink.DM_Footprint()) && schComp != null)
            {
                libraryLink.DM_SetFootprint(SchematicHelper.GetFootprint(schComp));
            }

            return schComp;
        }


        /// <summary>
        /// A null component means no symbol could be loaded. Otherwise the loaded component is
        /// aligned and then reset by the pin check, while testSchComponent is only read.
        /// </summary>
        private bool ValidateComponent(ISch_Component schComp)
        {
            if (schComp == null)
            {
                DXP.Utils.ShowWarning("The component doesn't have a symbol and can not be placed!", string.Empty);
                return false;
            }

            return SchematicHelper.SchComponentsArePinCompatible(testSchComponent, schComp);
        }


        /// <summary>
        /// Closes the dialog with a true result unless the variant-part pin check rejects the
        /// component. The loaded component is destroyed on both paths before the window closes.
        /// </summary>
        private void ValidateAndApply(Melnotro.Controls.Wpf.Window window)
        {
            ISch_Component schComp = LoadComponentFromLibraryLink();
            try
            {
                // Other variation kinds, or a null test component, skip the check entirely, so the
                // dialog closes even when no symbol was loaded.
                if (VariationKind == TVariationKind.eVariationKind_VariantPart
                    && testSchComponent != null
                    && !ValidateComponent(schComp))
                {
                    return;
                }
            }
            finally
            {
                ISch_BasicContainer obj = schComp;
                schServer.DestroySchObject(ref obj);
            }
            
            // A true DialogResult is what makes the provider copy VariationKind back to its
            // caller.
            window.DialogResult = true;
            window.Close();
        }

        /// <summary>
        /// Only vault-linked components can be opened this way; for library links the command does
        /// nothing.
        /// </summary>
        private void NavigateToComponent()
        {
            if (!libraryLink.DM_IsLinkedToVault())
            {
                return;
            }
            
            // The argument string carries the link's vault and revision GUIDs.
            DXP.Utils.MessageRouterSendCommandToModule("VaultExplorer:Navigate",
                $"VaultGUID={libraryLink.DM_VaultGUID()}&RevisionGUID={libraryLink.DM_RevisionGUID()}&Plugin=Folders",
                null);
        }
        #endregion
    }
}
