/*
 * Exposes a schematic harness layout covering to the interactive properties panel as a bindable
 * data object. Simple properties read straight from the wrapped covering, and writes go through
 * the base class's domain-setter helpers followed by a property-changed notification. Designator
 * and comment handling is delegated to a designator/comment helper, and parameter editing to a
 * parametrized-group helper; both are created only by the two-argument constructor. When the
 * covering is also a library component, it exposes vault and library-link fields and source-change
 * operations. The harness length unit is cached and can be refreshed through UpdateLengthUnit,
 * which raises LengthUnitChanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using global::InteractiveProperties.Providers.Harness.DataModel.Collections;
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using SCHInterfaces;
using Melnotro.Edp.Classes.Utils;
using Rt_Schematic;
using RT_Workspace;
using RT_SafeInterfaceList;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Edp.UI.Controls.HarnessCovering;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessLayoutCoveringDataObject : SchGraphicalObjectDataObject, Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.IWrapperGroupEditDataObject<SchParameterWrapper>
        , Melnotro.Designer.InteractiveProperties.Contracts.IDataObject, ISchParametrizedGroupDataObject, Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract.INavigableToParameterDataObject
        , Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract.INavigableDataObject, IVaultItemRevision
    {
        /// <summary>
        /// Built only by the two-argument constructor; after the parameterless one it stays null,
        /// so the designator, comment and visibility members would throw NullReferenceException.
        /// </summary>
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;
        /// <summary>
        /// Also null after the parameterless constructor, so every parameter member needs the
        /// two-argument constructor first.
        /// </summary>
        private SchParametrizedGroupDataObjectImplementation parametrizedGroupImplementation;

        public SchHarnessLayoutCoveringDataObject()
            : base()
        {

        }

        public SchHarnessLayoutCoveringDataObject(ISch_HarnessLayoutCovering parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            // The `as` cast gives the helper null when the covering does not implement the
            // designator/comment owner interface, rather than throwing here.
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
            // This hard cast throws InvalidCastException if the covering is not a parametrized
            // group; IsSupportedParameter limits the helper to plain parameters.
            parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(this, (ISch_ParametrizedGroup)ParentObject, IsSupportedParameter);
        }

        protected ISch_HarnessLayoutCovering ParentObject
        {
            get { return base.ParentObject as ISch_HarnessLayoutCovering; }
        }

        public override int ObjectId
        {
            get { return 104; }
        }

        /// <summary>
        /// Rebuilds a new list from the covering's items on every read, so callers get a snapshot
        /// rather than a live view.
        /// </summary>
        public IReadOnlyList<SchHarnessLayoutCoveringCoveredItem> CoveredItems
        {
            get
            {
                var coveredItems = new List<SchHarnessLayoutCoveringCoveredItem>();

                int count = ParentObject.GetState_ItemsCount();

                for (int i = 0; i < count; i++)
                {
                    // An item whose graphical object is not a bundle, component or connection
                    // point matches none of the checks below and is left out of the result.
                    ISch_GraphicalObject go = ParentObject.GetState_Item(i).GetState_GraphicalObject();

                    var bundle = go as ISchHarnessBundle;
                    if (bundle != null)
                    {
                        // The length is converted for display with GetLengthUnit, which reads the
                        // document each time, not the cached LengthUnit.
                        var length = bundle.GetState_Length();

                        // A bundle with length 0 or a negative length is flagged NoLength; for
                        // example, length 0 gives NoLength and length 5000 gives NoCoveringIssue.
                        var issueType = length <= 0 ? HarnessCoveringIssueType.NoLength : HarnessCoveringIssueType.NoCoveringIssue;
                        coveredItems.Add(new SchHarnessLayoutCoveringCoveredItem(
                            "Bundle",
                            bundle.GetState_Designator().GetState_Text(),
                            bundle,
                            HarnessUnitConverter.InternalToHarnessUnitString(length, GetLengthUnit()),
                            issueType));
                        continue;
                    }

                    var component = go as ISchHarnessComponent;
                    if (component != null)
                    {
                        // Components and connection points carry no length text and are never
                        // flagged with an issue.
                        coveredItems.Add(new SchHarnessLayoutCoveringCoveredItem(
                            "Component",
                            component.GetState_Designator().GetState_Text(),
                            component,
                            "",
                            HarnessCoveringIssueType.NoCoveringIssue));
                        continue;
                    }

                    var harnessLayoutConnectionPoint = go as ISchHarnessLayoutConnectionPoint;
                    if (harnessLayoutConnectionPoint != null)
                    {
                        coveredItems.Add(new SchHarnessLayoutCoveringCoveredItem(
                            "Connection Point",
                            harnessLayoutConnectionPoint.GetState_Text(),
                            harnessLayoutConnectionPoint,
                            "",
                            HarnessCoveringIssueType.NoCoveringIssue));
                        continue;
                    }

                }

                return coveredItems;
            }
        }

        public bool IsSingleComponentMode
        {
            get
            {
                // Reports false when the document is not a schematic library, as well as when the
                // library itself says false.
                return (Document as ISch_Lib)?.GetState_IsSingleComponentMode() ?? false;
            }
        }

        public bool IsDocumentFileLessEditing
        {
            get
            {
                var doc = Document as ISch_Lib;
                if (doc == null)
                    return false;

                // Asks the EDMS service about the library's document name; a non-library document
                // short-circuits to false above.
                return DXP.Edms.IsDocumentFileLessEditing(doc.GetState_DocumentName());
            }
        }

        public bool IsFilelessMode
        {
            // IsInSchLibrary comes from the base class; both of the other conditions already
            // return false outside a library.
            get { return IsInSchLibrary && (IsSingleComponentMode || IsDocumentFileLessEditing); }
        }

        /// <summary>
        /// Both shortcuts read from the designator/comment helper, so they depend on the
        /// two-argument constructor.
        /// </summary>
        ISch_Parameter designator => designatorAndCommentImplementation.Designator;

        ISch_Parameter comment => designatorAndCommentImplementation.Comment;
        public bool DesignatorVisible
        {
            get { return designatorAndCommentImplementation.DesignatorVisible; }
            set { designatorAndCommentImplementation.DesignatorVisible = value; }
        }

        public bool DesignatorLocked
        {
            get { return designatorAndCommentImplementation.DesignatorLocked; }
            set { designatorAndCommentImplementation.DesignatorLocked = value; }
        }

        public bool CommentVisible
        {
            get { return designatorAndCommentImplementation.CommentVisible; }
            set { designatorAndCommentImplementation.CommentVisible = value; }
        }

        public bool CommentLocked
        {
            get { return designatorAndCommentImplementation.CommentLocked; }
            set { designatorAndCommentImplementation.CommentLocked = value; }
        }

        public TSize Thickness
        {
            get { return GetThickness(); }
            set { SetThickness(value); }
        }

        /// <summary>
        /// Maps the covering's stored numeric thickness to TSize; values 0 to 3 map in order, and
        /// any other value falls back to eMedium, so a stored 7 reads as eMedium.
        /// </summary>
        private TSize GetThickness()
        {
            switch (ParentObject.GetState_Thickness())
            {
                case 0:
                    return TSize.eZeroSize;
                case 1:
                    return TSize.eSmall;
                case 2:
                    return TSize.eMedium;
                case 3:
                    return TSize.eLarge;
                default:
                    return TSize.eMedium;
            }
        }

        void SetThickness(TSize newValue)
        {
            // Stores the enum's numeric value as a byte, which GetThickness maps back when the
            // property is read.
            byte val = (byte)newValue;

            CallDomainSetter(value =>
            {
                ParentObject.SetState_Thickness(value);
            }, val);

            OnPropertyChanged(nameof(Thickness));
        }

        public SchParameterWrapperCollection Parameters
        {
            get { return parametrizedGroupImplementation.Parameters; }
        }

        public SchParameterWrapperCollection Rules { get; }

        /// <summary>
        /// Filter passed to the parametrized-group helper, so only parameters that
        /// SchParameterHelper classifies as ParameterType.Parameter reach the Parameters
        /// collection.
        /// </summary>
        private bool IsSupportedParameter(ISch_Parameter parameter)
        {
            return SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter;
        }

        public void ReloadParameters()
        {
            parametrizedGroupImplementation.ReloadParameters();
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return parametrizedGroupImplementation.AddParameter(name, value);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.AddParameterCopy(parameter);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.EditParameter(parameter);
        }

        public bool ExistsParameterName(string parameterName)
        {
            return parametrizedGroupImplementation.ExistsParameterName(parameterName);
        }

        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination)
        {
            parametrizedGroupImplementation.UpdateParameter(source, destination);
        }

        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            parametrizedGroupImplementation.RemoveWrapper(parameter);
        }

        public ISchDocument CurrentDocument
        {
            get { return Document as ISchDocument; }
        }

        public IGraphicalObject WrappedGraphicalObject
        {
            get { return ParentObject as IGraphicalObject; }
        }

        public IGraphicalObject WrappedContainerGraphicalObject
        {
            get { return ParentObject?.GetState_SchBasicContainer() as IGraphicalObject; }
        }

        /// <summary>
        /// Checks the designator and comment first, then matches all of the covering's parameters
        /// by name, ignoring case; for example, "PARTNO" matches a parameter named "PartNo".
        /// </summary>
        public IGraphicalObject GetParameterByName(string parameterName)
        {
            var parameter = designatorAndCommentImplementation.GetParameterByName(parameterName);
            if (parameter != null)
            {
                return parameter;
            }

            foreach (var param in SchHelper.GetAllParameters((ISch_ParametrizedGroup)ParentObject, true))
            {
                if (string.Equals(param.GetState_Name(), parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    return param as IGraphicalObject;
                }

                // Each parameter that does not match is released right away; the matching one is
                // returned without release, so the caller gets a live reference.
                ComObjectReleaser.ReleaseComObject(param);
            }

            return null;
        }

        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
            // The vault update applies only when the covering is also a library component;
            // otherwise the call does nothing.
            var parentLibraryItem = ParentObject as ISch_LibraryComponent;
            if (parentLibraryItem != null)
            {
                InvokeDomainMethod(() =>
                {
                    VaultUtils.UpdateToVaultItemRevision(parentLibraryItem, updateData.VaultGuid, updateData.ItemGuid, updateData.RevisionGuid, updateData.RevisionHrid, updateData.VaultHrid);
                });
            }
        }

        /// <summary>
        /// Null when the covering is not a library component, which makes the link getters below
        /// return null and their setters do nothing.
        /// </summary>
        private ISch_LibraryComponent LibraryComponent
        {
            get { return ParentObject as ISch_LibraryComponent; }
        }

        public string SourceLibraryName
        {
            get { return LibraryComponent?.GetState_SourceLibraryName(); }
            set
            {
                // Returning early on an equal value avoids a domain write and a property-changed
                // event when nothing changes; the same guard appears in each link setter below.
                if (LibraryComponent == null || LibraryComponent.GetState_SourceLibraryName() == value)
                    return;

                CallDomainSetter(val =>
                  {
                      LibraryComponent.SetState_SourceLibraryName(val);
                  }, value);

                OnPropertyChanged(nameof(SourceLibraryName));
            }
        }

        public string VaultGUID
        {
            get { return LibraryComponent?.GetState_VaultGUID(); }
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_VaultGUID() == value)
                    return;

                CallDomainSetter(val =>
                  {
                      LibraryComponent.SetState_VaultGUID(val);
                  }, value);

                OnPropertyChanged(nameof(VaultGUID));
            }
        }

        public string ItemGUID
        {
            get { return LibraryComponent?.GetState_ItemGUID(); }
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_ItemGUID() == value)
                    return;

                CallDomainSetter(val =>
                {
                    LibraryComponent.SetState_ItemGUID(val);
                }, value);

                OnPropertyChanged(nameof(ItemGUID));
            }
        }

        public string RevisionGUID
        {
            get { return LibraryComponent?.GetState_RevisionGUID(); }
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_RevisionGUID() == value)
                    return;

                CallDomainSetter(val =>
                  {
                      LibraryComponent.SetState_RevisionGUID(val);
                  }, value);

                OnPropertyChanged(nameof(RevisionGUID));
            }
        }

        public string DesignItemId
        {
            get { return LibraryComponent?.GetState_DesignItemId(); }
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_DesignItemId() == value)
                    return;

                CallDomainSetter(val =>
                  {
                      LibraryComponent.SetState_DesignItemId(val);
                  }, value);

                OnPropertyChanged(nameof(DesignItemId));
            }
        }

        public ComponentSource Source
        {
            get
            {
                // Any non-empty vault GUID means the source is Vault; an empty or null GUID,
                // including the case with no library component, reports Library.
                if (!string.IsNullOrEmpty(VaultGUID))
                    return ComponentSource.Vault;

                return ComponentSource.Library;
            }
            set
            {
                // Whatever value is assigned, the setter clears the design item id and source
                // library name directly on the component, without a domain-setter call or a change
                // notification.
                if (LibraryComponent == null)
                    return;

                LibraryComponent.SetState_DesignItemId(string.Empty);
                LibraryComponent.SetState_SourceLibraryName(string.Empty);
            }
        }

        public string LibraryIdentifier
        {
            get { return LibraryComponent?.GetState_LibraryIdentifier(); }
        }

        public string LibraryPath
        {
            get { return LibraryComponent?.GetState_LibraryPath(); }
        }

        public event EventHandler<HarnessLengthUnitChangedEventArgs> LengthUnitChanged;

        /// <summary>
        /// Null means the unit must be read again; it is filled on the first read of LengthUnit and
        /// cleared by UpdateLengthUnit().
        /// </summary>
        private THarnessLengthUnit? lengthUnit;
        public THarnessLengthUnit LengthUnit
        {
            get
            {
                // Lazily loads the unit once; later reads return the cached value until
                // UpdateLengthUnit replaces or clears it.
                if (lengthUnit == null)
                    this.lengthUnit = GetLengthUnit();

                return lengthUnit.Value;
            }
        }

        private THarnessLengthUnit GetLengthUnit()
        {
            // Falls back to millimetres when the document is not a harness document, for example
            // while the object is edited outside a harness.
            var hDoc = Document as ISch_HarnessDocument;

            if (hDoc == null)
            {
                return THarnessLengthUnit.eMM;
            }

            return hDoc.GetState_LengthUnit();
        }

        /// <summary>
        /// Passing a unit stores it as the cache; passing nothing clears the cache, so reading
        /// LengthUnit in the next line reloads it from the document before the event is raised.
        /// </summary>
        public void UpdateLengthUnit(THarnessLengthUnit? unit = null)
        {
            lengthUnit = unit;
            // The event always carries the effective unit after the update, either the supplied
            // one or the freshly read document unit.
            OnLengthUnitChanged(new Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.HarnessLengthUnitChangedEventArgs(LengthUnit));
        }

        protected virtual void OnLengthUnitChanged(HarnessLengthUnitChangedEventArgs args)
        {
            LengthUnitChanged?.Invoke(this, args);
        }

        public TSize BorderSize
        {
            get { return GetBorderSize(); }
            set { SetBorderSize(value); }
        }

        public bool Transparent
        {
            get { return GetTransparent(); }
            set { SetTransparent(value); }
        }

        public string Designator
        {
            get { return GetDesignator(); }
            set { SetDesignator(value); }
        }

        public string Comment
        {
            get { return GetComment(); }
            set { SetComment(value); }
        }

        public THarnessBrush Brush
        {
            get { return GetBrush(); }
            set { SetBrush(value); }
        }

        public TComponentKind ComponentKind
        {
            get { return GetComponentKind(); }
            set { SetComponentKind(value); }
        }

        public long PhysicalStartPointDistance
        {
            get { return GetPhysicalStartPointDistance(); }
            set { SetPhysicalStartPointDistance(value); }
        }

        public long PhysicalEndPointDistance
        {
            get { return GetPhysicalEndPointDistance(); }
            set { SetPhysicalEndPointDistance(value); }
        }

        public long PhysicalLength
        {
            get { return GetPhysicalLength(); }
        }

        private TSize GetBorderSize()
        {
            return ParentObject.GetState_BorderSize();
        }

        void SetBorderSize(TSize newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_BorderSize(value);
            }, newValue);

            OnPropertyChanged(nameof(BorderSize));
        }

        private bool GetTransparent()
        {
            return ParentObject.GetState_Transparent();
        }

        void SetTransparent(bool newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_Transparent(value);
            }, newValue);

            OnPropertyChanged(nameof(Transparent));
        }

        private string GetDesignator()
        {
            return designator.GetState_Text();
        }

        void SetDesignator(string newValue)
        {
            // The designator and comment setters pass the parameter object itself to the wrapper,
            // unlike the other setters, which act on the covering.
            WrapAndCallDomainSetter(designator, value =>
            {
                designator.SetState_Text((string)value);
            }, newValue);

            OnPropertyChanged(nameof(Designator));
        }

        private string GetComment()
        {
            return comment.GetState_Text();
        }

        void SetComment(string newValue)
        {
            WrapAndCallDomainSetter(comment, value =>
            {
                comment.SetState_Text((string)value);
            }, newValue);

            OnPropertyChanged(nameof(Comment));
        }

        private THarnessBrush GetBrush()
        {
            return ParentObject.GetState_Brush();
        }

        void SetBrush(THarnessBrush newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_Brush(value);
            }, newValue);

            OnPropertyChanged(nameof(Brush));
        }

        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }

        void SetComponentKind(TComponentKind newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_ComponentKind(value);
            }, newValue);

            OnPropertyChanged(nameof(ComponentKind));
        }

        private long GetPhysicalStartPointDistance()
        {
            return ParentObject.GetState_PhysicalStartPointDistance();
        }

        void SetPhysicalStartPointDistance(long newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_PhysicalStartPointDistance(value);
            }, newValue);

            OnPropertyChanged(nameof(PhysicalStartPointDistance));
        }

        private long GetPhysicalEndPointDistance()
        {
            return ParentObject.GetState_PhysicalEndPointDistance();
        }

        void SetPhysicalEndPointDistance(long newValue)
        {
            CallDomainSetter(value =>
            {
                ParentObject.SetState_PhysicalEndPointDistance(value);
            }, newValue);

            OnPropertyChanged(nameof(PhysicalEndPointDistance));
        }

        private long GetPhysicalLength()
        {
            return ParentObject.GetState_PhysicalLength();
        }

        public bool ChangeComponentLibraryToVault(IEnumerable<SchHarnessLayoutCoveringDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            var result = false;
            // Each data object's covering must be a graphical object; Cast throws
            // InvalidCastException otherwise.
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();

            // The result is set inside the callback, so it stays false unless the callback runs
            // and the data-model utility reports success.
            InvokeSourceChangeAction(schComponents, () =>
            {
                // The utility takes a safe interface list, so the coverings are copied into a new
                // object list and wrapped before the call.
                SafeInterfaceList schComponentsList = new SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToVault((ISafeInterfaceList)schComponentsList, vaultGuid, allowSelectNew);
            });

            return result;
        }

        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchHarnessLayoutCoveringDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            var result = false;
            // Same flow as the vault variant, but it links the components to a named library and
            // table instead.
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();

            InvokeSourceChangeAction(schComponents, () =>
            {
                SafeInterfaceList schComponentsList = new SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToLibrary((ISafeInterfaceList)schComponentsList, libraryName, tableName, allowSelectNew);
            });

            return result;
        }

        public void ValidateLink()
        {
            LibraryComponent?.ValidateLink();
        }

        /// <summary>
        /// Opens the library chooser through this object's component, then applies the chosen
        /// result to every component passed in that has a covering, which may include this one.
        /// </summary>
        public void ChooseFromLibrary(SchHarnessLayoutCoveringDataObject[] components)
        {
            if (ParentObject == null)
                return;

            // The transaction spans the chooser and all replacements, and the finally block ends
            // it even if one of them throws.
            BeginTransaction();

            try
            {
                var result = LibraryComponent?.ChooseFromLibrary();
                if (result != null)
                {
                    // Nothing is applied when the chooser returns no result, when this covering is
                    // not a library component, or when Replace is false.
                    if (result.Value.Replace)
                    {
                        foreach (var component in components.Where(x => x.ParentObject != null))
                        {
                            // Each replacement runs as a domain method on that component's own
                            // covering rather than on this one.
                            InvokeDomainMethod(component.ParentObject, () =>
                            {
                                component.ApplyChosenComponent(result.Value.ComponentSearchResult);
                            });
                        }
                    }
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        /// Does nothing for a covering that is not a library component.
        /// </summary>
        private void ApplyChosenComponent(RT_ComponentSearch.TComponentSearchResult componentSearchResult)
        {
            LibraryComponent?.ApplyChosenComponent(componentSearchResult);
        }
    }
}
