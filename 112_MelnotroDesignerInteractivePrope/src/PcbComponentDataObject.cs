/*
 * Presents one PCB component to a property editor as a set of bindable properties, reading live
 * state from the component or from its designator and comment text objects on every get. Most
 * setters pass the new value through CallDomainSetter or InvokeDomainMethod and then raise
 * OnPropertyChanged with the property's name. Initialize must run before any designator- or
 * comment-backed member, because it caches and reference-counts those two text objects, and
 * Dispose releases them. Parameters, component bodies, placement-grid coordinates and reuse-block
 * links are all derived on demand from the component, and only the reuse-block info is cached
 * after its first computation.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Attributes;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Implementation;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;
using Melnotro.Edp;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.Edp.Classes.Utils;
using Basic;
using PCB;
using PCBInterfaces;
using RT_Library;
using RT_PCB;
using RT_Workspace;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// DataModel class for IPCB_Component.
    /// </summary>
    public class PcbComponentDataObject : PcbPrimitiveWithLocationDataObject,
        IVaultItemRevision, 
        IPcbPrimitiveWithRotation,
        IPcb3dBodyOwner,
        IPcbPrimitiveWithDesignatorLink
    {
        /// <summary>
        /// Designator text object taken from ParentObject.GetState_Name in Initialize, with an
        /// extra RCW reference that Dispose releases. It is null before Initialize, after Dispose,
        /// and whenever the parent is not a component, and every designator-backed getter and
        /// setter dereferences it without a check.
        /// </summary>
        private IPCB_Text designator;
        /// <summary>
        /// Comment text object taken from ParentObject.GetState_Comment in Initialize. It follows
        /// the same lifetime and null rules as designator, and the same applies to every
        /// comment-backed member.
        /// </summary>
        private IPCB_Text comment;

        /// <summary>
        /// Constructor used by ioc-container.
        /// </summary>
        public PcbComponentDataObject()
        {
            // Both constructors call OnCreating, so the parameters collection exists whichever
            // path built the object, and GetParameters can clear it without a null check.
            OnCreating();
        }

        /// <summary>
        /// Constructor used by object factory.
        /// </summary>
        /// <param name="parentObject">PCB parent object.</param>
        /// <param name="DataObjectHelper">Data object helper class.</param>
        public PcbComponentDataObject(IPCB_Component parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        /// <summary>
        /// Creates the one collection instance that GetParameters empties and refills, so every
        /// read of Parameters returns this same object with fresh contents.
        /// </summary>
        private void OnCreating()
        {
            parameters = new PcbParameterWrapperCollection(new[] { this });
        }

        /// <summary>
        /// Hides the base property with a typed view. The 'as' cast yields null when the base
        /// object is not an IPCB_Component, and most members below dereference the result directly.
        /// </summary>
        protected new IPCB_Component ParentObject
        {
            get { return base.ParentObject as IPCB_Component; }
        }

        /// <summary>
        /// The four location overrides map the base class's X and Y to the component's own location
        /// state. CartesianX and CartesianY build on them to convert to and from grid-relative
        /// values.
        /// </summary>
        protected override int GetLocationX()
        {
            return ParentObject.GetState_XLocation();
        }

        protected override int GetLocationY()
        {
            return ParentObject.GetState_YLocation();
        }

        protected override void SetLocationX(int newValue)
        {
            ParentObject.SetState_XLocation(newValue);
        }

        protected override void SetLocationY(int newValue)
        {
            ParentObject.SetState_YLocation(newValue);
        }

        /// <summary>
        /// Tells the editor which property to focus for a nested object. Only the two cached text
        /// objects are recognised; any other object, including a different text object with the
        /// same content, returns false. The wrapper outputs are always false and null here.
        /// </summary>
        public override bool GetNestedObjectForFocus(object nestedObject, out string propertyName,
            out bool needToFocusWrapper, out object wrapper)
        {
            propertyName = null;
            needToFocusWrapper = false;
            wrapper = null;
            if (nestedObject is IPCB_Text text)
            {
                // Compares object identity, not text content, so it can only match after
                // Initialize has filled designator.
                if (ReferenceEquals(text, designator))
                {
                    propertyName = "DesignatorText";
                    return true;
                }

                if (ReferenceEquals(text, comment))
                {
                    propertyName = "CommentText";
                    return true;
                }
            }

            return false;
        }

        #region Nested Objects

        /// <summary>
        /// Recomputed on every read, so it follows changes to the component's vault GUID right
        /// away.
        /// </summary>
        public ComponentSource Source
        {
            get { return GetSource(); }
        }

        private ComponentSource GetSource()
        {
            // A null or empty vault GUID counts as File; any non-empty value counts as Vault,
            // whatever its contents.
            if (!string.IsNullOrEmpty(ParentObject.GetState_VaultGUID()))
            {
                return ComponentSource.Vault;
            }

            return ComponentSource.File;
        }

        #endregion

        #region Parameters

        private PcbParameterWrapperCollection parameters;

        /// <summary>
        /// Each read rebuilds the collection through GetParameters. A caller that keeps the
        /// returned instance will see its contents replaced on the next read.
        /// </summary>
        public PcbParameterWrapperCollection Parameters
        {
            get { return GetParameters(); }
        }

        /// <summary>
        /// Clears the shared collection first, so it comes back empty rather than stale when the
        /// component has no parameters object. Otherwise it lists every visible NONE parameter,
        /// then every visible KIND2 parameter, from the current variant.
        /// </summary>
        public PcbParameterWrapperCollection GetParameters()
        {
            parameters.Clear();
            IPCB_PrimitiveParameters primitiveParameters = PcbHelper.GetPrimitiveParameters(ParentObject);
            if (primitiveParameters == null)
            {
                return parameters;
            }

            // Reads the current variant here, while AddParameter and RemoveParameter switch to the
            // default variant before writing.
            primitiveParameters.SwitchToCurrentVariant();
            // Order matters: the NONE parameters fill the collection first and the KIND2
            // parameters follow after them.
            CollectParameters(primitiveParameters, TParameterAppurtenance.NONE);
            CollectParameters(primitiveParameters, TParameterAppurtenance.KIND2);
            return parameters;
        }

        /// <summary>
        /// Lazy public enumeration over a single appurtenance, NONE by default. Unlike
        /// GetParameters it makes no variant switch first, and nothing is fetched until the caller
        /// starts iterating.
        /// </summary>
        public IEnumerable<IPCB_Parameter> EnumerateParameters(
            TParameterAppurtenance appurtenance = TParameterAppurtenance.NONE)
        {
            var primitiveParameters = PcbHelper
                .GetPrimitiveParameters(ParentObject);
            // No parameters object means an empty sequence, not null.
            if (primitiveParameters == null)
            {
                yield break;
            }
            foreach (var parameter in EnumerateParameters(
                         primitiveParameters, appurtenance))
            {
                yield return parameter;
            }

        }

        /// <summary>
        /// Because this is an iterator, both SwitchAppurtenance and ExportToList run on the first
        /// MoveNext, not when the method is called. Names hidden by IsParameterVisible are skipped,
        /// and the list count is re-read on every pass through the loop.
        /// </summary>
        private IEnumerable<IPCB_Parameter> EnumerateParameters(
            IPCB_PrimitiveParameters primitiveParameters,
            TParameterAppurtenance parameterAppurtenance)
        {
            primitiveParameters.SwitchAppurtenance(parameterAppurtenance);
            var paramList = primitiveParameters.ExportToList();

            // The releaser covers the whole loop. The exported list is released when enumeration
            // finishes, and also when a caller stops early and disposes the enumerator, as foreach
            // and LINQ do.
            using (var s = new ComObjectReleaser(paramList))
                for (var parameterIndex = 0;
                     parameterIndex < paramList.GetCount();
                     parameterIndex++)
                {
                    var parameter = paramList.GetByIndex(parameterIndex);
                    if (IsParameterVisible(parameter))
                        yield return parameter;
                }
        }

        /// <summary>
        /// Wraps each visible parameter with this object and its appurtenance and appends it to the
        /// shared collection. Callers must clear the collection first, as GetParameters does, to
        /// avoid duplicates.
        /// </summary>
        private void CollectParameters(IPCB_PrimitiveParameters primitiveParameters,
            TParameterAppurtenance parameterAppurtenance)
        {
            foreach (var parameter in EnumerateParameters(primitiveParameters,
                         parameterAppurtenance))
            {
                var parameterWrapper = new PcbParameterInterfaceWrapper(
                    parameter,
                    this, parameterAppurtenance, null);
                parameters.Add(parameterWrapper);
            }
        }

        /// <summary>
        /// Hides exactly two simulation parameters. The match is ordinal and case-sensitive, so a
        /// name differing only in case stays visible.
        /// </summary>
        private bool IsParameterVisible(IPCB_Parameter parameter)
        {
            // A null parameter gives a null name. That null equals neither literal, so it counts
            // as visible.
            var parameterName = parameter?.GetName();
            return !string.Equals(parameterName, "Simulation PortMap") &&
                   !string.Equals(parameterName, "Simulation ModelText");
        }

        /// <summary>
        /// Adds a user parameter with the first free "Parameter N" name and an empty value, through
        /// the exported list imported back whole; null when the component has no parameters.
        /// </summary>
        public IPCB_Parameter AddParameter()
        {
            // Captured by the lambda below. It stays null when the component has no parameters
            // object, and the caller receives that null.
            IPCB_Parameter parameter = null;
            InvokeDomainMethod(() =>
            {
                var primitiveParameters = PcbHelper.GetPrimitiveParameters(ParentObject);
                if (primitiveParameters == null)
                {
                    return;
                }
                // Switches to the default variant and the NONE appurtenance, so the new parameter
                // is added to the default variant's NONE list rather than to whatever the editor
                // was last reading.
                primitiveParameters.SwitchToDefaultVariant();
                primitiveParameters.SwitchAppurtenance(TParameterAppurtenance.NONE);
                // The list is exported, extended and imported back whole. The new name is
                // therefore chosen against exactly the parameters that will be written.
                var paramList = primitiveParameters.ExportToList();
                using (new ComObjectReleaser(paramList))
                {
                    // The name comes from GenerateParamName over the exported list, and the value
                    // starts as an empty string.
                    parameter = global::PCB.GlobalVars.PCBServer.GetParametersFactory().CreateParameter(GenerateParamName(paramList), string.Empty, false);
                    paramList.Add(parameter);
                    // Writes the extended list back. It runs inside the using block, so the list
                    // is released only after the import has finished.
                    primitiveParameters.ImportFromList(paramList);
                }
            });
            return parameter;
        }

        /// <summary>
        /// Removes the user parameter of that name.
        /// </summary>
        public void RemoveParameter(string name)
        {
            // Makes the same variant and appurtenance switches as AddParameter before removing,
            // and does nothing when the component has no parameters object.
            InvokeDomainMethod(() =>
            {
                var primitiveParameters = PcbHelper.GetPrimitiveParameters(ParentObject);
                if (primitiveParameters == null)
                {
                    return;
                }
                primitiveParameters.SwitchToDefaultVariant();
                primitiveParameters.SwitchAppurtenance(TParameterAppurtenance.NONE);
                primitiveParameters.RemoveByName(name);
            });
        }

        /// <summary>
        /// Tries "Parameter 1", "Parameter 2" and so on, returning the first name no list entry
        /// matches exactly, case-sensitive. For example, with "Parameter 1" and "Parameter 3"
        /// present, index 1 is taken, index 2 is free, and the result is "Parameter 2". Each
        /// attempt rescans the whole list.
        /// </summary>
        private string GenerateParamName(IPCB_ParameterList paramList)
        {
            var index = 1; // Parameter names start at 1
            string ret;
            while (true)
            {
                ret = string.Format("Parameter {0}", index);
                var cnt = paramList.GetCount();
                var found = false;
                // Walks indices 0 to count-1. An empty list leaves found false, so the first
                // candidate, "Parameter 1", is returned.
                for (var i = 0; i <= cnt - 1; i++)
                {
                    var parameter = paramList.GetByIndex(i);

                    // Each parameter fetched for the comparison is released straight away. The
                    // using statement still releases it when the break leaves the loop.
                    using (var s = new ComObjectReleaser(parameter))
                        if (parameter.GetName() == ret)
                        {
                            found = true;
                            break;
                        }
                }

                if (!found)
                {
                    return ret;
                }

                index++;
            }
        }

        #endregion

        #region CommentStrokeFontStyle

        /// <summary>
        /// Exposes the comment's font ID as a StrokeFontStyle. The getter casts the stored byte to
        /// the enum, and the setter casts the enum back to a byte.
        /// </summary>
        public StrokeFontStyle CommentStrokeFontStyle
        {
            get { return GetCommentStrokeFontStyle(); }
            set { SetCommentStrokeFontStyle(value); }
        }

        /// <summary>
        /// The same byte-to-enum mapping as CommentStrokeFontStyle, applied to the designator text
        /// object.
        /// </summary>
        public StrokeFontStyle DesignatorStrokeFontStyle
        {
            get { return GetDesignatorStrokeFontStyle(); }
            set { SetDesignatorStrokeFontStyle(value); }
        }

        private StrokeFontStyle GetCommentStrokeFontStyle()
        {
            return (StrokeFontStyle)comment.GetState_FontID();
        }

        private void SetCommentStrokeFontStyle(StrokeFontStyle newValue)
        {
            // CallDomainSetter receives the byte value, and the change notification is raised only
            // after that call returns.
            CallDomainSetter(val => comment.SetState_FontID((byte)val),
                (byte)newValue);
            OnPropertyChanged("CommentStrokeFontStyle");
        }

        private StrokeFontStyle GetDesignatorStrokeFontStyle()
        {
            return (StrokeFontStyle)designator.GetState_FontID();
        }

        private void SetDesignatorStrokeFontStyle(StrokeFontStyle newValue)
        {
            CallDomainSetter(val => designator.SetState_FontID((byte)val),
                (byte)newValue);
            OnPropertyChanged("DesignatorStrokeFontStyle");
        }

        #endregion

        #region Name (font) 

        /// <summary>
        /// A wrapped view of the designator font name. DesignatorFontNameStr exposes the same value
        /// as a plain string.
        /// </summary>
        public FontNameWrapper DesignatorFontName
        {
            get { return GetDesignatorFontName(); }
            set { SetDesignatorFontName(value); }
        }

        public string DesignatorFontNameStr
        {
            get { return designator.GetState_FontName(); }
            set
            {
                // Raises the change under DesignatorFontName, not DesignatorFontNameStr, so
                // anything bound to the wrapper property re-reads after a string edit.
                CallDomainSetter(val => designator.SetState_FontName(val), value);
                OnPropertyChanged("DesignatorFontName");
            }
        }

        private FontNameWrapper GetDesignatorFontName()
        {
            // Builds a new wrapper on every read around the current font name.
            return new FontNameWrapper(designator.GetState_FontName());
        }

        private void SetDesignatorFontName(FontNameWrapper newValue)
        {
            // WrappedObject must hold a string or null, otherwise the cast inside the lambda
            // throws InvalidCastException.
            CallDomainSetter(val => designator.SetState_FontName((string)val),
                newValue.WrappedObject);
            OnPropertyChanged("DesignatorFontName");
        }

        #endregion

        #region Comment (font) 

        /// <summary>
        /// The comment counterpart of DesignatorFontName; CommentFontNameStr exposes the same value
        /// as a string.
        /// </summary>
        public FontNameWrapper CommentFontName
        {
            get { return GetCommentFontName(); }
            set { SetCommentFontName(value); }
        }

        public string CommentFontNameStr
        {
            get { return comment.GetState_FontName(); }
            set
            {
                // Raised under CommentFontName, so views bound to the wrapper property refresh
                // after a string edit.
                CallDomainSetter(val => comment.SetState_FontName(val), value);
                OnPropertyChanged("CommentFontName");
            }
        }

        private FontNameWrapper GetCommentFontName()
        {
            return new FontNameWrapper(comment.GetState_FontName());
        }

        private void SetCommentFontName(FontNameWrapper newValue)
        {
            // The same cast rule as the designator setter: WrappedObject must be a string or null.
            CallDomainSetter(val => comment.SetState_FontName((string)val),
                newValue.WrappedObject);
            OnPropertyChanged("CommentFontName");
        }

        #endregion

        #region Revision Info

        /// <summary>
        /// Serves SourceLibReference as the revision's human-readable identifier.
        /// </summary>
        public string RevisionHRID
        {
            get { return this.SourceLibReference; }
        }

        public string RevisionDetails
        {
            // Uses the component's source description as the revision details, the same value that
            // SourceDescription exposes.
            get { return ParentObject.GetState_SourceDescription(); }
        }

        /// <summary>
        /// Throws InvalidCastException when DataObjectHelper is not an IEdpDataObjectHelper. It
        /// passes the three GUIDs read live from the component, so empty GUIDs are passed through
        /// as they are.
        /// </summary>
        public void ShowInVaultExplorer()
        {
            ((IEdpDataObjectHelper)DataObjectHelper).VaultHelperService.ShowInVaultExplorer(VaultGUID, ItemGUID,
                RevisionGUID);
        }

        #endregion

        #region ChannelOffset

        /// <summary>
        /// The component stores the offset as UInt32. The getter and setter convert with explicit
        /// casts between int and UInt32.
        /// </summary>
        public int ChannelOffset
        {
            get { return GetChannelOffset(); }
            set { SetChannelOffset(value); }
        }

        private int GetChannelOffset()
        {
            return (int)ParentObject.GetState_ChannelOffset();
        }

        private void SetChannelOffset(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ChannelOffset((UInt32)val),
                newValue);
            OnPropertyChanged("ChannelOffset");
        }

        #endregion

        #region Pattern

        /// <summary>
        /// False for configurable footprints and for components whose footprint comes from the
        /// vault library package. CanEditSourceFootprintLibrary applies the same rule.
        /// </summary>
        public bool CanEditPattern
        {
            get
            {
                return !IsConfigurableFootprint() && !IsComponentFromVaultLibrary();
            }
        }

        public string Pattern
        {
            get
            {               
                return ParentObject.GetState_Pattern();              
            }
            set
            {
                // SetPattern silently skips vault-library components. The change notification is
                // still raised, so views re-read and show the unchanged value.
                InvokeDomainMethod(() => { SetPattern(value); });
                this.OnPropertyChanged("Pattern");
            }
        }

        public bool HasComponentBody
        {
            // Stops at the first body found. FirstOrDefault disposes the enumerator, which runs
            // GetComponentBodies' finally and destroys the group iterator.
            get { return this.GetComponentBodies().FirstOrDefault() != null; }
        }

        private void SetPattern(string value)
        {
            // Checked again inside the domain call, so the guard applies even when a caller
            // ignores CanEditPattern.
            if (!IsComponentFromVaultLibrary())
            {
                ParentObject.SetState_Pattern(value);
            }
        }

        #endregion

        #region Source Footprint Library

        public bool CanEditSourceFootprintLibrary
        {
            get
            {
                return !IsConfigurableFootprint() && !IsComponentFromVaultLibrary();
            }
        }

        public string SourceFootprintLibrary
        {
            get
            {
                return ParentObject.GetState_SourceFootprintLibrary();
            }
            set
            {
                // Like Pattern, a vault-library component keeps its old value, but the change is
                // still announced.
                InvokeDomainMethod(() => { SetSourceFootprintLibrary(value); });
                this.OnPropertyChanged("SourceFootprintLibrary");
            }
        }

        #region Implementation

        private void SetSourceFootprintLibrary(string value)
        {
            // The same vault guard as SetPattern.
            if (!IsComponentFromVaultLibrary())
            {
                ParentObject.SetState_SourceFootprintLibrary(value);
            }
        }
        #endregion
        #endregion

        #region Footprint Description

        /// <summary>
        /// Only configurable footprints are blocked here, and SetFootprintDescription has no vault
        /// guard, so vault-library components can still change this value.
        /// </summary>
        public bool CanEditFootprintDescription
        {
            get
            {
                return !IsConfigurableFootprint();
            }
        }

        public string FootprintDescription
        {
            get
            {
                return ParentObject.GetState_FootprintDescription();
            }
            set
            {
                InvokeDomainMethod(() => { SetFootprintDescription(value); });
                this.OnPropertyChanged("FootprintDescription");
            }
        }

        private void SetFootprintDescription(string value)
        {
            ParentObject.SetState_FootprintDescription(value);
        }

        #endregion

        #region ChooseFootprint
        
        /// <summary>
        /// Unlike CanEditPattern, a configurable footprint can always be chosen, even from the
        /// vault. For example, configurable and vault gives true, while not configurable and vault
        /// gives false.
        /// </summary>
        public bool CanChooseFootprint
        {
            get
            {
                return IsConfigurableFootprint() || !IsComponentFromVaultLibrary();
            }
        }

        /// <summary>
        /// Change the footprint by the handoff from <see cref="FootprintSelectionResult"/>.
        /// </summary>
        /// <param name="result">Information of the footprint changed.</param>
        /// <returns>Indicates whether the modification was successful.</returns>
        public bool ChangeComponentFootprint(FootprintSelectionResult result)
        {
            // A failed selection returns false without touching the component or entering the
            // domain call.
            if (!result.IsSuccess)
            {
                return false;
            }

            InvokeDomainMethod(() =>
            {
                // This exits only the lambda. Sizes are still recomputed below, and the result is
                // true only when the pattern already equalled the requested name.
                if (result.LibraryIdentifier == null)
                {
                    return;
                }

                // Stores the pattern, then only the file-name part of the library identifier. For
                // example, "Libs\Parts.PcbLib" becomes "Parts.PcbLib", and a bare name stays
                // unchanged.
                ParentObject?.SetState_Pattern(result.FootprintName);
                ParentObject?.SetState_SourceFootprintLibrary(
                    Path.GetFileName(result.LibraryIdentifier));
                // Loads the chosen footprint from the local library file so its height and
                // description can be copied. A null or zero-address result leaves both unchanged
                // without failing the change.
                var footprintObj = GlobalVars.PCBServer?.LoadCompFromLibrary(
                    result.FootprintName, result.LibraryFilePath);
                if (footprintObj != null && footprintObj.I_ObjectAddress() != IntPtr.Zero)
                {
                    ParentObject?.SetState_Height(footprintObj.GetState_Height());
                    ParentObject?.SetState_FootprintDescription(
                        footprintObj.GetState_Description());
                }
            });

            // Runs after the domain call. Success is judged by reading the pattern back and
            // comparing it with the requested name, ordinal and case-sensitive.
            ParentObject?.SetState_XSizeYSize();
            var pattern = ParentObject?.GetState_Pattern();
            return pattern != null &&
                   string.Equals(pattern, result.FootprintName);
        }

        /// <summary>
        /// Call the interface of the selection and replacement footprint and return the result.
        /// </summary>
        /// <returns>Choice of the footprint.</returns>
        public FootprintSelectionResult ChooseFootprint()
        {
            // Without the integrated library manager there is no browser to show, so the selection
            // fails outright.
            var intLibManager = EDP.Utils.LoadIntegratedLibraryManager();
            if (intLibManager == null)
            {
                return FootprintSelectionResult.Fail;
            }

            // A rooted path such as "C:\Libs\Parts.PcbLib" is passed as a full path, while a bare
            // name is passed as name-with-type. A null library gives false from IsPathRooted, so
            // it is treated as a name.
            var libIdentifierKind = Path.IsPathRooted(SourceFootprintLibrary)
                ? TLibIdentifierKind.eLibIdentifierKind_FullPath
                : TLibIdentifierKind.eLibIdentifierKind_NameWithType;
            var libraryIdentifier = SourceFootprintLibrary;
            var footprint = Pattern;
            // The browser starts from the current library and pattern, updates both through ref,
            // and limits the choice to PCBLib entities. A successful result carries exactly the
            // three fields that ChangeComponentFootprint reads.
            var success = intLibManager.BrowseDatafileEntity(libIdentifierKind,
                ref libraryIdentifier, ref footprint, "PCBLib", out var localFilePath);
            return !success
                ? FootprintSelectionResult.Fail
                : new FootprintSelectionResult
                {
                    FootprintName = footprint,
                    LibraryFilePath = localFilePath,
                    LibraryIdentifier = libraryIdentifier,
                    IsSuccess = true
                };
        }
        
        #endregion
       
        #region BodyOpacity3D

        /// <summary>
        /// Null means the component has no bodies. A null assignment is written as 0 to every body,
        /// and a component without bodies ignores the value.
        /// </summary>
        [IgnoreValueDefined(IgnoreValue = null)]
        public float? BodyOpacity3D
        {
            get { return GetBodyOpacity3D(); }
            set
            {
                InvokeDomainMethod(() => SetBodyOpacity3D(value ?? 0f));
                OnPropertyChanged("BodyOpacity3D");
            }
        }

        /// <summary>
        /// Interface-style accessors over BodyOpacity3D. The getter maps null to 0, and the setter
        /// goes through the property, so it also raises the change notification.
        /// </summary>
        public float GetBody3dOpacity() => BodyOpacity3D ?? 0;

        public void SetBody3dOpacity(float opacity) => BodyOpacity3D = opacity;
        #endregion

        #region Private methods

        #region Vault Component

        /// <summary>
        /// Determine if the component comes from the vault library.
        /// </summary>
        /// <returns>True if comes from the vault library.</returns>
        private bool IsComponentFromVaultLibrary()
        {
            // A primitive that is no longer alive counts as not from the vault, so the Can* checks
            // treat it as editable.
            if (!PcbHelperService.IsPrimitiveAlive(ParentObject))
            {
                return false;
            }

            // Both conditions are required: a non-empty vault GUID and a source footprint library
            // that equals the vault package's library-source string. A vault GUID with a file
            // library counts as not from the vault.
            return (!string.IsNullOrEmpty(VaultGUID)) && string.Equals(
                SourceFootprintLibrary,
                LibrarySourceExtension.LibrarySourceToString(TLibrarySource.eVLTLibPackage));
        }

        #endregion
        #region Configurable Component Body

        /// <summary>
        /// Determine if the component is a configurable footprint.
        /// </summary>
        /// <returns>True if the component is a configurable footprint.</returns>
        private bool IsConfigurableFootprint()
        {
            // A primitive that is no longer alive counts as not configurable.
            if (!PcbHelperService.IsPrimitiveAlive(ParentObject))
            {
                return false;
            }

            if (!ParentObject.IsConfigurableFootprint())
            {
                // Besides the component's own flag, a designator whose text is exactly ".LEGEND"
                // also counts as configurable. Before Initialize, designator is null and the
                // null-conditional yields false.
                return string.Equals(designator?.GetState_Text(), ".LEGEND");
            }

            return true;
        }
        #region BodyOpacity3D

        /// <summary>
        /// Reads only the first body found; the result is null when the component has none.
        /// </summary>
        private float? GetBodyOpacity3D()
        {
            var componentBodies = GetComponentBodies();
            return componentBodies.FirstOrDefault()?.GetBodyOpacity3D();
        }

        private void SetBodyOpacity3D(float value)
        {
            // Writes the same opacity to every body, so a single read afterwards represents them
            // all.
            foreach (var componentBody in GetComponentBodies())
            {
                componentBody.SetBodyOpacity3D(value);
            }
        }
        #endregion
        /// <summary>
        /// A lazy iterator. The group iterator is created on the first MoveNext and destroyed in
        /// finally when enumeration ends or the enumerator is disposed. A null parent yields
        /// nothing and creates no iterator.
        /// </summary>
        private IEnumerable<IPCB_ComponentBody> GetComponentBodies()
        {
            if (ParentObject == null)
            {
                yield break;
            }

            var iterator = ParentObject.GroupIterator_Create();
            try
            {
                // The filter asks only for component-body objects. The type test below still skips
                // anything that does not implement IPCB_ComponentBody.
                iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eComponentBodyObject));
                var primitive = iterator.FirstPCBObject();
                while (primitive != null)
                {
                    if (primitive is IPCB_ComponentBody body)
                    {
                        yield return body;
                    }

                    primitive = iterator.NextPCBObject();
                }
            }
            finally
            {
                ParentObject.GroupIterator_Destroy(ref iterator);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Does nothing when the parent is not a component.
        /// </summary>
        public void ShowLibraryInExplorer()
        {
            ParentObject?.ShowLibraryInExplorer();
        }

        /// <summary>
        /// Get the parameters by name
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <returns>IPCB_Primitive object</returns>
        public IPCB_Primitive GetParameterByName(string parameterName)
        {
            // Returns the designator or comment text object for those names, case-insensitive, and
            // null for any other name. A null name throws on ToLower.
            if (parameterName.ToLower() == "designator")
                return designator;
            if (parameterName.ToLower() == "comment")
                return comment;

            return null;
        }

        #region Component Area

        /// <summary>
        /// Area of the component
        /// </summary>
        public double Area
        {
            // Reads 0 when the component does not implement IPCB_AreaCalculation. The setter then
            // does nothing, and this setter raises no change notification.
            get => (ParentObject as IPCB_AreaCalculation)?.GetState_Area() ?? 0;
            set
            {
                InvokeDomainMethod(() =>
                {
                    if (ParentObject is IPCB_AreaCalculation agent)
                    {
                        agent.SetState_Area(value);
                    }
                });
            }
        }

        #endregion

        #region GridManager
       
        /// <summary>
        /// Null when the board is missing or is not an IPCB_Board2. ActivePlacementGrid then
        /// becomes null, and all grid coordinates become unavailable.
        /// </summary>
        public IPCB_GridManager GridManager => (Board as IPCB_Board2)?.GetState_GridManager();
        #endregion

        #region ActivePlacementGrid

        /// <summary>
        /// Returns a grid only when one applies to the component, is not the default grid and is
        /// marked as a component grid. It is recomputed on every read, and the coordinate
        /// properties read it several times per call.
        /// </summary>
        public IPCB_PlacementGrid ActivePlacementGrid
        {
            get
            {
                var grid = GridManager?.FindApplicableGrid(ParentObject);
                if (grid is null || grid.GetProperty_IsDefault() ||
                    !grid.GetProperty_ComponentGrid())
                {
                    return null;
                }

                return grid;
            }
        }
        #endregion

        #region New coordinates

        /// <summary>
        /// Name of the active grid
        /// </summary>
        public string GridName => ActivePlacementGrid?.GetProperty_NameW();

        #region Cartesian

        /// <summary>
        /// Cartesian coordinate availability
        /// </summary>
        public bool CartesianCoordAvailable => ActivePlacementGrid is IPCB_CartesianGrid;

        /// <summary>
        /// The grid-relative X is the absolute X minus the grid origin's X. For example, location
        /// 1000 with origin 200 reads 800, and setting 500 writes 700. Without a Cartesian grid it
        /// reads 0 and ignores sets.
        /// </summary>
        public int CartesianX
        {
            get
            {
                if (!CartesianCoordAvailable)
                {
                    return 0;
                }

                TCoordPoint orig = ActivePlacementGrid.GetProperty_Origin();
                return GetLocationX() - orig.x;
            }
            set
            {
                if (!CartesianCoordAvailable)
                {
                    return;
                }

                TCoordPoint orig =
                    ActivePlacementGrid.GetProperty_Origin();

                // The method group SetLocationX is applied through CallDomainSetter to the
                // absolute value, so the grid offset is added back before writing.
                CallDomainSetter(SetLocationX, value + orig.x);
            }
        }

        /// <summary>
        /// The Y counterpart of CartesianX. It reads the absolute Y minus the origin's Y and adds
        /// the origin's Y back when written.
        /// </summary>
        public int CartesianY
        {
            get
            {
                if (!CartesianCoordAvailable)
                {
                    return 0;
                }

                TCoordPoint orig = ActivePlacementGrid.GetProperty_Origin();
                return GetLocationY() - orig.y;
            }
            set
            {
                if (!CartesianCoordAvailable)
                {
                    return;
                }

                TCoordPoint orig = ActivePlacementGrid.GetProperty_Origin();

                CallDomainSetter(SetLocationY, value + orig.y);
            }
        }
        #endregion

        #region Polar

        /// <summary>
        /// Polar coordinate availability
        /// </summary>
        public bool PolarCoordAvailable => ActivePlacementGrid is IPCB_PolarGrid;

        /// <summary>
        /// The component's angle about the polar grid, computed from its absolute location. It
        /// reads 0 when no polar grid applies.
        /// </summary>
        public double PolarCoordAngle
        {
            get
            {
                if (!PolarCoordAvailable)
                {
                    return 0;
                }

                var grid = (IPCB_PolarGrid)ActivePlacementGrid;
                return grid.CoordToAngle(ParentObject.GetState_XLocation(), ParentObject.GetState_YLocation());
            }
            set
            {
                if (!PolarCoordAvailable)
                {
                    return;
                }

                var polarGrid = (IPCB_PolarGrid)ActivePlacementGrid;
                // The delta is taken before moving. For example, a change from 30 to 90 gives a
                // delta of 60, and the component turns by that much so its orientation relative to
                // the radius is kept.
                var delta = value - PolarCoordAngle;
                InvokeDomainMethod(() =>
                {
                    // The target point uses the new angle with the current radius. The component
                    // is rotated in place about its own location first and then moved to that
                    // point.
                    polarGrid.AngleRadiusToCoord(value, PolarCoordRadius, out var x, out var y);
                    ParentObject.RotateAroundXY(ParentObject.GetState_XLocation(), ParentObject.GetState_YLocation(), delta);
                    ParentObject.MoveToXY(x, y);
                });
            }
        }

        /// <summary>
        /// The component's distance from the polar grid's centre, as computed by the grid. It reads
        /// 0 when no polar grid applies.
        /// </summary>
        public int PolarCoordRadius
        {
            get
            {
                if (!PolarCoordAvailable)
                {
                    return 0;
                }

                var grid = (IPCB_PolarGrid)ActivePlacementGrid;
                return grid.CoordToRadius(ParentObject.GetState_XLocation(), ParentObject.GetState_YLocation());
            }
            set
            {
                if (!PolarCoordAvailable)
                {
                    return;
                }

                var polarGrid = (IPCB_PolarGrid)ActivePlacementGrid;
                InvokeDomainMethod(() =>
                {
                    // Keeps the current angle and moves the component to the point at the new
                    // radius. Unlike the angle setter, it does not rotate the component.
                    polarGrid.AngleRadiusToCoord(PolarCoordAngle, value, out var x, out var y);
                    ParentObject.MoveToXY(x, y);
                });
            }
        }

        /// <summary>
        /// The component's rotation relative to its radial angle, normalised by GeometryHelper. It
        /// reads 0 when no polar grid applies.
        /// </summary>
        public double PolarCoordRotation
        {
            get
            {
                if (!PolarCoordAvailable)
                {
                    return 0;
                }

                var polarGrid = (IPCB_PolarGrid)ActivePlacementGrid;
                return GeometryHelper.NormalizeAngleNo360(Rotation - polarGrid.CoordToAngle(ParentObject.GetState_XLocation(), ParentObject.GetState_YLocation()));
            }
            set
            {
                if (!PolarCoordAvailable)
                {
                    return;
                }

                // Rotating by this delta makes Rotation minus the angle equal the value. For
                // example, with Rotation 100 and angle 30, setting 20 gives a delta of -50,
                // Rotation becomes 50, and 50 - 30 = 20.
                var delta = value + PolarCoordAngle - Rotation;
                InvokeDomainMethod(() => ParentObject?.RotateAroundXY(ParentObject.GetState_XLocation(), ParentObject.GetState_YLocation(), delta));
            }
        }
        #endregion

        #endregion

        #region Reusable Component Info

        /// <summary>
        /// Resets the link flag, then searches the reuse blocks of the flattened project that owns
        /// the board. A missing document, no blocks or union index 0 stores Empty. When no union or
        /// no matching block is found, reusableBlockInfo keeps its previous value, which is null on
        /// the lazy path.
        /// </summary>
        public void InitializeReusableComponentInfo()
        {
            IsLinkedToReusableBlock = false;

            // Any null along the chain, whether board, file name, project or document, ends in the
            // Empty branch below.
            var document = PcbHelper.GetProjectByFilePath(this.Board?.GetState_FileName())?.DM_DocumentFlattened();
            if (document == null)
            {
                SetEmptyReusableBlockInfo();
                return;
            }
            var reuseBlocks = document.DM_ReuseBlocks();
            if (reuseBlocks == null || reuseBlocks.DM_GetReuseBlockCount() == 0)
            {
                SetEmptyReusableBlockInfo();
                return;
            }
            var boardUnionManager = Board as IPCB_BoardUnionManager;
            // Union index 0 is treated as belonging to no union, so the component cannot be
            // linked.
            var unionIndex = ParentObject.GetState_UnionIndex();
            if (unionIndex == 0)
            {
                SetEmptyReusableBlockInfo();
                return;
            }
            var union = boardUnionManager?.GetState_UnionsByUnionIndex(unionIndex);
            if (union != null)
            {
                // The first block whose ID matches ends the search, so later blocks matching the
                // same union name are ignored.
                for (int i = 0; i < reuseBlocks.DM_GetReuseBlockCount(); i++)
                {
                    var reuseBlock = reuseBlocks.DM_GetReuseBlockByIndex(i);
                    if (reuseBlock != null)
                    {
                        // This is a case-insensitive substring test, not an equality test. A union
                        // name "grp_BLK7_a" matches block ID "blk7". A null union name gives a
                        // null comparison result, which counts as no match.
                        if (union.GetState_Name()?.IndexOf(reuseBlock.DM_BlockID(), StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SetReusableBlockInfo(reuseBlock);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the info from the block and copies its item, vault and revision GUIDs. This is
        /// the only place IsLinkedToReusableBlock becomes true.
        /// </summary>
        private void SetReusableBlockInfo(IReuseBlock reuseBlock)
        {
            reusableBlockInfo = new ReusableBlockInfo(reuseBlock, null)
            {
                ItemGUID = reuseBlock.DM_BlockItemGUID(),
                VaultGUID = reuseBlock.DM_BlockVaultGUID(),
                RevisionGUID = reuseBlock.DM_BlockItemRevisionGUID()
            };
            IsLinkedToReusableBlock = true;
        }

        private void SetEmptyReusableBlockInfo()
        {
            // The flag stays false from the reset at the start of InitializeReusableComponentInfo.
            reusableBlockInfo = ReusableBlockInfo.Empty;
        }

        /// <summary>
        /// Cache for ReusableBlockInfo. A direct call to InitializeReusableComponentInfo overwrites
        /// it whenever the search reaches a store.
        /// </summary>
        private ReusableBlockInfo reusableBlockInfo;
        /// <summary>
        /// Computed on the first read and kept while non-null. If the search left it null, the next
        /// read runs the search again.
        /// </summary>
        public ReusableBlockInfo ReusableBlockInfo => reusableBlockInfo ?? (reusableBlockInfo = GetReusableBlockInfo());

        private ReusableBlockInfo GetReusableBlockInfo()
        {
            InitializeReusableComponentInfo();
            return reusableBlockInfo;
        }

        /// <summary>
        /// Publicly settable, but InitializeReusableComponentInfo resets it to false at the start
        /// of every search.
        /// </summary>
        public bool IsLinkedToReusableBlock { get; set; }

        /// <summary>
        /// Reading this can trigger the lazy reuse-block search. Empty info, or info without a
        /// block, counts as not reusable.
        /// </summary>
        public bool IsReusableComponent => ReusableBlockInfo?.ReuseBlock != null;

        #endregion

        #region Implementation of IPcbPrimitiveWithDesignatorLink

        /// <summary>
        /// The designator link is never read-only for components.
        /// </summary>
        bool IPcbPrimitiveWithDesignatorLink.DesignatorReadOnly => false;

        #endregion

        /// <summary>
        /// In single-layer mode the choices are built from signal, internal plane, mechanical and
        /// misc layers and then filtered by ApplyValidLayerSet. In every other mode the base list
        /// is used unchanged.
        /// </summary>
        public override IEnumerable<IPCB_LayerObject> GetAvailableLayers()
        {
            if (Board is IPCB_BoardEx boardEx &&
                boardEx.GetState_SingleLayerMode())
            {
                return ApplyValidLayerSet(((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService
                    .GetSignalLayers(Board, true)
                    .Concat(EnumerateInternalPlaneLayers())
                    .Concat(EnumerateMechanicalLayers(false))
                    .Concat(EnumerateMiscLayers(false, false)));
            }
            return base.GetAvailableLayers();
        }

        /// <summary>
        /// Type identifier reported instead of the base one while IsInReuseBlockDisplayMode is
        /// true.
        /// </summary>
        public static Guid PcbReuseBlockDataObjectType = new Guid("3e2bd722-2e09-42a6-b4b9-c7a1f015a623");
        public bool IsInReuseBlockDisplayMode { get; set; }

        public override Guid ObjectTypeId
        {
            get
            {
                // Switching the display mode changes the type identifier reported from the next
                // read onward.
                return IsInReuseBlockDisplayMode ? PcbReuseBlockDataObjectType : base.ObjectTypeId;
            }
        }

        public override int ObjectId => (int)TObjectId.eComponentObject;

        /// <summary>
        /// Each of these properties forwards to a private Get/Set pair below. Every setter in that
        /// group goes through CallDomainSetter and then raises a change named after its property.
        /// </summary>
        public double Rotation { get => GetRotation(); set => SetRotation(value); }

        public int Height { get => GetHeight(); set => SetHeight(value); }

        public TComponentKind ComponentKind { get => GetComponentKind(); set => SetComponentKind(value); }

        public bool LockPrimitives { get => GetLockPrimitives(); set => SetLockPrimitives(value); }

        public bool LockStrings { get => GetLockStrings(); set => SetLockStrings(value); }

        public bool ShowDesignator { get => GetShowDesignator(); set => SetShowDesignator(value); }

        public bool ShowComment { get => GetShowComment(); set => SetShowComment(value); }

        public string SourceDescription { get => GetSourceDescription(); set => SetSourceDescription(value); }

        public bool EnablePinSwapping { get => GetEnablePinSwapping(); set => SetEnablePinSwapping(value); }

        public bool EnablePartSwapping { get => GetEnablePartSwapping(); set => SetEnablePartSwapping(value); }

        public string SourceHierarchicalPath { get => GetSourceHierarchicalPath(); set => SetSourceHierarchicalPath(value); }

        public string SourceDesignator { get => GetSourceDesignator(); set => SetSourceDesignator(value); }

        /// <summary>
        /// From here down, the Designator and Comment members read and write the cached text
        /// objects, so they need Initialize to have run, except the two AutoPos properties, which
        /// use the component.
        /// </summary>
        public TV7_Layer DesignatorLayer { get => GetDesignatorLayer(); set => SetDesignatorLayer(value); }

        public string DesignatorText { get => GetDesignatorText(); set => SetDesignatorText(value); }

        public TTextAutoposition DesignatorAutoPos { get => GetDesignatorAutoPos(); set => SetDesignatorAutoPos(value); }

        public double DesignatorRotation { get => GetDesignatorRotation(); set => SetDesignatorRotation(value); }

        public TTextKind DesignatorTextKind { get => GetDesignatorTextKind(); set => SetDesignatorTextKind(value); }

        public int DesignatorTextHeight { get => GetDesignatorTextHeight(); set => SetDesignatorTextHeight(value); }

        public int DesignatorStrokeWidth { get => GetDesignatorStrokeWidth(); set => SetDesignatorStrokeWidth(value); }

        public bool DesignatorFontBold { get => GetDesignatorFontBold(); set => SetDesignatorFontBold(value); }

        public bool DesignatorFontItalic { get => GetDesignatorFontItalic(); set => SetDesignatorFontItalic(value); }

        public bool DesignatorFontInverted { get => GetDesignatorFontInverted(); set => SetDesignatorFontInverted(value); }

        public int DesignatorFontTTFOffsetFromInvertedRect { get => GetDesignatorFontTTFOffsetFromInvertedRect(); set => SetDesignatorFontTTFOffsetFromInvertedRect(value); }

        public int DesignatorFontInvertedTTTextBorder { get => GetDesignatorFontInvertedTTTextBorder(); set => SetDesignatorFontInvertedTTTextBorder(value); }

        public TV7_Layer CommentLayer { get => GetCommentLayer(); set => SetCommentLayer(value); }

        public string CommentText { get => GetCommentText(); set => SetCommentText(value); }

        public TTextAutoposition CommentAutoPos { get => GetCommentAutoPos(); set => SetCommentAutoPos(value); }

        public double CommentRotation { get => GetCommentRotation(); set => SetCommentRotation(value); }

        public TTextKind CommentTextKind { get => GetCommentTextKind(); set => SetCommentTextKind(value); }

        public int CommentTextHeight { get => GetCommentTextHeight(); set => SetCommentTextHeight(value); }

        public int CommentStrokeWidth { get => GetCommentStrokeWidth(); set => SetCommentStrokeWidth(value); }

        public bool CommentFontBold { get => GetCommentFontBold(); set => SetCommentFontBold(value); }

        public bool CommentFontItalic { get => GetCommentFontItalic(); set => SetCommentFontItalic(value); }

        public bool CommentFontInverted { get => GetCommentFontInverted(); set => SetCommentFontInverted(value); }

        public int CommentFontTTFOffsetFromInvertedRect { get => GetCommentFontTTFOffsetFromInvertedRect(); set => SetCommentFontTTFOffsetFromInvertedRect(value); }

        public int CommentFontInvertedTTTextBorder { get => GetCommentFontInvertedTTTextBorder(); set => SetCommentFontInvertedTTTextBorder(value); }

        /// <summary>
        /// The read-only members below read live component state. VaultGUID, ItemGUID and
        /// RevisionGUID also feed ShowInVaultExplorer, and VaultGUID feeds Source and the
        /// vault-library check.
        /// </summary>
        public string SourceComponentLibrary => GetSourceComponentLibrary();

        public string SourceLibReference => GetSourceLibReference();

        public string VaultGUID => GetVaultGUID();

        public string ItemGUID => GetItemGUID();

        public string RevisionGUID => GetRevisionGUID();

        public string UniqueId { get => GetUniqueId(); set => SetUniqueId(value); }

        private double GetRotation()
        {
            return ParentObject.GetState_Rotation();
        }

        private void SetRotation(double newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Rotation(val), newValue);
            OnPropertyChanged("Rotation");
        }

        private int GetHeight()
        {
            return ParentObject.GetState_Height();
        }

        private void SetHeight(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Height(val), newValue);
            OnPropertyChanged("Height");
        }

        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }

        private void SetComponentKind(TComponentKind newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ComponentKind(val), newValue);
            OnPropertyChanged("ComponentKind");
        }

        private bool GetLockPrimitives()
        {
            return ParentObject.GetState_PrimitiveLock();
        }

        /// <summary>
        /// LockPrimitives maps to the component's primitive-lock state.
        /// </summary>
        private void SetLockPrimitives(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_PrimitiveLock(val), newValue);
            OnPropertyChanged("LockPrimitives");
        }

        private bool GetLockStrings()
        {
            return ParentObject.GetState_LockStrings();
        }

        private void SetLockStrings(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_LockStrings(val), newValue);
            OnPropertyChanged("LockStrings");
        }

        private bool GetShowDesignator()
        {
            return ParentObject.GetState_NameOn();
        }

        /// <summary>
        /// ShowDesignator maps to the component's NameOn flag, and ShowComment below maps to
        /// CommentOn.
        /// </summary>
        private void SetShowDesignator(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_NameOn(val), newValue);
            OnPropertyChanged("ShowDesignator");
        }

        private bool GetShowComment()
        {
            return ParentObject.GetState_CommentOn();
        }

        private void SetShowComment(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_CommentOn(val), newValue);
            OnPropertyChanged("ShowComment");
        }

        private string GetSourceDescription()
        {
            return ParentObject.GetState_SourceDescription();
        }

        private void SetSourceDescription(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_SourceDescription(val), newValue);
            OnPropertyChanged("SourceDescription");
        }

        private bool GetEnablePinSwapping()
        {
            return ParentObject.GetState_EnablePinSwapping();
        }

        private void SetEnablePinSwapping(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_EnablePinSwapping(val), newValue);
            OnPropertyChanged("EnablePinSwapping");
        }

        private bool GetEnablePartSwapping()
        {
            return ParentObject.GetState_EnablePartSwapping();
        }

        private void SetEnablePartSwapping(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_EnablePartSwapping(val), newValue);
            OnPropertyChanged("EnablePartSwapping");
        }

        private string GetSourceHierarchicalPath()
        {
            return ParentObject.GetState_SourceHierarchicalPath();
        }

        private void SetSourceHierarchicalPath(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_SourceHierarchicalPath(val), newValue);
            OnPropertyChanged("SourceHierarchicalPath");
        }

        private string GetSourceDesignator()
        {
            return ParentObject.GetState_SourceDesignator();
        }

        private void SetSourceDesignator(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_SourceDesignator(val), newValue);
            OnPropertyChanged("SourceDesignator");
        }

        private TV7_Layer GetDesignatorLayer()
        {
            return designator.GetState_V7Layer();
        }

        /// <summary>
        /// Writes the designator's V7 layer; CommentLayer does the same on the comment text object.
        /// </summary>
        private void SetDesignatorLayer(TV7_Layer newValue)
        {
            CallDomainSetter(val => designator.SetState_V7Layer(val), newValue);
            OnPropertyChanged("DesignatorLayer");
        }

        private string GetDesignatorText()
        {
            return designator.GetState_Text();
        }

        private void SetDesignatorText(string newValue)
        {
            CallDomainSetter(val => designator.SetState_Text(val), newValue);
            OnPropertyChanged("DesignatorText");
        }

        private TTextAutoposition GetDesignatorAutoPos()
        {
            return ParentObject.GetState_NameAutoPos();
        }

        /// <summary>
        /// The designator's auto-position is stored on the component, not on the designator text
        /// object.
        /// </summary>
        private void SetDesignatorAutoPos(TTextAutoposition newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_NameAutoPos(val), newValue);
            OnPropertyChanged("DesignatorAutoPos");
        }

        private double GetDesignatorRotation()
        {
            return designator.GetState_Rotation();
        }

        private void SetDesignatorRotation(double newValue)
        {
            CallDomainSetter(val => designator.SetState_Rotation(val), newValue);
            OnPropertyChanged("DesignatorRotation");
        }

        private TTextKind GetDesignatorTextKind()
        {
            return designator.GetState_TextKind();
        }

        private void SetDesignatorTextKind(TTextKind newValue)
        {
            CallDomainSetter(val => designator.SetState_TextKind(val), newValue);
            OnPropertyChanged("DesignatorTextKind");
        }

        private int GetDesignatorTextHeight()
        {
            return designator.GetState_Size();
        }

        /// <summary>
        /// The text height is the text object's Size state; the comment counterpart uses the same
        /// mapping.
        /// </summary>
        private void SetDesignatorTextHeight(int newValue)
        {
            CallDomainSetter(val => designator.SetState_Size(val), newValue);
            OnPropertyChanged("DesignatorTextHeight");
        }

        private int GetDesignatorStrokeWidth()
        {
            return designator.GetState_Width();
        }

        /// <summary>
        /// The stroke width is the text object's Width state.
        /// </summary>
        private void SetDesignatorStrokeWidth(int newValue)
        {
            CallDomainSetter(val => designator.SetState_Width(val), newValue);
            OnPropertyChanged("DesignatorStrokeWidth");
        }

        private bool GetDesignatorFontBold()
        {
            return designator.GetState_Bold();
        }

        private void SetDesignatorFontBold(bool newValue)
        {
            CallDomainSetter(val => designator.SetState_Bold(val), newValue);
            OnPropertyChanged("DesignatorFontBold");
        }

        private bool GetDesignatorFontItalic()
        {
            return designator.GetState_Italic();
        }

        private void SetDesignatorFontItalic(bool newValue)
        {
            CallDomainSetter(val => designator.SetState_Italic(val), newValue);
            OnPropertyChanged("DesignatorFontItalic");
        }

        private bool GetDesignatorFontInverted()
        {
            return designator.GetState_Inverted();
        }

        private void SetDesignatorFontInverted(bool newValue)
        {
            CallDomainSetter(val => designator.SetState_Inverted(val), newValue);
            OnPropertyChanged("DesignatorFontInverted");
        }

        private int GetDesignatorFontTTFOffsetFromInvertedRect()
        {
            return designator.GetState_TTFOffsetFromInvertedRect();
        }

        private void SetDesignatorFontTTFOffsetFromInvertedRect(int newValue)
        {
            CallDomainSetter(val => designator.SetState_TTFOffsetFromInvertedRect(val), newValue);
            OnPropertyChanged("DesignatorFontTTFOffsetFromInvertedRect");
        }

        private int GetDesignatorFontInvertedTTTextBorder()
        {
            return designator.GetState_InvertedTTTextBorder();
        }

        private void SetDesignatorFontInvertedTTTextBorder(int newValue)
        {
            CallDomainSetter(val => designator.SetState_InvertedTTTextBorder(val), newValue);
            OnPropertyChanged("DesignatorFontInvertedTTTextBorder");
        }

        private TV7_Layer GetCommentLayer()
        {
            return comment.GetState_V7Layer();
        }

        private void SetCommentLayer(TV7_Layer newValue)
        {
            CallDomainSetter(val => comment.SetState_V7Layer(val), newValue);
            OnPropertyChanged("CommentLayer");
        }

        private string GetCommentText()
        {
            return comment.GetState_Text();
        }

        private void SetCommentText(string newValue)
        {
            CallDomainSetter(val => comment.SetState_Text(val), newValue);
            OnPropertyChanged("CommentText");
        }

        private TTextAutoposition GetCommentAutoPos()
        {
            return ParentObject.GetState_CommentAutoPos();
        }

        private void SetCommentAutoPos(TTextAutoposition newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_CommentAutoPos(val), newValue);
            OnPropertyChanged("CommentAutoPos");
        }

        private double GetCommentRotation()
        {
            return comment.GetState_Rotation();
        }

        private void SetCommentRotation(double newValue)
        {
            CallDomainSetter(val => comment.SetState_Rotation(val), newValue);
            OnPropertyChanged("CommentRotation");
        }

        private TTextKind GetCommentTextKind()
        {
            return comment.GetState_TextKind();
        }

        private void SetCommentTextKind(TTextKind newValue)
        {
            CallDomainSetter(val => comment.SetState_TextKind(val), newValue);
            OnPropertyChanged("CommentTextKind");
        }

        private int GetCommentTextHeight()
        {
            return comment.GetState_Size();
        }

        private void SetCommentTextHeight(int newValue)
        {
            CallDomainSetter(val => comment.SetState_Size(val), newValue);
            OnPropertyChanged("CommentTextHeight");
        }

        private int GetCommentStrokeWidth()
        {
            return comment.GetState_Width();
        }

        private void SetCommentStrokeWidth(int newValue)
        {
            CallDomainSetter(val => comment.SetState_Width(val), newValue);
            OnPropertyChanged("CommentStrokeWidth");
        }

        private bool GetCommentFontBold()
        {
            return comment.GetState_Bold();
        }

        private void SetCommentFontBold(bool newValue)
        {
            CallDomainSetter(val => comment.SetState_Bold(val), newValue);
            OnPropertyChanged("CommentFontBold");
        }

        private bool GetCommentFontItalic()
        {
            return comment.GetState_Italic();
        }

        private void SetCommentFontItalic(bool newValue)
        {
            CallDomainSetter(val => comment.SetState_Italic(val), newValue);
            OnPropertyChanged("CommentFontItalic");
        }

        private bool GetCommentFontInverted()
        {
            return comment.GetState_Inverted();
        }

        private void SetCommentFontInverted(bool newValue)
        {
            CallDomainSetter(val => comment.SetState_Inverted(val), newValue);
            OnPropertyChanged("CommentFontInverted");
        }

        private int GetCommentFontTTFOffsetFromInvertedRect()
        {
            return comment.GetState_TTFOffsetFromInvertedRect();
        }

        private void SetCommentFontTTFOffsetFromInvertedRect(int newValue)
        {
            CallDomainSetter(val => comment.SetState_TTFOffsetFromInvertedRect(val), newValue);
            OnPropertyChanged("CommentFontTTFOffsetFromInvertedRect");
        }

        private int GetCommentFontInvertedTTTextBorder()
        {
            return comment.GetState_InvertedTTTextBorder();
        }

        private void SetCommentFontInvertedTTTextBorder(int newValue)
        {
            CallDomainSetter(val => comment.SetState_InvertedTTTextBorder(val), newValue);
            OnPropertyChanged("CommentFontInvertedTTTextBorder");
        }

        private string GetSourceComponentLibrary()
        {
            return ParentObject.GetState_SourceComponentLibrary();
        }

        /// <summary>
        /// This value also serves as RevisionHRID.
        /// </summary>
        private string GetSourceLibReference()
        {
            return ParentObject.GetState_SourceLibReference();
        }

        private string GetVaultGUID()
        {
            return ParentObject.GetState_VaultGUID();
        }

        private string GetItemGUID()
        {
            return ParentObject.GetState_ItemGUID();
        }

        /// <summary>
        /// RevisionGUID comes from the component's item-revision GUID.
        /// </summary>
        private string GetRevisionGUID()
        {
            return ParentObject.GetState_ItemRevisionGUID();
        }

        private string GetUniqueId()
        {
            return ParentObject.GetState_SourceUniqueId();
        }

        /// <summary>
        /// UniqueId maps to the component's source unique ID.
        /// </summary>
        private void SetUniqueId(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_SourceUniqueId(val), newValue);
            OnPropertyChanged("UniqueId");
        }

        /// <summary>
        /// Runs base initialization first so ParentObject is available, then caches both text
        /// objects with an added RCW reference each. Dispose releases those references. A null
        /// parent leaves both fields null.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (ParentObject != null)
            {
                designator = ComObjectReleaser.AddRcwRef(ParentObject.GetState_Name());
                comment = ComObjectReleaser.AddRcwRef(ParentObject.GetState_Comment());
            }
        }

        /// <summary>
        /// Releases and nulls both cached text objects whatever the disposing flag is, then
        /// disposes the base. After this, designator- and comment-backed members cannot be used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ComObjectReleaser.ReleaseComObject(designator);
            // Nulling the field means a repeated Dispose passes null rather than the same
            // reference again.
            designator = null;
            ComObjectReleaser.ReleaseComObject(comment);
            comment = null;
            base.Dispose(disposing);
        }
    }
}
