/*
 * Provides the shared behaviour for a component's model implementations. Parameters and data-file
 * links are collected lazily through virtual hooks that subclasses override. Compare orders
 * implementations by base fields, then model name, then part ID. DM_DatafileFullPath resolves a
 * model file three ways: through the library interface for generic components, through the library
 * interface with component-library identifiers, or through the integrated library manager using
 * the first data-file link. The file also defines ModelDataFileLinkAdapter, which forwards every
 * data-file link get and set to a schematic ISch_ModelDatafileLink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.SignalCreator.Model;
using IntegratedLibrary;
using RT_Library;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Sch.Compilation.Adapters
{
    public abstract class ImplementationBaseAdapter : BaseAdapter, IComponentImplementation
    {
        public PartAdapter Part { get; }

        /// <summary>
        /// Filled from CollectParameters on first access. DM_AddParameterBase keeps it sorted by
        /// ParameterAdapter.Compare, so index-based reads follow that order.
        /// </summary>
        protected Lazy<List<ParameterAdapter>> Parameters { get; }
        private readonly Func<IDocument> ownerDocumentProvider;
        /// <summary>
        /// Filled from CollectDatafileLinks on first access. Index-based accessors read it, and
        /// DM_SetDatafileCount may pad it with static placeholder links.
        /// </summary>
        private readonly Lazy<List<ModelDataFileLinkBaseAdapter>> datafileLinks;

        protected IDocument OwnerDocument => ownerDocumentProvider.Invoke();

        protected ImplementationBaseAdapter(Layer3Id id, PartAdapter part, Func<IDocument> ownerDocumentProvider) : base(id)
        {
            Part = part;
            // Because Lazy defers the call, the virtual collectors run only after the subclass
            // constructor has finished, so overrides can use subclass fields.
            Parameters = new Lazy<List<ParameterAdapter>>(CollectParameters);
            this.ownerDocumentProvider = ownerDocumentProvider;
            datafileLinks = new Lazy<List<ModelDataFileLinkBaseAdapter>>(CollectDatafileLinks);
        }

        protected virtual List<ParameterAdapter> CollectParameters()
        {
            return new List<ParameterAdapter>();
        }

        protected virtual List<ModelDataFileLinkBaseAdapter> CollectDatafileLinks()
        {
            return new List<ModelDataFileLinkBaseAdapter>();
        }

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eImplementation;
        }

        public void AddModelDataFileLink(ModelDataFileLinkBaseAdapter modelLink)
        {
            datafileLinks.Value.Add(modelLink);
        }

        public void ClearDatafileLinks()
        {
            datafileLinks.Value.Clear();
        }

        public static int Compare(ImplementationBaseAdapter implementationBase1, ImplementationBaseAdapter implementationBase2)
        {
            // Base fields decide first, then the model name, with embedded numbers compared by
            // value.
            int result = Compare(implementationBase1, (BaseAdapter) implementationBase2);
            if (result != 0)
            {
                return result;
            }

            result = AlphaNumericComparatorFast.Instance.Compare(implementationBase1.DM_ModelName(), implementationBase2.DM_ModelName());
            if (result != 0)
            {
                return result;
            }

            // Ties on model name order by part ID descending: for part IDs 1 and 3 this returns 3
            // - 1 = 2, so the implementation on part 1 sorts after the one on part 3.
            return implementationBase2.Part.DM_PartID() - implementationBase1.Part.DM_PartID();
        }

        #region ISch_BaseComponent Implementation

        public override IParameter DM_Parameters(int argIndex)
        {
            return Parameters.Value[argIndex];
        }

        public override int DM_ParameterCount()
        {
            return Parameters.Value.Count;
        }

        public override string DM_LongDescriptorString()
        {
            return "Model " + DM_ModelName() + "(" + DM_ModelType() + ")";
        }

        public override string DM_ShortDescriptorString()
        {
            if (Part != null)
            {
                // With a part, the short descriptor is prefixed with the part's display
                // designator, for example "<designator> <model>:<type>"; without one it is only
                // "<model>:<type>".
                return Part.DM_FullLogicalDesignatorForDisplay() + " " + DM_ModelName() + ":" + DM_ModelType();
            }

            return DM_ModelName() + ":" + DM_ModelType();
        }

        public override IDocument DM_OwnerDocument()
        {
            return OwnerDocument;
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eModel;
        }

        public override string DM_GetStringParameterValue(string argParameterName)
        {
            // Gives null when no parameter has that name.
            return DM_GetParameterByName(argParameterName)?.DM_Value();
        }

        public override IParameter DM_GetParameterByName(string argParameterName)
        {
            // Names match without regard to case, and the first match in sorted order wins when
            // names repeat.
            return Parameters.Value.FirstOrDefault(p => string.Equals(p.DM_Name(), argParameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void DM_AddParameterBase(string argName, string argValue)
        {
            ParameterInfo parameterInfo = new ParameterInfo(argName, argValue);
            // A fresh Layer3Id is created for each added parameter; the list is then re-sorted, so
            // existing indices may shift after an add.
            ParameterAdapter parameterAdapter = new ParameterAdapter(Layer3Id.Create(), parameterInfo, this, null);
            Parameters.Value.Add(parameterAdapter);
            Parameters.Value.Sort(ParameterAdapter.Compare);
        }

        public abstract string GetModelItemGUID();
        public abstract string GetModelVaultGUID();
        public abstract string GetModelRevisionGUID();

        public virtual int DM_DatafileCount()
        {
            return datafileLinks.Value.Count;
        }

        public virtual string DM_DatafileLocation(int index)
        {
            return datafileLinks.Value[index].GetDatafileLocation();
        }

        public virtual string DM_DatafileEntity(int index)
        {
            return datafileLinks.Value[index].GetDatafileEntity();
        }

        public virtual string DM_DatafileKind(int index)
        {
            return datafileLinks.Value[index].GetDatafileKind();
        }

        public virtual void DM_SetDatafileLocation(int index, string location)
        {
            datafileLinks.Value[index].SetDatafileLocation(location);
        }

        public virtual void DM_SetDatafileEntity(int index, string entity)
        {
            datafileLinks.Value[index].SetDatafileEntity(entity);
        }

        public virtual void DM_SetDatafileKind(int index, string kind)
        {
            datafileLinks.Value[index].SetDatafileKind(kind);
        }

        public void DM_SetDatafileCount(int count)
        {
            // Grows by appending ModelDataFileLinkStaticAdapter placeholders or shrinks by
            // removing from the end. Example: with 3 links, a count of 5 adds 2 and a count of 1
            // removes the last 2; an equal count changes nothing.
            if (datafileLinks.Value.Count < count)
            {
                int addCount = count - datafileLinks.Value.Count;

                for (int i = 0; i < addCount; ++i)
                {
                    datafileLinks.Value.Add(new ModelDataFileLinkStaticAdapter());
                }
            }
            else
            {
                int removeCount = datafileLinks.Value.Count - count;

                for (int i = 0; i < removeCount; ++i)
                {
                    datafileLinks.Value.RemoveAt(datafileLinks.Value.Count - 1);
                }
            }
        }

        public virtual string DM_DatafileFullPath(int index, string entityName, string fileKind, ref string foundIn)
        {
            string filePath;

            // Generic components are checked first, so they take the generic lookup even when
            // DM_UseComponentLibrary is true.
            if (Part != null && Part.DM_IsGenericComponent())
            {
                var libraryInterface = EdpUtils.GetLibraryInterface();
                if (libraryInterface == null)
                {
                    // When no library interface or manager is available, the result is an empty
                    // string and foundIn keeps the caller's value.
                    return string.Empty;
                }

                string vaultGuid = GetModelVaultGUID();
                // This lookup uses the model's own vault and revision GUIDs with an empty second
                // identifier, and the caller's entity name and file kind.
                libraryInterface.FindComponentAndModelLibraryPath(Part.DM_LibIdentifierKind(), vaultGuid, string.Empty, GetModelRevisionGUID(), entityName, fileKind, out foundIn, out filePath);
            }
            else if (DM_UseComponentLibrary())
            {
                var libraryInterface = EdpUtils.GetLibraryInterface();
                if (libraryInterface == null)
                {
                    return string.Empty;
                }

                string vaultGuid = Part.DM_VaultGUID();
                string revisionGuid = Part.DM_RevisionGUID();
                // If either part GUID is missing, both are replaced by the part's library
                // identifier and design item ID, so the two values always come from the same
                // source.
                if (string.IsNullOrEmpty(vaultGuid) || string.IsNullOrEmpty(revisionGuid))
                {
                    vaultGuid = Part.DM_LibraryIdentifier();
                    revisionGuid = Part.DM_DesignItemID();
                }

                // This branch looks up by the model's name and type, not by the entityName and
                // fileKind arguments.
                libraryInterface.FindComponentAndModelLibraryPath(Part.DM_LibIdentifierKind(), vaultGuid, revisionGuid, GetModelRevisionGUID(),
                    DM_ModelName(), DM_ModelType(), out foundIn, out filePath);
            }
            else
            {
                var libraryManager = EDP.Utils.LoadIntegratedLibraryManager();
                if (libraryManager == null)
                {
                    return string.Empty;
                }

                // Without data-file links, the search runs with an unknown identifier kind and an
                // empty library identifier.
                if (DM_DatafileCount() == 0)
                {
                    foundIn = libraryManager.FindDatafileEntitySourceLibraryPath(TLibIdentifierKind.eLibIdentifierKindUnknown, "", entityName, fileKind);
                    filePath = libraryManager.FindDatafileEntityLibraryPath(TLibIdentifierKind.eLibIdentifierKindUnknown, "", entityName, fileKind);
                }
                else
                {
                    // Only the first data-file link supplies the library identifier kind and
                    // identifier, whatever index the caller passed.
                    TLibIdentifierKind libIdentifierKind = DM_DatafileLibIdentifierKind(0);
                    string libraryIdentifier = DM_DatafileLibraryIdentifier(0);
                    foundIn = libraryManager.FindDatafileEntitySourceLibraryPath(libIdentifierKind, libraryIdentifier, entityName, fileKind);
                    filePath = libraryManager.FindDatafileEntityLibraryPath(libIdentifierKind, libraryIdentifier, entityName, fileKind);
                }
            }
          
            return filePath;
        }

        public virtual bool DM_IntegratedModel()
        {
            // False when there is no part. Otherwise it depends on whether the part's source
            // library name is recognised as an integrated library.
            return Part != null && IntegratedLibrary.GlobalVars.IsIntLibrary(Part.DM_SourceLibraryName());
        }

        public bool DM_DatalinksLocked()
        {
            // Data links count as locked exactly when the model uses the component library.
            return DM_UseComponentLibrary();
        }

        public IPart DM_Part()
        {
            return Part;
        }

        public abstract void SetIsCurrent(bool value);

        public abstract void CopyFrom(ISch_Implementation implementation, bool clearSchEntity);

        public abstract IComponentImplementation Replicate(IDocument sourceDocument, bool clearSchEntity, PartAdapter part);

        public abstract string DM_Description();

        public abstract string DM_ModelName();

        public abstract string DM_ModelType();

        public abstract bool DM_IsCurrent();

        public abstract bool DM_UseComponentLibrary();

        public abstract void DM_SetUseComponentLibrary(bool value);

        public virtual string DM_PortMap()
        {
            return null;
        }

        public string DM_PortMapList()
        {
            // Forwards to DM_PortMap, which is null unless a subclass overrides it.
            return DM_PortMap();
        }

        public virtual TLibIdentifierKind DM_DatafileLibIdentifierKind(int index)
        {
            return datafileLinks.Value[index].GetDatafileLibIdentifierKind();
        }

        public virtual string DM_DatafileLibraryIdentifier(int index)
        {
            return datafileLinks.Value[index].GetDatafileLibraryIdentifier();
        }
        #endregion
    }

    /// <summary>
    /// Reads and writes its location, entity, file kind and library identifier directly on the
    /// wrapped schematic link, so changes made through this adapter show up on that link.
    /// </summary>
    public class ModelDataFileLinkAdapter : ModelDataFileLinkBaseAdapter
    {
        private readonly ISch_ModelDatafileLink dataFileLink;

        public ModelDataFileLinkAdapter(ISch_ModelDatafileLink dataFileLink)
        {
            this.dataFileLink = dataFileLink;
        }

        public override string GetDatafileLocation()
        {
            return dataFileLink.GetState_Location();
        }

        public override string GetDatafileEntity()
        {
            return dataFileLink.GetState_EntityName();
        }

        public override string GetDatafileKind()
        {
            return dataFileLink.GetState_FileKind();
        }

        public override void SetDatafileLocation(string value)
        {
            dataFileLink.SetState_Location(value);
        }

        public override void SetDatafileEntity(string value)
        {
            dataFileLink.SetState_EntityName(value);
        }

        public override void SetDatafileKind(string value)
        {
            dataFileLink.SetState_FileKind(value);
        }

        public override TLibIdentifierKind GetDatafileLibIdentifierKind()
        {
            return dataFileLink.GetState_LibIdentifierKind();
        }

        public override string GetDatafileLibraryIdentifier()
        {
            return dataFileLink.GetState_LibraryIdentifier();
        }
    }
}
