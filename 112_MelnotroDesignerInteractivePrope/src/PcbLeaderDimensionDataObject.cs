/*
 * Exposes a PCB leader dimension as an editable property object. Each public property reads
 * straight from the wrapped IPCB_LeaderDimension. Writes go back through the inherited
 * CallDomainSetter, followed by a change notification under the property's own name. Only the
 * simple set of text positions is offered. The arrow style is a two-way Dot/Arrow choice over the
 * parent's dot flag.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLeaderDimensionDataObject : PcbDimensionDataObject
    {
        protected override IEnumerable<BaseWrapper<TDimensionTextPosition>> GetTextPositions()
        {
            return DimensionTextPosition.CreateWrappers(DimensionTextPosition.SimpleTextPositionsSet);
        }

        public PcbLeaderDimensionArrowStyle ArrowStyle
        {
            get
            {
                // The ?? binds tighter than ?:, so a null ParentObject yields false and the style
                // reads as Arrow. That includes a stored parent that is not a leader dimension.
                return ParentObject?.GetState_Dot() ?? false ?
                    PcbLeaderDimensionArrowStyle.Dot :
                    PcbLeaderDimensionArrowStyle.Arrow;
            }
            set
            {
                InvokeDomainMethod(() =>
                {
                    // Any style other than Dot clears the flag. With a null parent, the call
                    // inside InvokeDomainMethod does nothing.
                    ParentObject?.SetState_Dot(value == PcbLeaderDimensionArrowStyle.Dot);
                });
            }
        }

        public PcbLeaderDimensionDataObject() : base() { }
        public PcbLeaderDimensionDataObject(IPCB_LeaderDimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Hides the base property with an as-cast, so it is null when the stored parent is some
        /// other dimension type. The plain getters and setters below dereference it without a
        /// check, so they need a leader parent.
        /// </summary>
        protected new IPCB_LeaderDimension ParentObject => base.ParentObject as IPCB_LeaderDimension;

        public override int ObjectId => 3014;
        public int DotSize
        {
            get { return GetDotSize(); }
            set { SetDotSize(value); }
        }
        public int Size
        {
            get { return GetSize(); }
            set { SetSize(value); }
        }
        public TShape Shape
        {
            get { return GetShape(); }
            set { SetShape(value); }
        }
        public string Text
        {
            get { return GetText(); }
            set { SetText(value); }
        }

        private int GetDotSize()
        {
            return ParentObject.GetState_DotSize();
        }
        private void SetDotSize(int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_DotSize(val), newValue);
            OnPropertyChanged("DotSize");

        }
        private int GetSize()
        {
            return ParentObject.GetState_Size();
        }
        private void SetSize(int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_Size(val), newValue);
            OnPropertyChanged("Size");

        }
        private TShape GetShape()
        {
            return ParentObject.GetState_Shape();
        }
        private void SetShape(TShape newValue)
        {
            CallDomainSetter<TShape>(val => ParentObject.SetState_Shape(val), newValue);
            OnPropertyChanged("Shape");

        }
        private string GetText()
        {
            // Text is backed by the parent's text-format state, not by a rendered string.
            return ParentObject.GetState_TextFormat();
        }
        private void SetText(string newValue)
        {
            CallDomainSetter<string>(val => ParentObject.SetState_TextFormat(val), newValue);
            OnPropertyChanged("Text");

        }
    }
}
