/*
 * Exposes the editable properties of a selection of leader dimensions on top of the shared
 * dimension view model. Each public property reads through a private getter, which returns a fixed
 * default when there is no selection and otherwise asks the base class for the value stored under
 * the property's own name. Writes go through a private setter that stores the value by that same
 * name and then raises a change notification for it. A per-property flag is set while a write
 * runs, and any nested write to the same property during that time is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLeaderDimensionViewModel : PcbDimensionViewModel
    {
        public PcbLeaderDimensionViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        /// <summary>
        /// Both the shared dimension behavior and the leader-specific behavior are listed. A new
        /// list is built on every call, so no caller sees another caller's changes to it.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>
        {
            typeof (PcbDimensionBehavior),
            typeof (PcbLeaderDimensionBehavior)
        };

        /// <summary>
        /// Only Shape gets a restricted choice list, the three values in ShapePossibleValues. Every
        /// other property name falls through to the base class's answer.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            return prop.Name == nameof(Shape) ? ShapePossibleValues : base.GetPropertyPossibleValues(prop);
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbLeaderDimensionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbLeaderDimensionDataObject> DataObjects
        {
            // Cast is deferred: an element that is not a leader dimension data object throws
            // InvalidCastException when the sequence is enumerated, not here. With no selection
            // this returns null rather than an empty sequence.
            get { return DataObjectsInternal?.Cast<PcbLeaderDimensionDataObject>(); }
            set
            {
                // Assigning the collection already held returns early, so no change notification
                // is raised for it.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Leader";

#region Properties

        [System.ComponentModel.DisplayName("Dot Size")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> DotSize
        {
            get { return GetDotSize(); }
            set
            {
                // The flag guards against re-entry. If raising the notification in SetDotSize
                // leads back into this setter, that inner assignment is dropped rather than
                // written a second time. The finally block clears the flag even when the write
                // throws, so later edits are not blocked.
                if (!supressDotSize)
                {
                    try
                    {
                        supressDotSize = true;
                        SetDotSize(value);
                    }
                    finally
                    {
                        supressDotSize = false;
                    }
                }
            }
        }

        /// <summary>
        /// True only while a DotSize write is in progress; the other supress flags below play the
        /// same role for their own property.
        /// </summary>
        private bool supressDotSize;


        [System.ComponentModel.DisplayName("Size")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Size
        {
            get { return GetSize(); }
            set
            {
                if (!supressSize)
                {
                    try
                    {
                        supressSize = true;
                        SetSize(value);
                    }
                    finally
                    {
                        supressSize = false;
                    }
                }
            }
        }

        private bool supressSize;

        public PcbLeaderDimensionArrowStyle ArrowStyle
        {
            get { return GetArrowStyle(); }
            set
            {
                if (!supressArrowStyle)
                {
                    try
                    {
                        supressArrowStyle = true;
                        SetArrowStyle(value);
                    }
                    finally
                    {
                        supressArrowStyle = false;
                    }
                }
            }
        }

        private bool supressArrowStyle;


        public RT_PCB.TShape Shape
        {
            get { return GetShape(); }
            set
            {
                if (!supressShape)
                {
                    try
                    {
                        supressShape = true;
                        SetShape(value);
                    }
                    finally
                    {
                        supressShape = false;
                    }
                }
            }
        }

        private bool supressShape;

        [EditorAvailable(xPCBTypes.TPrimitiveAttribute.ePrimitiveAttribute_StringText)]
        public string Text
        {
            get { return GetText(); }
            set
            {
                if (!supressText)
                {
                    try
                    {
                        supressText = true;
                        SetText(value);
                    }
                    finally
                    {
                        supressText = false;
                    }
                }
            }
        }

        private bool supressText;

#endregion


        private SmartNumericValue<int> GetDotSize()
        {
            // Without a selection the base lookup is skipped and null is returned.
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (DotSize));
        }

        private void SetDotSize(SmartNumericValue<int> newValue)
        {
            // The value is stored before the notification is raised. Listeners that read DotSize
            // in response therefore go back through the base lookup after the write.
            SetDataObjectPropertyValue(nameof (DotSize), newValue);
            OnPropertyChanged(nameof (DotSize));
        }

        private SmartNumericValue<int> GetSize()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (Size));
        }

        private void SetSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof (Size), newValue);
            OnPropertyChanged(nameof (Size));
        }

        private PcbLeaderDimensionArrowStyle GetArrowStyle()
        {
            // With no selection the panel shows Arrow rather than an empty field, because an
            // enum cannot be null. The cast throws if the stored value is not of this enum type.
            if (DataObjectsInternal == null)
                return PcbLeaderDimensionArrowStyle.Arrow;

            return (PcbLeaderDimensionArrowStyle) GetDataObjectPropertyValue(nameof (ArrowStyle));
        }

        private void SetArrowStyle(PcbLeaderDimensionArrowStyle newValue)
        {
            SetDataObjectPropertyValue(nameof (ArrowStyle), newValue);
            OnPropertyChanged(nameof (ArrowStyle));
        }

        RT_PCB.TShape GetShape()
        {
            // With no selection the default is OutlineRound, the first of the three values offered
            // for Shape.
            if (DataObjectsInternal == null)
                return RT_PCB.TShape.OutlineRound;

            // Unboxing to TShape needs a boxed TShape or its underlying integer type. A null or
            // unrelated stored value throws here.
            return (RT_PCB.TShape) GetDataObjectPropertyValue(nameof (Shape));
        }

        private void SetShape(RT_PCB.TShape newValue)
        {
            SetDataObjectPropertyValue(nameof (Shape), newValue);
            OnPropertyChanged(nameof (Shape));
        }

        private string GetText()
        {
            if (DataObjectsInternal == null)
                return null;

            // A stored null comes back as null, but a non-string value makes this cast throw.
            return (string) GetDataObjectPropertyValue(nameof (Text));
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue(nameof (Text), newValue);
            OnPropertyChanged(nameof (Text));
        }

        /// <summary>
        /// The same static array is returned for every instance and every call, and its order is
        /// the order in which the choices are offered.
        /// </summary>
        private static readonly object[] ShapePossibleValues = {RT_PCB.TShape.OutlineRound, RT_PCB.TShape.Bullseye, RT_PCB.TShape.SolidRound};
    }

}
