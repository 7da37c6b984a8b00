/*
 * Exposes a schematic harness shield to the interactive properties panel as a bindable object.
 * Each public property reads its value from the underlying shield or from its designator and
 * comment parameters. Each setter writes through a base domain-setter helper and then raises a
 * change notification under the public property's name. The wire count and wire IDs for the bunch
 * come from the shield's combined list of connected wire unique IDs. Bulk actions, such as
 * changing the library source or choosing a replacement part, take a set of these objects and
 * apply the change to each of their shields.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.Classes.Utils;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using RT_ComponentSearch;
using RT_SafeInterfaceList;
using Rt_Schematic;
using RT_Workspace;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessShieldDataObject : SchHarnessBunchDataObject, INavigableToParameterDataObject, INavigableDataObject
    {
        /// <summary>
        /// Created only by the two-argument constructor. Holds the designator and comment
        /// parameters and their visibility and lock flags, which the members below forward to.
        /// </summary>
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;
        /// <summary>
        /// Null when the shield does not also implement ISch_LibraryComponent, which turns
        /// ShowInVaultExplorer, ValidateLink and ApplyChosenComponent into no-ops.
        /// </summary>
        private ISch_LibraryComponent LibraryComponent => ParentObject as ISch_LibraryComponent;

        public bool IsSingleComponentMode => (Document as ISch_Lib)?.GetState_IsSingleComponentMode() ?? false;
        public bool IsDocumentFileLessEditing => Document is ISch_Lib schLib && DXP.Edms.IsDocumentFileLessEditing(schLib.GetState_DocumentName());
        /// <summary>
        /// True only inside a schematic library that is either in single-component mode or edited
        /// without a file. A document that is not an ISch_Lib gives false for both inner checks.
        /// </summary>
        public bool IsFilelessMode => IsInSchLibrary && (IsSingleComponentMode || IsDocumentFileLessEditing);

        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;
        private ISch_Parameter comment => designatorAndCommentImplementation.Comment;
        public bool DesignatorVisible { get => designatorAndCommentImplementation.DesignatorVisible; set => designatorAndCommentImplementation.DesignatorVisible = value; }
        public bool DesignatorLocked { get => designatorAndCommentImplementation.DesignatorLocked; set => designatorAndCommentImplementation.DesignatorLocked = value; }
        public bool CommentVisible { get => designatorAndCommentImplementation.CommentVisible; set => designatorAndCommentImplementation.CommentVisible = value; }
        public bool CommentLocked { get => designatorAndCommentImplementation.CommentLocked; set => designatorAndCommentImplementation.CommentLocked = value; }

        /// <summary>
        /// The count comes from the shield's combined connected-wire ID list, the same list
        /// GetWireId indexes, so the two agree. A container that is not a harness shield counts as
        /// holding 0 wires.
        /// </summary>
        protected override int GetNumberOfWiresInBunch(ISch_BasicContainer bunchObjInterface)
        {
            if (bunchObjInterface is not SCHInterfaces.ISchHarnessShield harnessShield)
            {
                return 0;
            }
            return harnessShield.GetState_CombinedConnectedWiresUniqueIdsCount();
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the container is not a harness shield,
        /// matching the 0 count above.
        /// </summary>
        protected override string GetWireId(ISch_BasicContainer bunchObjInterface, int index)
        {
            if (bunchObjInterface is not SCHInterfaces.ISchHarnessShield harnessShield)
            {
                return string.Empty;
            }
            return harnessShield.GetState_CombinedConnectedWireUniqueId(index);
        }

        /// <summary>
        /// Gathers the shields behind the given objects and hands them to the library-change
        /// utility inside InvokeSourceChangeAction. usedAll starts false and is set only when that
        /// action runs the lambda, so the method returns false if the lambda never runs.
        /// </summary>
        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchHarnessShieldDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            bool usedAll = false;
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                // The utility takes a SafeInterfaceList, so the shields are copied into an object
                // list to build one.
                var componentProxy = new SafeInterfaceList(new List<object>(schComponents));
                usedAll = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToLibrary(componentProxy, libraryName, tableName, allowSelectNew);
            });

            return usedAll;
        }

        /// <summary>
        /// Same flow as ChangeComponentLibraryToLibrary, but the target source is identified by
        /// vaultGuid instead of a library and table name.
        /// </summary>
        public bool ChangeComponentLibraryToVault(IEnumerable<SchHarnessShieldDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            bool usedAll = false;
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var componentProxy = new SafeInterfaceList(new List<object>(schComponents));
                usedAll = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToVault(componentProxy, vaultGuid, allowSelectNew);
            });

            return usedAll;
        }

        public void ShowInVaultExplorer()
        {
            LibraryComponent?.ShowInVaultExplorer();
        }

        /// <summary>
        /// Opens the library chooser once, on this object's shield. The one chosen part is then
        /// applied to every passed object whose shield is not null, all within a single
        /// transaction.
        /// </summary>
        public void ChooseFromLibrary(SchHarnessShieldDataObject[] components)
        {
            // Returns before any transaction begins when this object has no harness shield, so
            // BeginTransaction and EndTransaction stay paired.
            if (ParentObject is null)
            {
                return;
            }

            BeginTransaction();
            try
            {
                var result = LibraryComponent?.ChooseFromLibrary();

                // Only a returned result with Replace set is applied. A null result, including the
                // one produced when the shield is not a library component, changes nothing. The
                // "is var" pattern only names the value for use inside the lambda.
                if (result is not null && result.Value.Replace && result.Value is var componentSearchResult)
                {
                    foreach (var component in components.Where(x => x.ParentObject is not null))
                    {
                        // Each shield is updated through InvokeDomainMethod with that shield as
                        // the target, not this object's shield.
                        InvokeDomainMethod(component.ParentObject, () =>
                        {
                            component.ApplyChosenComponent(componentSearchResult.ComponentSearchResult);
                        });
                    }
                }
            }
            finally
            {
                // Placed in finally so the transaction is closed even if the chooser or an apply
                // step throws.
                EndTransaction();
            }
        }

        private void ApplyChosenComponent(TComponentSearchResult componentSearchResult)
        {
            LibraryComponent?.ApplyChosenComponent(componentSearchResult);
        }

        public void ValidateLink()
        {
            LibraryComponent?.ValidateLink();
        }

        public SCHInterfaces.IGraphicalObject GetParameterByName(string parameterName)
        {
            return designatorAndCommentImplementation.GetParameterByName(parameterName);
        }

        /// <summary>
        /// Leaves designatorAndCommentImplementation unset. The designator, comment, visibility and
        /// lock members all read through it.
        /// </summary>
        public SchHarnessShieldDataObject()
        {
        }

        /// <summary>
        /// The base class receives the shield viewed as ISch_Rectangle. The helper gets the shield
        /// as a designator-and-comment owner (null if it is not one), plus OnPropertyChanged so it
        /// can raise notifications on this object.
        /// </summary>
        public SchHarnessShieldDataObject(ISch_HarnessShield parentObject, IDataObjectHelper DataObjectHelper) : base((ISch_Rectangle)parentObject, DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
        }

        /// <summary>
        /// Hides the base ParentObject with a harness-shield view, which is null when the stored
        /// parent is not an ISch_HarnessShield.
        /// </summary>
        protected new ISch_HarnessShield ParentObject => base.ParentObject as ISch_HarnessShield;

        public override int ObjectId => 92;

        /// <summary>
        /// Each property maps to a private get/set pair. The setters write through CallDomainSetter
        /// or WrapAndCallDomainSetter and then raise OnPropertyChanged with the public property's
        /// name.
        /// </summary>
        public TRotationBy90 Rotation { get => GetRotation(); set => SetRotation(value); }
        public THarnessShieldStyle Style { get => GetStyle(); set => SetStyle(value); }
        public string Designator { get => GetDesignator(); set => SetDesignator(value); }
        public string Comment { get => GetComment(); set => SetComment(value); }
        public TComponentKind ComponentKind { get => GetComponentKind(); set => SetComponentKind(value); }

        private TRotationBy90 GetRotation()
        {
            return ParentObject.GetState_Orientation();
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            CallDomainSetter<TRotationBy90>(val => ParentObject.SetState_Orientation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private THarnessShieldStyle GetStyle()
        {
            return ParentObject.GetState_Style();
        }

        private void SetStyle(THarnessShieldStyle newValue)
        {
            CallDomainSetter<THarnessShieldStyle>(val => ParentObject.SetState_Style(val), newValue);
            OnPropertyChanged(nameof(Style));
        }

        private string GetDesignator()
        {
            return designator.GetState_Text();
        }

        private void SetDesignator(string newValue)
        {
            // The designator text lives on a separate parameter object, so that parameter, not the
            // shield, is passed as the target of the wrapped setter. The lambda casts the boxed
            // value back to string.
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            OnPropertyChanged(nameof(Designator));
        }

        private string GetComment()
        {
            return comment.GetState_Text();
        }

        private void SetComment(string newValue)
        {
            // Same as SetDesignator, but the comment parameter is the target.
            WrapAndCallDomainSetter(comment, val => comment.SetState_Text((string)val), newValue);
            OnPropertyChanged(nameof(Comment));
        }

        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }

        private void SetComponentKind(TComponentKind newValue)
        {
            CallDomainSetter<TComponentKind>(val => ParentObject.SetState_ComponentKind(val), newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }
    }
}
