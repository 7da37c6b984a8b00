/*
 * Presents a schematic harness splice to the properties panel, with style, border color and
 * designator as bindable properties. Style and border color are read from and written to the
 * splice itself. The designator text and its visibility and lock flags go through a shared
 * designator-and-comment helper. Each setter writes through a base domain-setter helper and then
 * raises a change notification under the public property's name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using RT_ComponentSearch;
using System.Diagnostics.CodeAnalysis;
using RT_Workspace;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessSpliceDataObject : SchHarnessAssociatedPartsOwnerDataObject, INavigableToParameterDataObject, INavigableDataObject
    {
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;
        /// <summary>
        /// Reads through the helper, which the parameterless constructor leaves unset.
        /// </summary>
        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;

        public bool DesignatorVisible { get => designatorAndCommentImplementation.DesignatorVisible; set => designatorAndCommentImplementation.DesignatorVisible = value; }
        public bool DesignatorLocked { get => designatorAndCommentImplementation.DesignatorLocked; set => designatorAndCommentImplementation.DesignatorLocked = value; }

        /// <summary>
        /// Typed views for navigation: the owning document, the splice itself, and the container it
        /// sits in. Each is null when the cast fails, and the container view is also null when
        /// there is no parent.
        /// </summary>
        public SCHInterfaces.ISchDocument CurrentDocument => Document as SCHInterfaces.ISchDocument;
        public SCHInterfaces.IGraphicalObject WrappedGraphicalObject => ParentObject as SCHInterfaces.IGraphicalObject;
        public SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as SCHInterfaces.IGraphicalObject;

        public SCHInterfaces.IGraphicalObject GetParameterByName(string parameterName)
        {
            return designatorAndCommentImplementation.GetParameterByName(parameterName);
        }

        public SchHarnessSpliceDataObject()
        {
        }

        /// <summary>
        /// The base class gets the splice viewed as ISch_Label. The helper receives it as a
        /// designator-and-comment owner (null if it is not one), together with OnPropertyChanged.
        /// </summary>
        public SchHarnessSpliceDataObject(ISch_HarnessSplice parentObject, IDataObjectHelper DataObjectHelper) : base((ISch_Label)parentObject, DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
        }

        /// <summary>
        /// Hides the base ParentObject with a splice view, which is null when the stored parent is
        /// not an ISch_HarnessSplice.
        /// </summary>
        protected new ISch_HarnessSplice ParentObject => base.ParentObject as ISch_HarnessSplice;

        public override int ObjectId => 83;

        public THarnessSpliceStyle Style { get => GetStyle(); set => SetStyle(value); }
        /// <summary>
        /// Border color is passed as the raw uint the splice stores, with no conversion here.
        /// </summary>
        public uint BorderColor { get => GetBorderColor(); set => SetBorderColor(value); }
        public string Designator { get => GetDesignator(); set => SetDesignator(value); }

        private THarnessSpliceStyle GetStyle()
        {
            return ParentObject.GetState_Style();
        }

        private void SetStyle(THarnessSpliceStyle newValue)
        {
            CallDomainSetter<THarnessSpliceStyle>(val => ParentObject.SetState_Style(val), newValue);
            OnPropertyChanged(nameof(Style));
        }

        private uint GetBorderColor()
        {
            return ParentObject.GetState_BorderColor();
        }

        private void SetBorderColor(uint newValue)
        {
            CallDomainSetter<uint>(val => ParentObject.SetState_BorderColor(val), newValue);
            OnPropertyChanged(nameof(BorderColor));
        }

        private string GetDesignator()
        {
            return designator.GetState_Text();
        }

        private void SetDesignator(string newValue)
        {
            // The designator parameter, not the splice, is the target of the wrapped setter. The
            // value is cast back to string inside the lambda.
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            OnPropertyChanged(nameof(Designator));
        }
    }
}
