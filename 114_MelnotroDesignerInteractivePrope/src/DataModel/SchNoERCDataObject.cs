/*
 * Surfaces a schematic no-ERC marker to the properties panel. Each UI property reads from the
 * wrapped ISch_NoERC and writes back to it through CallDomainSetter or InvokeDomainMethod, then
 * raises OnPropertyChanged so bound views refresh. On every read, SuppressedErrorTypes builds a
 * list of wrappers from two comma-separated strings held by the marker: one of error kind names
 * and one of connection pairs. For each entry it looks up the severity in the owning project,
 * caching name, code and text lookups in static dictionaries shared by all instances.
 * EditViolations edits several markers at once through replicas, and RemoveViolation deletes one
 * entry from the string it came from.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;

using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Contracts.Attributes;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Common;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;
using SCHInterfaces;
using RT_ClientServerInterface;
using RT_Workspace;
using RT_SafeInterfaceList;
using DXP;
using System.Collections;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    [SurfacedObject]
    public class SchNoERCDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject
    {
        // Caching of repeatedly requested lookups to reduce loading time
        private static Dictionary<string, TConnectionCode> connectionCodes = new Dictionary<string, TConnectionCode>();
        /// <summary>
        /// Static, so entries last for the process and are shared by every instance; keys are error
        /// kind names after their quotes are trimmed.
        /// </summary>
        private static Dictionary<string, TErrorKind> errorKinds = new Dictionary<string, TErrorKind>();
        /// <summary>
        /// Keyed by one short connection string, meaning one side of a pair, and maps it to the
        /// full name used in the displayed text.
        /// </summary>
        private static Dictionary<string, string> connectionFullNames = new Dictionary<string, string>();
        /// <summary>
        /// Display text per severity, filled by GetErrorLevelString.
        /// </summary>
        private static Dictionary<TErrorLevel, string> errorLevels = new Dictionary<TErrorLevel, string>();

        /// <summary>
        /// Not stored: each read calls GetSuppressedErrorTypes again, so the list follows the
        /// marker's current strings.
        /// </summary>
        public IEnumerable<SchErrorToSuppressWrapper> SuppressedErrorTypes
        {
            get
            {
                return this.GetSuppressedErrorTypes();
            }
        }

        public bool SuppressAll
        {
            get
            {
                return this.ParentObject.GetSuppressAll();
            }

            set
            {
                // The write goes through InvokeDomainMethod rather than straight to ParentObject,
                // and the notification is raised only after that call returns.
                this.InvokeDomainMethod(() => SetSuppressAll(value));
                OnPropertyChanged(nameof(this.SuppressAll));
            }
        }

        /// <summary>
        /// Memoizes the workspace's text for a severity; utils is only called on a cache miss.
        /// </summary>
        private string GetErrorLevelString(TErrorLevel errorLevel, IWorkspaceUtils utils)
        {
            string result;
            if (!errorLevels.TryGetValue(errorLevel, out result))
            {
                result = utils.ErrorLevelToString(errorLevel);
                errorLevels.Add(errorLevel, result);
            }
            return result;
        }

        /// <summary>
        /// Same memoizing pattern as GetErrorLevelString, keyed by the error kind name.
        /// </summary>
        private TErrorKind GetErrorKind(string errorKindName, IWorkspaceUtils utils)
        {
            TErrorKind result;
            if (!errorKinds.TryGetValue(errorKindName, out result))
            {
                result = utils.GetErrorKindFromString(errorKindName);
                errorKinds.Add(errorKindName, result);
            }
            return result;
        }

        private IEnumerable<SchErrorToSuppressWrapper> GetSuppressedErrorTypes()
        {
            var result = new List<SchErrorToSuppressWrapper>();
            // With no document no project can be resolved, so an empty list is returned without
            // reading the marker's strings.
            if (this.Document == null)
            {
                return result;
            }
            var strErrorKindSetToSuppress = this.ParentObject.GetStrErrorKindSetToSuppress();
            // The workspace is cast to IWorkspaceUtils, and the project is found by the document's
            // name through the hosting service; the project may be null because of the as cast.
            var utils = DXP.GlobalVars.Client.GetDXPWorkspace() as IWorkspaceUtils;
            var project = this.DataObjectHelper.HostingInteractionService.GetProjectByServerDocument(DXP.GlobalVars.Client.GetDocumentByPath(this.Document.GetState_DocumentName())) as IProjectProperties;
            
            if (!string.IsNullOrEmpty(strErrorKindSetToSuppress))
            {
                foreach (string errorKind in strErrorKindSetToSuppress.Split(','))
                {
                    // Entries may be stored quoted; Trim removes quote characters only at the
                    // ends, so "X" in quotes becomes X.
                    var errorKindQ = errorKind.Trim('\"');
                    var iProject = project as IProject;
                    // Falls back to Error severity when the project is not an IProject, for
                    // example when none was resolved.
                    var level = iProject != null ? iProject.DM_ErrorLevels(GetErrorKind(errorKindQ, utils)) : TErrorLevel.eErrorLevel_Error;
                    result.Add(new SchErrorToSuppressWrapper(errorKindQ, level, GetErrorLevelString(level, utils)));
                }
            }

            var strConnectionPairsToSuppress = this.ParentObject.GetStrConnectionPairsToSuppress();
            // Uses IsNullOrWhiteSpace, unlike the error kind check above, so a string of blanks
            // yields no connection entries.
            if (!string.IsNullOrWhiteSpace(strConnectionPairsToSuppress))
            {
                foreach (string strConnectionPair in strConnectionPairsToSuppress.Split(','))
                {
                    // Each pair is two short names joined by '_', so A_B gives A and B. A missing
                    // separator, or an extra '_', gives a length other than 2 and aborts the whole
                    // listing with an exception.
                    var connPairStrs = strConnectionPair.Split('_');

                    if (connPairStrs.Length != 2)
                    {
                        throw new Exception("Unexpected connection pair format");
                    }

                    var shortName1 = connPairStrs[0];
                    if (!connectionFullNames.TryGetValue(shortName1, out string fullName1    ))
                    {
                        fullName1 = utils.GetConnectionNameByShortString(shortName1);
                        connectionFullNames.Add(shortName1, fullName1);
                    }

                    // Full names and codes are cached in separate dictionaries under the same
                    // short name, each filled on its own miss.
                    if (!connectionCodes.TryGetValue(shortName1, out TConnectionCode code1))
                    {
                       code1 = utils.GetConnectionCodeByShortString(shortName1);
                        connectionCodes.Add(shortName1, code1);
                    }

                    var shortName2 = connPairStrs[1];
                    if (!connectionFullNames.TryGetValue(shortName2, out string fullName2))
                    {
                        fullName2 = utils.GetConnectionNameByShortString(shortName2);
                        connectionFullNames.Add(shortName2, fullName2);
                    }

                    if (!connectionCodes.TryGetValue(shortName2, out TConnectionCode code2))
                    {
                        code2 = utils.GetConnectionCodeByShortString(shortName2);
                        connectionCodes.Add(shortName2, code2);
                    }

                    // Error is the default when there is no project; otherwise the project's level
                    // for this pair of connection codes is used.
                    TErrorLevel level = TErrorLevel.eErrorLevel_Error;
                    if (project != null)
                    {
                        level = project.DM_ErrorLevelsForConnections(code1, code2);
                    }

                    // The displayed text joins both full names, and the raw pair string, such as
                    // A_B, is passed as a fourth argument, which the error kind entries do not
                    // get.
                    result.Add(new SchErrorToSuppressWrapper($"{fullName1} and {fullName2}", level, GetErrorLevelString(level, utils), strConnectionPair));
                }
            }

            return result;
        }

        /// <summary>
        /// Makes a replica of each selected marker and hands all replicas to
        /// Import_FromUser_MultipleNoErc in one call. The originals are restored from their
        /// replicas only when that call returns true, and that result is returned.
        /// </summary>
        public bool EditViolations(IEnumerable<SchNoERCDataObject> selectedObjects)
        {
            var result = false;
            var noErcObjectsToCopy    = new Dictionary<INoERC, INoERC>();

            // Takes each data object's ParentObject and casts it to INoERC; a parent of another
            // type makes Cast throw.
            foreach (var noErc in selectedObjects.Select(o => o.ParentObject).Cast<INoERC>())
            {
                var replica = noErc.I_Replicate_SetOriginal() as INoERC;

                if (replica != null)
                {
                    // A replica that suppresses everything is switched off and both suppression
                    // strings are emptied, so editing starts from no suppressions instead of a
                    // blanket one.
                    if (replica.GetSuppressAll())
                    {
                        replica.SetSuppressAll(false);

                        (replica as ISch_NoERC)?.SetStrConnectionPairsToSuppress(string.Empty);
                        (replica as ISch_NoERC)?.SetStrErrorKindSetToSuppress(string.Empty);
                    }

                    // Indexer assignment, so a marker selected twice keeps its latest replica
                    // instead of throwing on a duplicate key.
                    noErcObjectsToCopy[noErc] = replica;
                }
            }

            // Only replicas go to the import; the originals stay as they are until the restore
            // below.
            var noErcInterfaceList = new SafeInterfaceList(noErcObjectsToCopy.Values.Cast<object>().ToList());

            // The originals are passed as the objects the domain call affects. Because result is
            // set inside the lambda, the returned value is only meaningful if InvokeDomainMethod
            // runs the lambda before returning.
            this.InvokeDomainMethod(
                noErcObjectsToCopy.Keys.Cast<ISch_GraphicalObject>().ToList(),
                () => {
                    result = this.ParentObject.Import_FromUser_MultipleNoErc(noErcInterfaceList);
                    if (result)  // originals are restored from the edited copies
                    {
                        foreach (var kvp in noErcObjectsToCopy)
                        {
                            kvp.Key.I_RestoreFromCopy(kvp.Value);
                        }
                    }
                });

            return result;
        }

        /// <summary>
        /// The wrapper's IsErrorKind flag picks which suppression string to edit; if ParentObject
        /// is not an INoERC, nothing happens. Unlike the setters, this raises no OnPropertyChanged.
        /// </summary>
        public void RemoveViolation(SchErrorToSuppressWrapper violation)
        {
            if (violation.IsErrorKind)
            {
                (this.ParentObject as INoERC)?.RemoveErrorKindSetToSuppress(violation.ViolationType);
            }
            else
            {
                (this.ParentObject as INoERC)?.RemoveConnectionPairSetToSuppress(violation.ConnectionCode);
            }
        }

        /// <summary>
        /// Only called inside InvokeDomainMethod, from the SuppressAll setter.
        /// </summary>
        private void SetSuppressAll(bool value)
        {
            this.ParentObject.SetSuppressAll(value);
        }

        #region ILineStyleDataObject implementation

        /// <summary>
        /// "Color" is a PropertyName shared by Sch_NoERC and Sch_LineItem/Sch_Polyline/etc.
        /// </summary>
        public string LineStyleName
        {
            get { return nameof(SchNoERCDataObject.Color); }
        }

        /// <summary>
        /// Both ShowLine flags are constant false, and IsLineVisible and LineWidth are plain
        /// auto-properties that never reach the marker.
        /// </summary>
        public bool ShowLineStyleVisible
        {
            get { return false; }
        }

        public bool IsLineVisible { get; set; }
        public bool ShowLineWidth
        {
            get { return false; }
        }
        public TSize LineWidth { get; set; }

        /// <summary>
        /// Maps onto the inherited Color property, so reads and writes go through Color's own
        /// handling.
        /// </summary>
        public uint LineColor
        {
            get
            {
                return this.Color;
            }
            set
            {
                this.Color = value;
            }
        }

        #endregion

        public SchNoERCDataObject()
        {
        }

        public SchNoERCDataObject(ISch_NoERC parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Narrows the base parent to ISch_NoERC; the as cast yields null if the base holds another
        /// type.
        /// </summary>
        protected new ISch_NoERC ParentObject
        {
            get { return base.ParentObject as ISch_NoERC; }
        }

        public override int ObjectId
        {
            get { return (int)TObjectId.eObjectId_Sch_NoERC; }
        }


        #region Properties (for UI)

        /// <summary>
        /// The key of the violation editor's template, which ConnectionPairsToSuppress's editor names.
        /// </summary>
        public string ViolationEditorTemplate => nameof(ViolationEditorTemplate);

        [PropertyIncludedToPanels]
        public TRotationBy90 Rotation { get { return this.GetRotation();  } set { this.SetRotation(value); } }

        [PropertyIncludedToPanels]
        public TNoERCSymbol Symbol { get { return this.GetSymbol();  } set { this.SetSymbol(value); } }

        [PropertyIncludedToPanels]
        public bool IsActive { get { return this.GetIsActive();  } set { this.SetIsActive(value); } }

        /// <summary>
        /// The attribute names the template by nameof, so the key is the property name itself,
        /// matching what ViolationEditorTemplate returns.
        /// </summary>
        [PropertyIncludedToPanels]
        [PropertyEditor("Violation Editing", nameof(SchNoERCDataObject.ViolationEditorTemplate), 10, ePropertyValueKind.ePropertyValueKind_Visual)]
        public string ConnectionPairsToSuppress { get { return this.GetConnectionPairsToSuppress();  } set { this.SetConnectionPairsToSuppress(value); } }

        [PropertyIncludedToPanels]
        public string ErrorKindSetToSuppress { get { return this.GetErrorKindSetToSuppress();  } set { this.SetErrorKindSetToSuppress(value); } }

        /// <summary>
        /// Has no setter, so the panel can only show this value.
        /// </summary>
        [PropertyIncludedToPanels]
        public string SuppressableErrors { get { return this.GetSuppressableErrors();  } }

        #endregion

        #region Individual property wrappers

        // Following code wraps calls to original methods in interface object.
        // Names of wrappers:
        //    TSomeType GetName()   - wraps TSomeType TSch_NoERC.GetName();
        //    void SetName(TSomeType newValue)   - wraps TSch_NoERC.SetName(newValue).

        private TRotationBy90 GetRotation()
        {
            return ParentObject.GetOrientation();
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            // CallDomainSetter gets the setter and the value separately; in every wrapper here,
            // PropertyChanged fires after it returns.
            CallDomainSetter(value => ParentObject.SetOrientation(value), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private TNoERCSymbol GetSymbol()
        {
            return ParentObject.GetSymbol();
        }

        private void SetSymbol(TNoERCSymbol newValue)
        {
            CallDomainSetter(value => ParentObject.SetSymbol(value), newValue);
            OnPropertyChanged(nameof(Symbol));
        }

        private bool GetIsActive()
        {
            return ParentObject.GetIsActive();
        }

        private void SetIsActive(bool newValue)
        {
            CallDomainSetter(value => ParentObject.SetIsActive(value), newValue);
            OnPropertyChanged(nameof(IsActive));
        }

        private string GetConnectionPairsToSuppress()
        {
            return ParentObject.GetStrConnectionPairsToSuppress();
        }

        private void SetConnectionPairsToSuppress(string newValue)
        {
            this.CallDomainSetter(value => ParentObject.SetStrConnectionPairsToSuppress(value), newValue);
            OnPropertyChanged(nameof(ConnectionPairsToSuppress));
        }

        private string GetErrorKindSetToSuppress()
        {
            return ParentObject.GetStrErrorKindSetToSuppress();
        }

        private void SetErrorKindSetToSuppress(string newValue)
        {
            this.CallDomainSetter(value => ParentObject.SetStrErrorKindSetToSuppress(value), newValue);
            OnPropertyChanged(nameof(ErrorKindSetToSuppress));
        }

        private string GetSuppressableErrors()
        {
            return ParentObject.GetStrSuppressableErrors();
        }

        #endregion
    }
}
