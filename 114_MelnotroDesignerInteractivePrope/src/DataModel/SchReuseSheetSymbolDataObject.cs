/*
 * Extends the sheet-symbol model with the members of a placed reuse block, read from and written
 * to the reuse sheet symbol. Designator text and visibility live on the symbol's designator
 * parameter and are written through WrapAndCallDomainSetter with that parameter. Block and snippet
 * identifiers are read-only views of the host. Height and Width alias the base YSize and XSize.
 * Power-object name maps are cached, and each edited new name is written back inside
 * InvokeDomainMethod.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Interfaces.SchematicInterfaces;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a sheet symbol placed from a reuse block: besides the sheet
    /// symbol's sections, its designator, file name, description, bus text style, size, the vault
    /// revision it stands on and the names its power objects are mapped to.
    /// </summary>
    public class SchReuseSheetSymbolDataObject : SchSheetSymbolDataObject, IDesignatorDataObject, IFileNameDataObject,
        IDescriptionDataObject, IReuseBlockDataObject, IReuseBlockVaultSourceDataObject, IBusTextStyleDataObject,
        ISizeDataObject, IPowerObjectNameMappingDataObject
    {
        /// <summary>
        /// Cache for PowerObjectsNameMaps; null means the maps are built on the next read.
        /// </summary>
        private IReadOnlyList<SchPowerObjectNameMap> powerObjectsNameMaps;

        public SchReuseSheetSymbolDataObject() { }

        public SchReuseSheetSymbolDataObject(ISch_ReuseSheetSymbol parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Typed view of the parent. The members below dereference it without a null check, so the
        /// parent must be a reuse sheet symbol.
        /// </summary>
        protected new ISch_ReuseSheetSymbol ParentObject => base.ParentObject as ISch_ReuseSheetSymbol;

        public override int ObjectId => (int)TObjectId.eReuseSheetSymbol;

        /// <summary>
        /// Fetched from the host on every use rather than stored.
        /// </summary>
        private ISch_Parameter DesignatorParameter => ParentObject.GetState_SchDesignator();

        public override string Designator
        {
            get => DesignatorParameter.GetState_Text();
            set
            {
                // The designator parameter is passed along with the setter, and the value arrives
                // as object, so it is cast back to string.
                WrapAndCallDomainSetter(DesignatorParameter, val => DesignatorParameter.SetState_Text((string)val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>The panel shows visibility while the host stores hidden, so the value is inverted both ways.</summary>
        public override bool DesignatorVisible
        {
            get => !DesignatorParameter.GetState_IsHidden();
            set
            {
                WrapAndCallDomainSetter(DesignatorParameter, val => DesignatorParameter.SetState_IsHidden(!(bool)val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Always true, so the panel offers the designator lock for every reuse sheet symbol.
        /// </summary>
        public bool ShowDesignatorLocked => true;

        public bool DesignatorLocked
        {
            get => ParentObject.GetState_DesignatorLocked();
            set
            {
                // The symbol's lock flag and the parameter's read-only state are set in one domain
                // call so they stay in step: true gives LocalLock, false gives Unlocked.
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_DesignatorLocked(value);
                    DesignatorParameter.SetState_ReadOnlyState(value
                        ? TParameter_ReadOnlyState.LocalLock
                        : TParameter_ReadOnlyState.Unlocked);
                });
                OnPropertyChanged();
            }
        }

        /// <summary>The sheet of a reuse block is the managed copy of the block, so its file is not chosen here.</summary>
        public bool FileNameReadOnly => true;

        public string Description
        {
            get => ParentObject.GetState_BlockDescription();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_BlockDescription(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null when the parent does not implement ISchReuseBlockImplementation.
        /// </summary>
        public string ReuseBlockName => (ParentObject as SCHInterfaces.ISchReuseBlockImplementation)?.GetState_BlockServerName();

        public string DesignItemId
        {
            get => ParentObject.GetState_DesignItemId();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_DesignItemId(val), value);
                OnPropertyChanged();
            }
        }

        public string SourceLibraryName => ParentObject.GetState_SourceLibraryName();

        /// <summary>
        /// The vault source is shown but not edited; the GUIDs below are read from the host and
        /// have no setters.
        /// </summary>
        public bool VaultSourceReadOnly => true;

        public override string VaultGUID => ParentObject.GetState_BlockVaultGUID();

        public override string ItemGUID => ParentObject.GetState_BlockItemGUID();

        public override string RevisionGUID => ParentObject.GetState_BlockItemRevisionGUID();

        public string SchSnippetRevisionGUID => ParentObject.GetState_SchSnippetItemRevisionGUID();

        public string SchSnippetItemGUID => ParentObject.GetState_SchSnippetItemGUID();

        public string PcbSnippetRevisionGUID => ParentObject.GetState_PcbSnippetItemRevisionGUID();

        public string PcbSnippetItemGUID => ParentObject.GetState_PcbSnippetItemGUID();

        public async System.Threading.Tasks.Task UpdateToVaultItemRevision(IVaultHelperService vaultHelperService,
            UpdateReuseBlockItemRevisionData updateData, int selectedObjectsCount)
        {
            // ReloadParameters runs only after the helper's task completes; an exception from the
            // helper skips the reload.
            await SchReuseBlockHelper.UpdateToVaultItemRevision(vaultHelperService, updateData, ParentObject, this, selectedObjectsCount);
            // The update can change the symbol's parameters, so their wrappers are read again.
            ReloadParameters();
        }

        /// <summary>
        /// The bus text style is stored on the symbol itself, not on a parameter.
        /// </summary>
        public TBusTextStyle BusTextStyle
        {
            get => ParentObject.GetState_BusTextStyle();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_BusTextStyle(val), value);
                OnPropertyChanged();
            }
        }

        public int Height
        {
            get => YSize;
            set => YSize = value;
        }

        public int Width
        {
            get => XSize;
            set => XSize = value;
        }

        /// <summary>Built on first read and kept until InvalidatePowerObjectsNameMaps; a new name goes back to the block.</summary>
        public IReadOnlyList<SchPowerObjectNameMap> PowerObjectsNameMaps =>
            powerObjectsNameMaps ??= SchReuseBlockHelper.GetPowerObjectNameMaps((ISchematicReuseBlock)ParentObject, PowerObjectNameMapOnPropertyChanged);

        /// <summary>
        /// Only a change to NewName is written back; any other property change on a map is ignored.
        /// The cast requires the parent to implement ISchematicReuseBlock, or it throws.
        /// </summary>
        private void PowerObjectNameMapOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchPowerObjectNameMap.NewName))
            {
                InvokeDomainMethod(() => SchReuseBlockHelper.UpdatePowerObjectNameMap((ISchematicReuseBlock)ParentObject, (SchPowerObjectNameMap)sender));
            }
        }

        public void InvalidatePowerObjectsNameMaps()
        {
            // Only clears the cache: the next read of PowerObjectsNameMaps builds fresh maps from
            // the block, and no change is raised here.
            powerObjectsNameMaps = null;
        }
    }
}
