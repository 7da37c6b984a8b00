/*
 * Exposes a harness bundle's schematic state as bindable properties: its length, drawn length,
 * manual-length flag, break symbol, designator and comment text, and the visibility and lock flags
 * of the designator and comment. Reads go straight to the wrapped bundle. Writes go through the
 * base class's domain setter helpers and then raise a property change notification. Designator and
 * comment handling is delegated to a helper that only the parameterized constructor builds.
 * Sub-line contents and assignable contents are wrapped lazily and cached. The length unit is
 * cached from the harness document and can be replaced through UpdateLengthUnit, which raises
 * LengthUnitChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.Classes.Utils;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessBundleDataObject : SchWireWithParamsDataObject, INavigableToParameterDataObject, IHarnessLengthUnitProvider
    {
        private THarnessLengthUnit? lengthUnit;
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;
        /// <summary>
        /// Asks the designator/comment helper first, then scans the bundle's parameters by name,
        /// ignoring case, so "designator" matches "Designator". Each parameter that does not match
        /// is released as a COM object before moving on. The match is returned unreleased, so the
        /// caller owns it. Returns null when nothing matches.
        /// </summary>
        public IGraphicalObject GetParameterByName(string name)
        {
            IGraphicalObject go = designatorAndCommentImplementation.GetParameterByName(name);
            if (go != null) return go;

            foreach (var param in SchHelper.GetAllParameters(this.ParentObject, true))
            {
                if (string.Equals(param.GetState_Name(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return param as IGraphicalObject;
                }
                Melnotro.Edp.Classes.Utils.ComObjectReleaser.ReleaseComObject(param);
            }
            return null;
        }
        public event EventHandler<HarnessLengthUnitChangedEventArgs> LengthUnitChanged;
        /// <summary>
        /// The nullable field acts as a cache. It is filled from the document on the first read,
        /// and again after UpdateLengthUnit(null) clears it.
        /// </summary>
        public THarnessLengthUnit LengthUnit 
        {
            get
            {
                if (lengthUnit == null)
                    lengthUnit = GetLengthUnit();
                return (THarnessLengthUnit)lengthUnit;                
            }
        }

        /// <summary>
        /// Outside a harness document this returns 0 cast to the enum, and that value is then
        /// cached like any other.
        /// </summary>
        private THarnessLengthUnit GetLengthUnit()
        {
            if(Document is ISch_HarnessDocument hd)
                return hd.GetState_LengthUnit();
            return 0;
        }
        /// <summary>
        /// A non-null unit pins the cache to that value. Null clears it, so reading LengthUnit for
        /// the event arguments refetches the unit from the document. Either way, the event carries
        /// the unit that reads will now return.
        /// </summary>
        public void UpdateLengthUnit(THarnessLengthUnit? unit = null)
        {
            lengthUnit = unit;
            OnLengthUnitChanged(new HarnessLengthUnitChangedEventArgs(LengthUnit));
        }
        protected virtual void OnLengthUnitChanged(HarnessLengthUnitChangedEventArgs args)
        {
            LengthUnitChanged?.Invoke(this, args);
        }
        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;
        private ISch_Parameter comment => designatorAndCommentImplementation.Comment;
        private ISch_Parameter lengthParameter;

        public bool DesignatorVisible
        {
            get => designatorAndCommentImplementation.DesignatorVisible;
            set => designatorAndCommentImplementation.DesignatorVisible = value;
        }
        public bool DesignatorLocked
        {
            get => designatorAndCommentImplementation.DesignatorLocked;
            set => designatorAndCommentImplementation.DesignatorLocked = value;
        }

        public bool CommentVisible
        {
            get => designatorAndCommentImplementation.CommentVisible;
            set => designatorAndCommentImplementation.CommentVisible = value;
        }

        public bool CommentLocked
        {
            get => designatorAndCommentImplementation.CommentLocked;
            set => designatorAndCommentImplementation.CommentLocked = value;
        }

        public bool LengthParameterVisible
        {
            get { return !lengthParameter.GetState_IsHidden(); }
            set
            {
                CallDomainSetter(val => lengthParameter.SetState_IsHidden(!val), value);
                OnPropertyChanged("LengthParameterVisible");
            }
        }

        public bool LengthParameterLocked
        {
            get { return lengthParameter.GetState_ValueIsReadOnly(); }
            set
            {
                InvokeDomainMethod(() => { lengthParameter.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameterReadOnlyState_AllReadable : TParameter_ReadOnlyState.eParameterReadOnlyState_All); });
                OnPropertyChanged("LengthParameterLocked");
            }
        }
        public IReadOnlyList<IHarnessBundleObject> SubLinesContent
        {
            get { return GetSubLinesContent(); }
        }

        public IReadOnlyList<IHarnessBundleAssignableObject> AssignableSubLinesContent
        {
            get { return GetAssignableSubLinesContent(); }
        }

        public string AssignedSubLinesContentNames
        {
            get { return GetAssignedSubLinesContentNames(); }
        }

        /// <summary>
        /// Only the sub-line cache is dropped and rebuilt at once. The assignable list keeps its
        /// existing wrappers.
        /// </summary>
        public void OnSubLineContentChanged()
        {
            subLinesContent = null;
            GetSubLinesContent();
        }

        private List<IHarnessBundleObject> subLinesContent = null;
        /// <summary>
        /// Builds the list once and reuses it on later reads. With no document, an empty list is
        /// cached and stays until OnSubLineContentChanged resets it. Each wrapper receives this
        /// object and ResetIsHighlightedStates, so one wrapper can clear the highlight on all of
        /// its siblings.
        /// </summary>
        private List<IHarnessBundleObject> GetSubLinesContent()
        {
            if (subLinesContent == null)
            {
                subLinesContent = new List<IHarnessBundleObject>();
                if (Document == null) return subLinesContent;

                var harnessUtils = HarnessHelper.GetHarnessDataModelUtils();
                var bunchContent = harnessUtils.GetBundleContent(ParentObject as ISchHarnessBundle);

                if (bunchContent != null)
                {
                    var subLinesContentCount = bunchContent.GetSubLinesContentCount();
                    for (int i = 0; i < subLinesContentCount; i++)
                    {
                        subLinesContent.Add(new HarnessBundleObjectWrapper(bunchContent.GetSubLineContent(i), this, ResetIsHighlightedStates));
                    }                    
                }
            }
            return subLinesContent;
        }
        /// <summary>
        /// Clears IsHighlighted on every cached wrapper. Only wrappers built by GetSubLinesContent
        /// hold this callback, so the list exists whenever it runs.
        /// </summary>
        private void ResetIsHighlightedStates()
        {
            subLinesContent.ForEach(subLineContent => subLineContent.IsHighlighted = false);            
        }
        private List<IHarnessBundleAssignableObject> assignableSubLinesContent;
        /// <summary>
        /// Uses the same lazy, cached pattern as the sub-line list. The bundle's unique id is read
        /// once and handed to every wrapper.
        /// </summary>
        private List<IHarnessBundleAssignableObject> GetAssignableSubLinesContent()
        {
            if (assignableSubLinesContent == null)
            {
                assignableSubLinesContent = new List<IHarnessBundleAssignableObject>();
                if (Document == null) return assignableSubLinesContent;

                var harnessUtils = HarnessHelper.GetHarnessDataModelUtils();
                var bunchContent = harnessUtils.GetBundleContent(ParentObject as ISchHarnessBundle);

                if (bunchContent != null)
                {
                    var bundleId = bunchContent.GetBundle().GetState_UniqueId();
                    var assignableSubLinesContentCount = bunchContent.GetAssignableSubLinesContentCount();
                    for (int i = 0; i < assignableSubLinesContentCount; i++)
                    {
                        assignableSubLinesContent.Add(new HarnessBundleAssignableObjectWrapper(bunchContent.GetAssignableSubLineContent(i), this, bundleId));
                    }                    
                }
            }
            return assignableSubLinesContent;
        }
        private string GetAssignedSubLinesContentNames()
        {
            if (assignableSubLinesContent == null) GetAssignableSubLinesContent();
            var names = string.Join(", ", assignableSubLinesContent
                .Where(assignableSubLineContent => assignableSubLineContent.IsAssigned)
                .Select(assignedSubLineContent => assignedSubLineContent.Name));
            if (names.Length == 0) names = "<none>";
            return names;
        }
        public SchHarnessBundleDataObject() : base() { }
        /// <summary>
        /// Passes OnPropertyChanged to the helper, so changes made through the helper's visibility
        /// and lock setters notify listeners of this object. The bundle is handed over as
        /// ISch_HarnessDesignatorAndCommentOwner via an "as" cast.
        /// </summary>
        public SchHarnessBundleDataObject(ISch_HarnessBundle parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
        }
        /// <summary>
        /// Hides the base property with a typed view. It yields null when the wrapped object is not
        /// an ISch_HarnessBundle.
        /// </summary>
        protected ISch_HarnessBundle ParentObject
        {
            get { return base.ParentObject as ISch_HarnessBundle; }
        }
        public override int ObjectId
        {
            get { return 86; }
        }      
        public long Length
        {
            get { return GetLength(); }
            set { SetLength(value); }
        }      
        public long DrawnLength
        {
            get { return GetDrawnLength(); }
        }
        public bool IsLengthSetManually
        {
            get { return GetIsLengthSetManually(); }
            set { SetIsLengthSetManually(value); }
        }
        public bool ShowBreakSymbol
        {
            get { return GetShowBreakSymbol(); }
            set { SetShowBreakSymbol(value); }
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
        private long GetLength()
        {
            return ParentObject.GetState_Length();
        }
        /// <summary>
        /// Sets the length through CallDomainSetter and then notifies. IsLengthSetManually and
        /// ShowBreakSymbol are written the same way.
        /// </summary>
        private void SetLength(long newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Length(val), newValue);
            OnPropertyChanged("Length");
        }
        private long GetDrawnLength()
        {
            return ParentObject.GetState_DrawnLength();
        }
        private bool GetIsLengthSetManually()
        {
            return ParentObject.GetState_IsLengthSetManually();
        }
        private void SetIsLengthSetManually(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_IsLengthSetManually(val), newValue);
            OnPropertyChanged("IsLengthSetManually");
        }
        private bool GetShowBreakSymbol()
        {
            return ParentObject.GetState_ShowBreakSymbol();
        }
        private void SetShowBreakSymbol(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ShowBreakSymbol(val), newValue);
            OnPropertyChanged("ShowBreakSymbol");
        }
        private string GetDesignator()
        {
            return designator.GetState_Text();
        }
        /// <summary>
        /// Passes the designator parameter, not the bundle, as the object being changed. The new
        /// value reaches the lambda as an object and is cast back to string. SetComment follows the
        /// same pattern.
        /// </summary>
        private void SetDesignator(string newValue)
        {
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            OnPropertyChanged("Designator");
        }
        private string GetComment()
        {
            return comment.GetState_Text();
        }
        private void SetComment(string newValue)
        {
            WrapAndCallDomainSetter(comment, val => comment.SetState_Text((string)val), newValue);
            OnPropertyChanged("Comment");
        }
        #region INavigableDataObject members
        /// <summary>
        /// These explicit interface members forward to the inherited ones of the same name, so the
        /// navigation interface sees the base values.
        /// </summary>
        ISchDocument INavigableDataObject.CurrentDocument => this.CurrentDocument;
        IGraphicalObject INavigableDataObject.WrappedGraphicalObject => this.WrappedGraphicalObject;
        IGraphicalObject INavigableDataObject.WrappedContainerGraphicalObject => this.WrappedContainerGraphicalObject;
        #endregion
    }
}
