/*
 * Connects the properties panel to the selected PCB component data objects. Each component
 * property reads through a private Get method, which fetches a named value with
 * GetDataObjectPropertyValue and casts it to the bound type. It writes through a private Set
 * method, which stores the value with SetDataObjectPropertyValue and then raises PropertyChanged
 * under the same name. Every writable property guards its setter with its own suppress flag, so a
 * write that re-enters the same setter while it is still running is dropped. Every getter except
 * the three layer getters returns a fixed fallback while DataObjectsInternal is null. The
 * designator and comment text-kind setters run a font step before the new kind is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    partial class PcbComponentViewModel
    {
        /// <summary>
        /// These are re-entrancy guards, one per writable property. A setter raises its flag before
        /// calling its Set method and lowers it in a finally block. If the PropertyChanged raised
        /// inside that Set method leads back into the same setter, the nested write returns at once
        /// instead of recursing. The flag is lowered even when the Set method throws, so one failed
        /// write never blocks later ones.
        /// </summary>
        private bool supressLayer;
        private bool supressLocked;
        private bool supressX;
        private bool supressY;
        private bool supressRotation;
        private bool supressHeight;
        private bool supressComponentKind;
        private bool supressLockPrimitives;
        private bool supressLockStrings;
        private bool supressSourceDescription;
        private bool supressArea;
        private bool supressPolarCoordAngle;
        private bool supressPolarCoordRadius;
        private bool supressPolarCoordRotation;
        private bool supressCartesianX;
        private bool supressCartesianY;
        private bool supressEnablePinSwapping;
        private bool supressEnablePartSwapping;
        private bool supressSourceFootprintLibrary;
        private bool supressFootprintDescription;
        private bool supressPattern;
        private bool supressSourceHierarchicalPath;
        private bool supressChannelOffset;
        private bool supressSourceDesignator;
        private bool supressShowDesignator;
        private bool supressDesignatorLayer;
        private bool supressDesignatorText;
        private bool supressDesignatorAutoPos;
        private bool supressDesignatorRotation;
        private bool supressDesignatorTextKind;
        private bool supressDesignatorTextHeight;
        private bool supressDesignatorStrokeWidth;
        private bool supressDesignatorFontBold;
        private bool supressDesignatorFontItalic;
        private bool supressDesignatorFontInverted;
        private bool supressDesignatorFontInvertedTTTextBorder;
        private bool supressDesignatorFontName;
        private bool supressDesignatorStrokeFontStyle;
        private bool supressShowComment;
        private bool supressCommentLayer;
        private bool supressCommentText;
        private bool supressCommentAutoPos;
        private bool supressCommentRotation;
        private bool supressCommentTextKind;
        private bool supressCommentTextHeight;
        private bool supressCommentStrokeWidth;
        private bool supressCommentFontBold;
        private bool supressCommentFontItalic;
        private bool supressCommentFontInverted;
        private bool supressCommentFontInvertedTTTextBorder;
        private bool supressCommentFontName;
        private bool supressCommentStrokeFontStyle;
        /// <summary>
        /// Guards BodyOpacity3D, the only writable property that uses a nullable value type. A null
        /// opacity therefore passes through the guard like any other value.
        /// </summary>
        private bool supressBodyOpacity3D;
        private bool supressUniqueId;

        /// <summary>
        /// Names PcbComponentDataObject as the data object type this view model works with.
        /// DataObjects below casts every element to the same type.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbComponentDataObject);

        /// <summary>
        /// This is a typed view over DataObjectsInternal. The getter yields null while nothing is
        /// assigned. Cast is lazy, so an element that is not a PcbComponentDataObject throws
        /// InvalidCastException only when the sequence is enumerated, not when it is read.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbComponentDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<PcbComponentDataObject>(); }
            set
            {
                // The comparison is by reference, not by contents. Assigning the same collection
                // instance raises nothing, while a different instance holding the same objects
                // still raises DataObjects.
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;

                DataObjectsInternal = value;
                // Only DataObjects is announced here. The per-property values such as X or
                // DesignatorText are not re-raised by this setter.
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// The component layer is exchanged with the panel as an IBaseWrapper around the raw layer
        /// object. GetLayer wraps the value read from the data objects, and SetLayer unwraps the
        /// chosen wrapper before storing it.
        /// </summary>
        [PropertyGroup((int)PcbPropertyGroup.BasicProperties)]
        public IBaseWrapper Layer
        {
            get
            {
                return GetLayer();
            }
            set
            {
                // Drops a write that arrives while this setter is still inside SetLayer, for
                // instance from a PropertyChanged handler that assigns Layer again.
                if (supressLayer)
                    return;

                try
                {
                    supressLayer = true;
                    SetLayer(value);
                }
                finally
                {
                    supressLayer = false;
                }
            }
        }

        /// <summary>
        /// GetLocked reports false while no data objects are assigned. An empty panel therefore
        /// shows the box unticked rather than throwing.
        /// </summary>
        [HiddenWhenPlacing]
        public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                if (supressLocked)
                    return;

                try
                {
                    supressLocked = true;
                    SetLocked(value);
                }
                finally
                {
                    supressLocked = false;
                }
            }
        }

        /// <summary>
        /// X travels as SmartNumericValue&lt;int&gt;. GetX returns null before any data objects are
        /// assigned, so a binding sees no value rather than zero.
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                // A nested assignment to X during SetX, for example one triggered by the X
                // notification, is ignored.
                if (supressX)
                    return;

                try
                {
                    supressX = true;
                    SetX(value);
                }
                finally
                {
                    supressX = false;
                }
            }
        }

        /// <summary>
        /// Y follows the same path as X. The setter hands the SmartNumericValue&lt;int&gt; to
        /// SetDataObjectPropertyValue unconverted, while GetY expects a boxed int back from the
        /// data objects.
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
            set
            {
                if (supressY)
                    return;

                try
                {
                    supressY = true;
                    SetY(value);
                }
                finally
                {
                    supressY = false;
                }
            }
        }

        /// <summary>
        /// Rotation uses the double form of SmartNumericValue. GetRotation unboxes to double, so
        /// the data objects must return a boxed double under "Rotation"; a boxed int or null would
        /// throw in that cast.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                if (supressRotation)
                    return;

                try
                {
                    supressRotation = true;
                    SetRotation(value);
                }
                finally
                {
                    supressRotation = false;
                }
            }
        }

        /// <summary>
        /// Height is handled like X and Y: an int read and wrapped in SmartNumericValue&lt;int&gt;,
        /// or null while no data objects are assigned.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Height
        {
            get
            {
                return GetHeight();
            }
            set
            {
                if (supressHeight)
                    return;

                try
                {
                    supressHeight = true;
                    SetHeight(value);
                }
                finally
                {
                    supressHeight = false;
                }
            }
        }

        /// <summary>
        /// The component kind enum falls back to eComponentKind_Standard when nothing is selected.
        /// It is not the enum's default value.
        /// </summary>
        public RT_Workspace.TComponentKind ComponentKind
        {
            get
            {
                return GetComponentKind();
            }
            set
            {
                if (supressComponentKind)
                    return;

                try
                {
                    supressComponentKind = true;
                    SetComponentKind(value);
                }
                finally
                {
                    supressComponentKind = false;
                }
            }
        }

        /// <summary>
        /// LockPrimitives and LockStrings below are plain bool pass-throughs. Each reads false with
        /// no data objects and writes the bool boxed under its own property name.
        /// </summary>
        public bool LockPrimitives
        {
            get
            {
                return GetLockPrimitives();
            }
            set
            {
                if (supressLockPrimitives)
                    return;

                try
                {
                    supressLockPrimitives = true;
                    SetLockPrimitives(value);
                }
                finally
                {
                    supressLockPrimitives = false;
                }
            }
        }

        public bool LockStrings
        {
            get
            {
                return GetLockStrings();
            }
            set
            {
                if (supressLockStrings)
                    return;

                try
                {
                    supressLockStrings = true;
                    SetLockStrings(value);
                }
                finally
                {
                    supressLockStrings = false;
                }
            }
        }

        /// <summary>
        /// This is a string pass-through. The string cast in GetSourceDescription accepts a null
        /// value, so a missing description reaches the binding as null.
        /// </summary>
        public string SourceDescription
        {
            get
            {
                return GetSourceDescription();
            }
            set
            {
                if (supressSourceDescription)
                    return;

                try
                {
                    supressSourceDescription = true;
                    SetSourceDescription(value);
                }
                finally
                {
                    supressSourceDescription = false;
                }
            }
        }

        /// <summary>
        /// Area uses the double form of SmartNumericValue, like Rotation. GetArea requires a boxed
        /// double under "Area".
        /// </summary>
        [ConverterType("AreaConverter")]
        public SmartNumericValue<double> Area
        {
            get
            {
                return GetArea();
            }
            set
            {
                if (supressArea)
                    return;

                try
                {
                    supressArea = true;
                    SetArea(value);
                }
                finally
                {
                    supressArea = false;
                }
            }
        }

        /// <summary>
        /// GridName has no setter, so the panel can only display it. It is null with no data
        /// objects.
        /// </summary>
        public string GridName
        {
            get
            {
                return GetGridName();
            }
        }

        /// <summary>
        /// This is a read-only flag. It reads false while no data objects are assigned, and
        /// otherwise returns the bool stored under "PolarCoordAvailable".
        /// </summary>
        public bool PolarCoordAvailable
        {
            get
            {
                return GetPolarCoordAvailable();
            }
        }

        /// <summary>
        /// The polar angle is a SmartNumericValue&lt;double&gt;. It is null with no data objects
        /// and otherwise requires a boxed double under "PolarCoordAngle".
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> PolarCoordAngle
        {
            get
            {
                return GetPolarCoordAngle();
            }
            set
            {
                if (supressPolarCoordAngle)
                    return;

                try
                {
                    supressPolarCoordAngle = true;
                    SetPolarCoordAngle(value);
                }
                finally
                {
                    supressPolarCoordAngle = false;
                }
            }
        }

        /// <summary>
        /// The polar radius uses the int form, like X and Y. GetPolarCoordRadius unboxes the stored
        /// value to int before wrapping it.
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> PolarCoordRadius
        {
            get
            {
                return GetPolarCoordRadius();
            }
            set
            {
                if (supressPolarCoordRadius)
                    return;

                try
                {
                    supressPolarCoordRadius = true;
                    SetPolarCoordRadius(value);
                }
                finally
                {
                    supressPolarCoordRadius = false;
                }
            }
        }

        /// <summary>
        /// The polar rotation mirrors PolarCoordAngle: a boxed double wrapped in
        /// SmartNumericValue&lt;double&gt;, written back unconverted.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> PolarCoordRotation
        {
            get
            {
                return GetPolarCoordRotation();
            }
            set
            {
                if (supressPolarCoordRotation)
                    return;

                try
                {
                    supressPolarCoordRotation = true;
                    SetPolarCoordRotation(value);
                }
                finally
                {
                    supressPolarCoordRotation = false;
                }
            }
        }

        /// <summary>
        /// This is a read-only flag beside PolarCoordAvailable. It reads false with no data
        /// objects.
        /// </summary>
        public bool CartesianCoordAvailable
        {
            get
            {
                return GetCartesianCoordAvailable();
            }
        }

        /// <summary>
        /// CartesianX and CartesianY below follow the X and Y pattern. Each holds an int wrapped in
        /// SmartNumericValue&lt;int&gt;, with null as the empty fallback.
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> CartesianX
        {
            get
            {
                return GetCartesianX();
            }
            set
            {
                if (supressCartesianX)
                    return;

                try
                {
                    supressCartesianX = true;
                    SetCartesianX(value);
                }
                finally
                {
                    supressCartesianX = false;
                }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> CartesianY
        {
            get
            {
                return GetCartesianY();
            }
            set
            {
                if (supressCartesianY)
                    return;

                try
                {
                    supressCartesianY = true;
                    SetCartesianY(value);
                }
                finally
                {
                    supressCartesianY = false;
                }
            }
        }

        /// <summary>
        /// This is a bool pass-through. It reads false with no data objects and writes the bool
        /// under "EnablePinSwapping".
        /// </summary>
        public bool EnablePinSwapping
        {
            get
            {
                return GetEnablePinSwapping();
            }
            set
            {
                if (supressEnablePinSwapping)
                    return;

                try
                {
                    supressEnablePinSwapping = true;
                    SetEnablePinSwapping(value);
                }
                finally
                {
                    supressEnablePinSwapping = false;
                }
            }
        }

        /// <summary>
        /// This is a bool pass-through. It reads false with no data objects and writes the bool
        /// under "EnablePartSwapping".
        /// </summary>
        public bool EnablePartSwapping
        {
            get
            {
                return GetEnablePartSwapping();
            }
            set
            {
                if (supressEnablePartSwapping)
                    return;

                try
                {
                    supressEnablePartSwapping = true;
                    SetEnablePartSwapping(value);
                }
                finally
                {
                    supressEnablePartSwapping = false;
                }
            }
        }

        /// <summary>
        /// This read-only capability flag reads false with no data objects, like the next three.
        /// </summary>
        public bool CanEditSourceFootprintLibrary
        {
            get
            {
                return GetCanEditSourceFootprintLibrary();
            }
        }

        public bool CanEditFootprintDescription
        {
            get
            {
                return GetCanEditFootprintDescription();
            }
        }

        public bool CanEditPattern
        {
            get
            {
                return GetCanEditPattern();
            }
        }

        /// <summary>
        /// CanChooseFootprint is also the can-execute test of ChooseFootprintCommand in the other
        /// part of this class. With no data objects the command is therefore disabled.
        /// </summary>
        public bool CanChooseFootprint
        {
            get
            {
                return GetCanChooseFootprint();
            }
        }

        /// <summary>
        /// ChooseFootprint re-raises this property after a footprint change, together with Pattern
        /// and FootprintDescription.
        /// </summary>
        public string SourceFootprintLibrary
        {
            get
            {
                return GetSourceFootprintLibrary();
            }
            set
            {
                if (supressSourceFootprintLibrary)
                    return;

                try
                {
                    supressSourceFootprintLibrary = true;
                    SetSourceFootprintLibrary(value);
                }
                finally
                {
                    supressSourceFootprintLibrary = false;
                }
            }
        }

        /// <summary>
        /// This is a string pass-through. ChooseFootprint re-raises it after the footprint changes.
        /// </summary>
        public string FootprintDescription
        {
            get
            {
                return GetFootprintDescription();
            }
            set
            {
                if (supressFootprintDescription)
                    return;

                try
                {
                    supressFootprintDescription = true;
                    SetFootprintDescription(value);
                }
                finally
                {
                    supressFootprintDescription = false;
                }
            }
        }

        /// <summary>
        /// Pattern is one of the three properties ChooseFootprint re-raises after changing the
        /// footprint.
        /// </summary>
        public string Pattern
        {
            get
            {
                return GetPattern();
            }
            set
            {
                if (supressPattern)
                    return;

                try
                {
                    supressPattern = true;
                    SetPattern(value);
                }
                finally
                {
                    supressPattern = false;
                }
            }
        }

        /// <summary>
        /// This is a string pass-through. It is null with no data objects.
        /// </summary>
        public string SourceHierarchicalPath
        {
            get
            {
                return GetSourceHierarchicalPath();
            }
            set
            {
                if (supressSourceHierarchicalPath)
                    return;

                try
                {
                    supressSourceHierarchicalPath = true;
                    SetSourceHierarchicalPath(value);
                }
                finally
                {
                    supressSourceHierarchicalPath = false;
                }
            }
        }

        /// <summary>
        /// This is a plain int with no SmartNumericValue wrapping. It reads 0 with no data objects,
        /// so an empty panel and a real offset of 0 look the same.
        /// </summary>
        public int ChannelOffset
        {
            get
            {
                return GetChannelOffset();
            }
            set
            {
                if (supressChannelOffset)
                    return;

                try
                {
                    supressChannelOffset = true;
                    SetChannelOffset(value);
                }
                finally
                {
                    supressChannelOffset = false;
                }
            }
        }

        /// <summary>
        /// This is a string pass-through. It is null with no data objects.
        /// </summary>
        public string SourceDesignator
        {
            get
            {
                return GetSourceDesignator();
            }
            set
            {
                if (supressSourceDesignator)
                    return;

                try
                {
                    supressSourceDesignator = true;
                    SetSourceDesignator(value);
                }
                finally
                {
                    supressSourceDesignator = false;
                }
            }
        }

        /// <summary>
        /// This is a bool pass-through. It reads false with no data objects.
        /// </summary>
        public bool ShowDesignator
        {
            get
            {
                return GetShowDesignator();
            }
            set
            {
                if (supressShowDesignator)
                    return;

                try
                {
                    supressShowDesignator = true;
                    SetShowDesignator(value);
                }
                finally
                {
                    supressShowDesignator = false;
                }
            }
        }

        /// <summary>
        /// This is the designator's layer as an IBaseWrapper. When the data objects report no
        /// layer, the overridden GetEmptySelectionForExternalListProperty supplies a "No Layer"
        /// wrapper instead of the base empty selection.
        /// </summary>
        public IBaseWrapper DesignatorLayer
        {
            get
            {
                return GetDesignatorLayer();
            }
            set
            {
                if (supressDesignatorLayer)
                    return;

                try
                {
                    supressDesignatorLayer = true;
                    SetDesignatorLayer(value);
                }
                finally
                {
                    supressDesignatorLayer = false;
                }
            }
        }

        /// <summary>
        /// ReuseBlockSource in the other part returns this text. GetPostprocessValueConverter names
        /// SpecialSymbolConverter.Default for this property.
        /// </summary>
        [EditorAvailable(xPCBTypes.TPrimitiveAttribute.eDesignator)]
        public string DesignatorText
        {
            get
            {
                return GetDesignatorText();
            }
            set
            {
                if (supressDesignatorText)
                    return;

                try
                {
                    supressDesignatorText = true;
                    SetDesignatorText(value);
                }
                finally
                {
                    supressDesignatorText = false;
                }
            }
        }

        /// <summary>
        /// While placing, HandlePropertyChanged answers a change of this property by re-raising
        /// DesignatorRotation and DesignatorPositionDispalyText.
        /// </summary>
        public RT_PCB.TTextAutoposition DesignatorAutoPos
        {
            get
            {
                return GetDesignatorAutoPos();
            }
            set
            {
                if (supressDesignatorAutoPos)
                    return;

                try
                {
                    supressDesignatorAutoPos = true;
                    SetDesignatorAutoPos(value);
                }
                finally
                {
                    supressDesignatorAutoPos = false;
                }
            }
        }

        /// <summary>
        /// A change of this property re-raises DesignatorPositionDispalyText while placing. The
        /// caption prints the value after "Rotation: ".
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> DesignatorRotation
        {
            get
            {
                return GetDesignatorRotation();
            }
            set
            {
                if (supressDesignatorRotation)
                    return;

                try
                {
                    supressDesignatorRotation = true;
                    SetDesignatorRotation(value);
                }
                finally
                {
                    supressDesignatorRotation = false;
                }
            }
        }

        /// <summary>
        /// This step runs before a new designator text kind is stored. When the new kind is
        /// TrueType, it writes a substitute font name into every selected object whose designator
        /// font is reported as not installed.
        /// </summary>
        private void OnDesignatorTextKindChanging(RT_PCB.TTextKind newValue)
        {
            // Only a switch to TrueType triggers substitution. Switching to Stroke leaves every
            // font name as it is.
            if (newValue == RT_PCB.TTextKind.eTTextKind_TrueType)
            {
                // GetObjectsWithUnavailableFonts filters on each object's current
                // DesignatorTextKind. At this point that is still the kind held before this
                // assignment, because SetDesignatorTextKind has not run yet.
                var res = GetObjectsWithUnavailableFonts(CheckFontFor.Designator);
                if (res.Count > 0)
                {
                    // One substitute name is fetched and written to every collected entry. Each
                    // write goes through a proxy straight into that object's
                    // DesignatorFontNameStr. If the list is empty, no name is fetched.
                    string substituteFontName = PcbHelper.GetSubstitudeFontName();
                    foreach (var item in res)
                    {
                        item.FontNameStr = substituteFontName;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike most setters, this one runs OnDesignatorTextKindChanging before storing the
        /// value. The kind also feeds DesignatorFontSettingsText, which picks the stroke or
        /// TrueType caption from it.
        /// </summary>
        public RT_PCB.TTextKind DesignatorTextKind
        {
            get
            {
                return GetDesignatorTextKind();
            }
            set
            {
                if (supressDesignatorTextKind)
                    return;
                // This runs after the suppress check but outside the guarded block. An exception
                // here leaves the flag down and the stored kind unchanged, while any font names
                // already substituted stay written.
                OnDesignatorTextKindChanging(value);

                try
                {
                    supressDesignatorTextKind = true;
                    SetDesignatorTextKind(value);
                }
                finally
                {
                    supressDesignatorTextKind = false;
                }
            }
        }

        /// <summary>
        /// Designator text height travels as SmartNumericValue&lt;int&gt;. It is null with no data
        /// objects.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> DesignatorTextHeight
        {
            get
            {
                return GetDesignatorTextHeight();
            }
            set
            {
                if (supressDesignatorTextHeight)
                    return;

                try
                {
                    supressDesignatorTextHeight = true;
                    SetDesignatorTextHeight(value);
                }
                finally
                {
                    supressDesignatorTextHeight = false;
                }
            }
        }

        /// <summary>
        /// Designator stroke width travels as SmartNumericValue&lt;int&gt;. It is null with no data
        /// objects.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> DesignatorStrokeWidth
        {
            get
            {
                return GetDesignatorStrokeWidth();
            }
            set
            {
                if (supressDesignatorStrokeWidth)
                    return;

                try
                {
                    supressDesignatorStrokeWidth = true;
                    SetDesignatorStrokeWidth(value);
                }
                finally
                {
                    supressDesignatorStrokeWidth = false;
                }
            }
        }

        /// <summary>
        /// Bold appends ", Bold" to the TrueType font caption. A change re-raises that caption
        /// while placing.
        /// </summary>
        public bool DesignatorFontBold
        {
            get
            {
                return GetDesignatorFontBold();
            }
            set
            {
                if (supressDesignatorFontBold)
                    return;

                try
                {
                    supressDesignatorFontBold = true;
                    SetDesignatorFontBold(value);
                }
                finally
                {
                    supressDesignatorFontBold = false;
                }
            }
        }

        /// <summary>
        /// Italic appends ", Italic" to the TrueType font caption. A change re-raises that caption
        /// while placing.
        /// </summary>
        public bool DesignatorFontItalic
        {
            get
            {
                return GetDesignatorFontItalic();
            }
            set
            {
                if (supressDesignatorFontItalic)
                    return;

                try
                {
                    supressDesignatorFontItalic = true;
                    SetDesignatorFontItalic(value);
                }
                finally
                {
                    supressDesignatorFontItalic = false;
                }
            }
        }

        /// <summary>
        /// Inverted adds ", Inverted" to the caption. It also decides whether
        /// DesignatorFontValueDefined requires the border value to be defined as well.
        /// </summary>
        public bool DesignatorFontInverted
        {
            get
            {
                return GetDesignatorFontInverted();
            }
            set
            {
                if (supressDesignatorFontInverted)
                    return;

                try
                {
                    supressDesignatorFontInverted = true;
                    SetDesignatorFontInverted(value);
                }
                finally
                {
                    supressDesignatorFontInverted = false;
                }
            }
        }

        /// <summary>
        /// The inverted-text border is appended to the font caption only when it is greater than
        /// zero, formatted through the length converter.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> DesignatorFontInvertedTTTextBorder
        {
            get
            {
                return GetDesignatorFontInvertedTTTextBorder();
            }
            set
            {
                if (supressDesignatorFontInvertedTTTextBorder)
                    return;

                try
                {
                    supressDesignatorFontInvertedTTTextBorder = true;
                    SetDesignatorFontInvertedTTTextBorder(value);
                }
                finally
                {
                    supressDesignatorFontInvertedTTTextBorder = false;
                }
            }
        }

        /// <summary>
        /// The font name is cast straight to FontNameWrapper, so the data objects must return that
        /// type or null under "DesignatorFontName". It is null with no data objects.
        /// </summary>
        public FontNameWrapper DesignatorFontName
        {
            get
            {
                return GetDesignatorFontName();
            }
            set
            {
                if (supressDesignatorFontName)
                    return;

                try
                {
                    supressDesignatorFontName = true;
                    SetDesignatorFontName(value);
                }
                finally
                {
                    supressDesignatorFontName = false;
                }
            }
        }

        /// <summary>
        /// Falls back to StrokeFontStyle.Default with no data objects. The stroke branch of the
        /// font caption uses the caption for this style.
        /// </summary>
        public StrokeFontStyle DesignatorStrokeFontStyle
        {
            get
            {
                return GetDesignatorStrokeFontStyle();
            }
            set
            {
                if (supressDesignatorStrokeFontStyle)
                    return;

                try
                {
                    supressDesignatorStrokeFontStyle = true;
                    SetDesignatorStrokeFontStyle(value);
                }
                finally
                {
                    supressDesignatorStrokeFontStyle = false;
                }
            }
        }

        /// <summary>
        /// The comment properties from here on mirror the designator set, property for property,
        /// under Comment-prefixed names.
        /// </summary>
        public bool ShowComment
        {
            get
            {
                return GetShowComment();
            }
            set
            {
                if (supressShowComment)
                    return;

                try
                {
                    supressShowComment = true;
                    SetShowComment(value);
                }
                finally
                {
                    supressShowComment = false;
                }
            }
        }

        /// <summary>
        /// A missing comment layer reads as the same "No Layer" wrapper as a missing designator
        /// layer, through the shared empty-selection override.
        /// </summary>
        public IBaseWrapper CommentLayer
        {
            get
            {
                return GetCommentLayer();
            }
            set
            {
                if (supressCommentLayer)
                    return;

                try
                {
                    supressCommentLayer = true;
                    SetCommentLayer(value);
                }
                finally
                {
                    supressCommentLayer = false;
                }
            }
        }

        /// <summary>
        /// GetPostprocessValueConverter names SpecialSymbolConverter.Default for this property, as
        /// it does for DesignatorText.
        /// </summary>
        [EditorAvailable(xPCBTypes.TPrimitiveAttribute.eComment)]
        public string CommentText
        {
            get
            {
                return GetCommentText();
            }
            set
            {
                if (supressCommentText)
                    return;

                try
                {
                    supressCommentText = true;
                    SetCommentText(value);
                }
                finally
                {
                    supressCommentText = false;
                }
            }
        }

        /// <summary>
        /// While placing, a change of this property re-raises CommentRotation and
        /// CommentPositionDispalyText.
        /// </summary>
        public RT_PCB.TTextAutoposition CommentAutoPos
        {
            get
            {
                return GetCommentAutoPos();
            }
            set
            {
                if (supressCommentAutoPos)
                    return;

                try
                {
                    supressCommentAutoPos = true;
                    SetCommentAutoPos(value);
                }
                finally
                {
                    supressCommentAutoPos = false;
                }
            }
        }

        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> CommentRotation
        {
            get
            {
                return GetCommentRotation();
            }
            set
            {
                if (supressCommentRotation)
                    return;

                try
                {
                    supressCommentRotation = true;
                    SetCommentRotation(value);
                }
                finally
                {
                    supressCommentRotation = false;
                }
            }
        }

        /// <summary>
        /// Unlike the designator step, the comment step does not query unavailable fonts here. It
        /// calls UpdateFontName, and only when the new kind is TrueType.
        /// </summary>
        private void OnCommentTextKindChanging(RT_PCB.TTextKind newValue)
        {
            if (newValue == RT_PCB.TTextKind.eTTextKind_TrueType)
            {
                UpdateFontName();
            }
        }

        public RT_PCB.TTextKind CommentTextKind
        {
            get
            {
                return GetCommentTextKind();
            }
            set
            {
                if (supressCommentTextKind)
                    return;
                // As with the designator kind, this runs before the value is stored and outside
                // the guarded block.
                OnCommentTextKindChanging(value);

                try
                {
                    supressCommentTextKind = true;
                    SetCommentTextKind(value);
                }
                finally
                {
                    supressCommentTextKind = false;
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> CommentTextHeight
        {
            get
            {
                return GetCommentTextHeight();
            }
            set
            {
                if (supressCommentTextHeight)
                    return;

                try
                {
                    supressCommentTextHeight = true;
                    SetCommentTextHeight(value);
                }
                finally
                {
                    supressCommentTextHeight = false;
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> CommentStrokeWidth
        {
            get
            {
                return GetCommentStrokeWidth();
            }
            set
            {
                if (supressCommentStrokeWidth)
                    return;

                try
                {
                    supressCommentStrokeWidth = true;
                    SetCommentStrokeWidth(value);
                }
                finally
                {
                    supressCommentStrokeWidth = false;
                }
            }
        }

        public bool CommentFontBold
        {
            get
            {
                return GetCommentFontBold();
            }
            set
            {
                if (supressCommentFontBold)
                    return;

                try
                {
                    supressCommentFontBold = true;
                    SetCommentFontBold(value);
                }
                finally
                {
                    supressCommentFontBold = false;
                }
            }
        }

        public bool CommentFontItalic
        {
            get
            {
                return GetCommentFontItalic();
            }
            set
            {
                if (supressCommentFontItalic)
                    return;

                try
                {
                    supressCommentFontItalic = true;
                    SetCommentFontItalic(value);
                }
                finally
                {
                    supressCommentFontItalic = false;
                }
            }
        }

        public bool CommentFontInverted
        {
            get
            {
                return GetCommentFontInverted();
            }
            set
            {
                if (supressCommentFontInverted)
                    return;

                try
                {
                    supressCommentFontInverted = true;
                    SetCommentFontInverted(value);
                }
                finally
                {
                    supressCommentFontInverted = false;
                }
            }
        }

        /// <summary>
        /// The comment counterpart of the designator border: a SmartNumericValue&lt;int&gt;, shown
        /// in CommentFontSettingsText only when positive.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> CommentFontInvertedTTTextBorder
        {
            get
            {
                return GetCommentFontInvertedTTTextBorder();
            }
            set
            {
                if (supressCommentFontInvertedTTTextBorder)
                    return;

                try
                {
                    supressCommentFontInvertedTTTextBorder = true;
                    SetCommentFontInvertedTTTextBorder(value);
                }
                finally
                {
                    supressCommentFontInvertedTTTextBorder = false;
                }
            }
        }

        /// <summary>
        /// This is cast straight to FontNameWrapper and is null with no data objects.
        /// GetObjectsWithUnavailableFonts checks this value against the installed fonts.
        /// </summary>
        public FontNameWrapper CommentFontName
        {
            get
            {
                return GetCommentFontName();
            }
            set
            {
                if (supressCommentFontName)
                    return;

                try
                {
                    supressCommentFontName = true;
                    SetCommentFontName(value);
                }
                finally
                {
                    supressCommentFontName = false;
                }
            }
        }

        public StrokeFontStyle CommentStrokeFontStyle
        {
            get
            {
                return GetCommentStrokeFontStyle();
            }
            set
            {
                if (supressCommentStrokeFontStyle)
                    return;

                try
                {
                    supressCommentStrokeFontStyle = true;
                    SetCommentStrokeFontStyle(value);
                }
                finally
                {
                    supressCommentStrokeFontStyle = false;
                }
            }
        }

        /// <summary>
        /// This is read-only. It falls back to ComponentSource.Placeless with no data objects.
        /// </summary>
        public ComponentSource Source
        {
            get
            {
                return GetSource();
            }
        }

        /// <summary>
        /// This is read-only. SourceLibraryName returns it when the component is not in the vault.
        /// </summary>
        public string SourceComponentLibrary
        {
            get
            {
                return GetSourceComponentLibrary();
            }
        }

        /// <summary>
        /// This is read-only. DesignItemID returns it unchanged.
        /// </summary>
        public string SourceLibReference
        {
            get
            {
                return GetSourceLibReference();
            }
        }

        /// <summary>
        /// This identifier and the two below are read-only strings, each null with no data objects.
        /// </summary>
        public string VaultGUID
        {
            get
            {
                return GetVaultGUID();
            }
        }

        public string RevisionGUID
        {
            get
            {
                return GetRevisionGUID();
            }
        }

        public string ItemGUID
        {
            get
            {
                return GetItemGUID();
            }
        }

        /// <summary>
        /// The 3D body opacity is nullable. Its read goes through the GetDataObjectPropertyValue
        /// override in the other part, which in multi-selection considers only components that have
        /// a body.
        /// </summary>
        public float? BodyOpacity3D
        {
            get
            {
                return GetBodyOpacity3D();
            }
            set
            {
                if (supressBodyOpacity3D)
                    return;

                try
                {
                    supressBodyOpacity3D = true;
                    SetBodyOpacity3D(value);
                }
                finally
                {
                    supressBodyOpacity3D = false;
                }
            }
        }

        /// <summary>
        /// The System.ComponentModel DisplayName attribute supplies the label "Unique Id" in place
        /// of the property name.
        /// </summary>
        [DisplayName(@"Unique Id")]
        public string UniqueId
        {
            get
            {
                return GetUniqueId();
            }
            set
            {
                if (supressUniqueId)
                    return;

                try
                {
                    supressUniqueId = true;
                    SetUniqueId(value);
                }
                finally
                {
                    supressUniqueId = false;
                }
            }
        }

        /// <summary>
        /// Unlike the other getters, this does not test DataObjectsInternal. A null layer value
        /// from the data objects falls back to the empty-selection object for Layer.
        /// </summary>
        private IBaseWrapper GetLayer()
        {
            var value = GetDataObjectPropertyValue("Layer");
            // The `as` cast turns an empty-selection object that is not an IBaseWrapper into null
            // rather than throwing.
            if (value is null)
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;

            // A non-null raw layer is wrapped as a PcbLayer wrapper. The panel therefore never
            // sees the raw layer object.
            var result = WrapExternalObject(value, BaseWrapperType.PcbLayer);
    
            return result;
        }

        /// <summary>
        /// A null wrapper is stored as null. Otherwise the wrapped raw layer is stored, so the data
        /// objects receive the same kind of object GetLayer reads back.
        /// </summary>
        private void SetLayer(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue("Layer", newValue != null ? newValue.WrappedObject : null);
            OnPropertyChanged(nameof(Layer));
        }

        /// <summary>
        /// Unboxing with (bool) requires the data objects to return a boxed bool under "Locked". A
        /// null value would throw NullReferenceException here.
        /// </summary>
        private bool GetLocked()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged(nameof(Locked));
        }

        /// <summary>
        /// The stored value is unboxed to int and then converted by the conversion that
        /// SmartNumericValue&lt;int&gt; declares from int. For example, a boxed 2540 becomes a
        /// SmartNumericValue&lt;int&gt; holding 2540.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }

        /// <summary>
        /// Every Set method in this part writes first and notifies second. Handlers of the
        /// notification therefore already read the new value back through the getter.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// The double form: a boxed 90.0 becomes SmartNumericValue&lt;double&gt; 90.0. A boxed int
        /// would fail the unboxing cast.
        /// </summary>
        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("Rotation");
        }

        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private SmartNumericValue<int> GetHeight()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Height");
        }

        private void SetHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Height", newValue);
            OnPropertyChanged(nameof(Height));
        }

        /// <summary>
        /// The empty fallback is eComponentKind_Standard, not the enum's zero value.
        /// </summary>
        private RT_Workspace.TComponentKind GetComponentKind()
        {
            if (DataObjectsInternal is null)
                return RT_Workspace.TComponentKind.eComponentKind_Standard;
    
            return (RT_Workspace.TComponentKind)GetDataObjectPropertyValue("ComponentKind");
        }

        private void SetComponentKind(RT_Workspace.TComponentKind newValue)
        {
            SetDataObjectPropertyValue("ComponentKind", newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }

        private bool GetLockPrimitives()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("LockPrimitives");
        }

        private void SetLockPrimitives(bool newValue)
        {
            SetDataObjectPropertyValue("LockPrimitives", newValue);
            OnPropertyChanged(nameof(LockPrimitives));
        }

        private bool GetLockStrings()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("LockStrings");
        }

        private void SetLockStrings(bool newValue)
        {
            SetDataObjectPropertyValue("LockStrings", newValue);
            OnPropertyChanged(nameof(LockStrings));
        }

        /// <summary>
        /// The string cast succeeds on null, so a missing description is returned as null without a
        /// check.
        /// </summary>
        private string GetSourceDescription()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("SourceDescription");
        }

        private void SetSourceDescription(string newValue)
        {
            SetDataObjectPropertyValue("SourceDescription", newValue);
            OnPropertyChanged(nameof(SourceDescription));
        }

        private SmartNumericValue<double> GetArea()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("Area");
        }

        private void SetArea(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("Area", newValue);
            OnPropertyChanged(nameof(Area));
        }

        /// <summary>
        /// Read-only, with no matching Set method; the property exposes only a getter.
        /// </summary>
        private string GetGridName()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("GridName");
        }

        private bool GetPolarCoordAvailable()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("PolarCoordAvailable");
        }

        private SmartNumericValue<double> GetPolarCoordAngle()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("PolarCoordAngle");
        }

        private void SetPolarCoordAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("PolarCoordAngle", newValue);
            OnPropertyChanged(nameof(PolarCoordAngle));
        }

        private SmartNumericValue<int> GetPolarCoordRadius()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("PolarCoordRadius");
        }

        private void SetPolarCoordRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("PolarCoordRadius", newValue);
            OnPropertyChanged(nameof(PolarCoordRadius));
        }

        private SmartNumericValue<double> GetPolarCoordRotation()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("PolarCoordRotation");
        }

        private void SetPolarCoordRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("PolarCoordRotation", newValue);
            OnPropertyChanged(nameof(PolarCoordRotation));
        }

        private bool GetCartesianCoordAvailable()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CartesianCoordAvailable");
        }

        private SmartNumericValue<int> GetCartesianX()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CartesianX");
        }

        private void SetCartesianX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("CartesianX", newValue);
            OnPropertyChanged(nameof(CartesianX));
        }

        private SmartNumericValue<int> GetCartesianY()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CartesianY");
        }

        private void SetCartesianY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("CartesianY", newValue);
            OnPropertyChanged(nameof(CartesianY));
        }

        private bool GetEnablePinSwapping()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("EnablePinSwapping");
        }

        private void SetEnablePinSwapping(bool newValue)
        {
            SetDataObjectPropertyValue("EnablePinSwapping", newValue);
            OnPropertyChanged(nameof(EnablePinSwapping));
        }

        private bool GetEnablePartSwapping()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("EnablePartSwapping");
        }

        private void SetEnablePartSwapping(bool newValue)
        {
            SetDataObjectPropertyValue("EnablePartSwapping", newValue);
            OnPropertyChanged(nameof(EnablePartSwapping));
        }

        private bool GetCanEditSourceFootprintLibrary()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CanEditSourceFootprintLibrary");
        }

        private bool GetCanEditFootprintDescription()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CanEditFootprintDescription");
        }

        private bool GetCanEditPattern()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CanEditPattern");
        }

        private bool GetCanChooseFootprint()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CanChooseFootprint");
        }

        private string GetSourceFootprintLibrary()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("SourceFootprintLibrary");
        }

        private void SetSourceFootprintLibrary(string newValue)
        {
            SetDataObjectPropertyValue("SourceFootprintLibrary", newValue);
            OnPropertyChanged(nameof(SourceFootprintLibrary));
        }

        private string GetFootprintDescription()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("FootprintDescription");
        }

        private void SetFootprintDescription(string newValue)
        {
            SetDataObjectPropertyValue("FootprintDescription", newValue);
            OnPropertyChanged(nameof(FootprintDescription));
        }

        private string GetPattern()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("Pattern");
        }

        private void SetPattern(string newValue)
        {
            SetDataObjectPropertyValue("Pattern", newValue);
            OnPropertyChanged(nameof(Pattern));
        }

        private string GetSourceHierarchicalPath()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("SourceHierarchicalPath");
        }

        private void SetSourceHierarchicalPath(string newValue)
        {
            SetDataObjectPropertyValue("SourceHierarchicalPath", newValue);
            OnPropertyChanged(nameof(SourceHierarchicalPath));
        }

        /// <summary>
        /// With no data objects this returns 0, so the panel shows 0 rather than blank.
        /// </summary>
        private int GetChannelOffset()
        {
            if (DataObjectsInternal is null)
                return 0;
    
            return (int)GetDataObjectPropertyValue("ChannelOffset");
        }

        private void SetChannelOffset(int newValue)
        {
            SetDataObjectPropertyValue("ChannelOffset", newValue);
            OnPropertyChanged(nameof(ChannelOffset));
        }

        private string GetSourceDesignator()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("SourceDesignator");
        }

        private void SetSourceDesignator(string newValue)
        {
            SetDataObjectPropertyValue("SourceDesignator", newValue);
            OnPropertyChanged(nameof(SourceDesignator));
        }

        private bool GetShowDesignator()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("ShowDesignator");
        }

        private void SetShowDesignator(bool newValue)
        {
            SetDataObjectPropertyValue("ShowDesignator", newValue);
            OnPropertyChanged(nameof(ShowDesignator));
        }

        /// <summary>
        /// Same shape as GetLayer. A null designator layer falls back to the "No Layer" wrapper
        /// that the override in the other part creates.
        /// </summary>
        private IBaseWrapper GetDesignatorLayer()
        {
            var value = GetDataObjectPropertyValue("DesignatorLayer");
            if (value is null)
                return GetEmptySelectionForExternalListProperty(nameof(DesignatorLayer)) as IBaseWrapper;

            var result = WrapExternalObject(value, BaseWrapperType.PcbLayer);
    
            return result;
        }

        /// <summary>
        /// Unwraps the chosen wrapper before storing it. Choosing the "No Layer" wrapper stores
        /// whatever that wrapper holds as WrappedObject.
        /// </summary>
        private void SetDesignatorLayer(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue("DesignatorLayer", newValue != null ? newValue.WrappedObject : null);
            OnPropertyChanged(nameof(DesignatorLayer));
        }

        private string GetDesignatorText()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("DesignatorText");
        }

        private void SetDesignatorText(string newValue)
        {
            SetDataObjectPropertyValue("DesignatorText", newValue);
            OnPropertyChanged(nameof(DesignatorText));
        }

        /// <summary>
        /// With no data objects this returns the enum's zero value, through default.
        /// </summary>
        private RT_PCB.TTextAutoposition GetDesignatorAutoPos()
        {
            if (DataObjectsInternal is null)
                return default;
    
            return (RT_PCB.TTextAutoposition)GetDataObjectPropertyValue("DesignatorAutoPos");
        }

        /// <summary>
        /// While placing, this notification reaches HandlePropertyChanged, which then re-raises
        /// DesignatorRotation and the position caption.
        /// </summary>
        private void SetDesignatorAutoPos(RT_PCB.TTextAutoposition newValue)
        {
            SetDataObjectPropertyValue("DesignatorAutoPos", newValue);
            OnPropertyChanged(nameof(DesignatorAutoPos));
        }

        private SmartNumericValue<double> GetDesignatorRotation()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("DesignatorRotation");
        }

        private void SetDesignatorRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("DesignatorRotation", newValue);
            OnPropertyChanged(nameof(DesignatorRotation));
        }

        /// <summary>
        /// The empty fallback is eTTextKind_Stroke, so with no data objects the font caption's
        /// stroke branch applies once the caption's inputs are defined.
        /// </summary>
        private RT_PCB.TTextKind GetDesignatorTextKind()
        {
            if (DataObjectsInternal is null)
                return RT_PCB.TTextKind.eTTextKind_Stroke;
    
            return (RT_PCB.TTextKind)GetDataObjectPropertyValue("DesignatorTextKind");
        }

        /// <summary>
        /// OnDesignatorTextKindChanging has already run by the time this stores the value.
        /// </summary>
        private void SetDesignatorTextKind(RT_PCB.TTextKind newValue)
        {
            SetDataObjectPropertyValue("DesignatorTextKind", newValue);
            OnPropertyChanged(nameof(DesignatorTextKind));
        }

        private SmartNumericValue<int> GetDesignatorTextHeight()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("DesignatorTextHeight");
        }

        private void SetDesignatorTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("DesignatorTextHeight", newValue);
            OnPropertyChanged(nameof(DesignatorTextHeight));
        }

        private SmartNumericValue<int> GetDesignatorStrokeWidth()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("DesignatorStrokeWidth");
        }

        private void SetDesignatorStrokeWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("DesignatorStrokeWidth", newValue);
            OnPropertyChanged(nameof(DesignatorStrokeWidth));
        }

        private bool GetDesignatorFontBold()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("DesignatorFontBold");
        }

        private void SetDesignatorFontBold(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorFontBold", newValue);
            OnPropertyChanged(nameof(DesignatorFontBold));
        }

        private bool GetDesignatorFontItalic()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("DesignatorFontItalic");
        }

        private void SetDesignatorFontItalic(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorFontItalic", newValue);
            OnPropertyChanged(nameof(DesignatorFontItalic));
        }

        private bool GetDesignatorFontInverted()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("DesignatorFontInverted");
        }

        private void SetDesignatorFontInverted(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorFontInverted", newValue);
            OnPropertyChanged(nameof(DesignatorFontInverted));
        }

        private SmartNumericValue<int> GetDesignatorFontInvertedTTTextBorder()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("DesignatorFontInvertedTTTextBorder");
        }

        private void SetDesignatorFontInvertedTTTextBorder(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("DesignatorFontInvertedTTTextBorder", newValue);
            OnPropertyChanged(nameof(DesignatorFontInvertedTTTextBorder));
        }

        /// <summary>
        /// This is a direct cast to FontNameWrapper, not a conversion from a font name string.
        /// </summary>
        private FontNameWrapper GetDesignatorFontName()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (FontNameWrapper)GetDataObjectPropertyValue("DesignatorFontName");
        }

        private void SetDesignatorFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue("DesignatorFontName", newValue);
            OnPropertyChanged(nameof(DesignatorFontName));
        }

        /// <summary>
        /// The empty fallback is StrokeFontStyle.Default.
        /// </summary>
        private StrokeFontStyle GetDesignatorStrokeFontStyle()
        {
            if (DataObjectsInternal is null)
                return StrokeFontStyle.Default;
    
            return (StrokeFontStyle)GetDataObjectPropertyValue("DesignatorStrokeFontStyle");
        }

        private void SetDesignatorStrokeFontStyle(StrokeFontStyle newValue)
        {
            SetDataObjectPropertyValue("DesignatorStrokeFontStyle", newValue);
            OnPropertyChanged(nameof(DesignatorStrokeFontStyle));
        }

        private bool GetShowComment()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("ShowComment");
        }

        private void SetShowComment(bool newValue)
        {
            SetDataObjectPropertyValue("ShowComment", newValue);
            OnPropertyChanged(nameof(ShowComment));
        }

        /// <summary>
        /// Same shape as GetDesignatorLayer. A null comment layer reads as the "No Layer" wrapper.
        /// </summary>
        private IBaseWrapper GetCommentLayer()
        {
            var value = GetDataObjectPropertyValue("CommentLayer");
            if (value is null)
                return GetEmptySelectionForExternalListProperty(nameof(CommentLayer)) as IBaseWrapper;

            var result = WrapExternalObject(value, BaseWrapperType.PcbLayer);
    
            return result;
        }

        private void SetCommentLayer(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue("CommentLayer", newValue != null ? newValue.WrappedObject : null);
            OnPropertyChanged(nameof(CommentLayer));
        }

        private string GetCommentText()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("CommentText");
        }

        private void SetCommentText(string newValue)
        {
            SetDataObjectPropertyValue("CommentText", newValue);
            OnPropertyChanged(nameof(CommentText));
        }

        private RT_PCB.TTextAutoposition GetCommentAutoPos()
        {
            if (DataObjectsInternal is null)
                return default;
    
            return (RT_PCB.TTextAutoposition)GetDataObjectPropertyValue("CommentAutoPos");
        }

        private void SetCommentAutoPos(RT_PCB.TTextAutoposition newValue)
        {
            SetDataObjectPropertyValue("CommentAutoPos", newValue);
            OnPropertyChanged(nameof(CommentAutoPos));
        }

        private SmartNumericValue<double> GetCommentRotation()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("CommentRotation");
        }

        private void SetCommentRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("CommentRotation", newValue);
            OnPropertyChanged(nameof(CommentRotation));
        }

        private RT_PCB.TTextKind GetCommentTextKind()
        {
            if (DataObjectsInternal is null)
                return RT_PCB.TTextKind.eTTextKind_Stroke;
    
            return (RT_PCB.TTextKind)GetDataObjectPropertyValue("CommentTextKind");
        }

        /// <summary>
        /// The comment kind is stored only after OnCommentTextKindChanging has run in the setter.
        /// </summary>
        private void SetCommentTextKind(RT_PCB.TTextKind newValue)
        {
            SetDataObjectPropertyValue("CommentTextKind", newValue);
            OnPropertyChanged(nameof(CommentTextKind));
        }

        private SmartNumericValue<int> GetCommentTextHeight()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CommentTextHeight");
        }

        private void SetCommentTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("CommentTextHeight", newValue);
            OnPropertyChanged(nameof(CommentTextHeight));
        }

        private SmartNumericValue<int> GetCommentStrokeWidth()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CommentStrokeWidth");
        }

        private void SetCommentStrokeWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("CommentStrokeWidth", newValue);
            OnPropertyChanged(nameof(CommentStrokeWidth));
        }

        private bool GetCommentFontBold()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CommentFontBold");
        }

        private void SetCommentFontBold(bool newValue)
        {
            SetDataObjectPropertyValue("CommentFontBold", newValue);
            OnPropertyChanged(nameof(CommentFontBold));
        }

        private bool GetCommentFontItalic()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CommentFontItalic");
        }

        private void SetCommentFontItalic(bool newValue)
        {
            SetDataObjectPropertyValue("CommentFontItalic", newValue);
            OnPropertyChanged(nameof(CommentFontItalic));
        }

        private bool GetCommentFontInverted()
        {
            if (DataObjectsInternal is null)
                return false;
    
            return (bool)GetDataObjectPropertyValue("CommentFontInverted");
        }

        private void SetCommentFontInverted(bool newValue)
        {
            SetDataObjectPropertyValue("CommentFontInverted", newValue);
            OnPropertyChanged(nameof(CommentFontInverted));
        }

        private SmartNumericValue<int> GetCommentFontInvertedTTTextBorder()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CommentFontInvertedTTTextBorder");
        }

        private void SetCommentFontInvertedTTTextBorder(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("CommentFontInvertedTTTextBorder", newValue);
            OnPropertyChanged(nameof(CommentFontInvertedTTTextBorder));
        }

        private FontNameWrapper GetCommentFontName()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (FontNameWrapper)GetDataObjectPropertyValue("CommentFontName");
        }

        private void SetCommentFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue("CommentFontName", newValue);
            OnPropertyChanged(nameof(CommentFontName));
        }

        private StrokeFontStyle GetCommentStrokeFontStyle()
        {
            if (DataObjectsInternal is null)
                return StrokeFontStyle.Default;
    
            return (StrokeFontStyle)GetDataObjectPropertyValue("CommentStrokeFontStyle");
        }

        private void SetCommentStrokeFontStyle(StrokeFontStyle newValue)
        {
            SetDataObjectPropertyValue("CommentStrokeFontStyle", newValue);
            OnPropertyChanged(nameof(CommentStrokeFontStyle));
        }

        /// <summary>
        /// The empty fallback is ComponentSource.Placeless.
        /// </summary>
        private ComponentSource GetSource()
        {
            if (DataObjectsInternal is null)
                return ComponentSource.Placeless;
    
            return (ComponentSource)GetDataObjectPropertyValue("Source");
        }

        private string GetSourceComponentLibrary()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("SourceComponentLibrary");
        }

        private string GetSourceLibReference()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("SourceLibReference");
        }

        private string GetVaultGUID()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("VaultGUID");
        }

        private string GetRevisionGUID()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("RevisionGUID");
        }

        private string GetItemGUID()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("ItemGUID");
        }

        /// <summary>
        /// Unboxing to float? turns a null value into a null opacity instead of throwing. The read
        /// goes through the overridden GetDataObjectPropertyValue.
        /// </summary>
        private float? GetBodyOpacity3D()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (float?)GetDataObjectPropertyValue("BodyOpacity3D");
        }

        /// <summary>
        /// A null opacity is stored as a null reference, because a nullable without a value boxes
        /// to null.
        /// </summary>
        private void SetBodyOpacity3D(float? newValue)
        {
            SetDataObjectPropertyValue("BodyOpacity3D", newValue);
            OnPropertyChanged(nameof(BodyOpacity3D));
        }

        private string GetUniqueId()
        {
            if (DataObjectsInternal is null)
                return null;
    
            return (string)GetDataObjectPropertyValue("UniqueId");
        }

        /// <summary>
        /// The unique id is written as given; this Set method adds no check or conversion of its
        /// own.
        /// </summary>
        private void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue("UniqueId", newValue);
            OnPropertyChanged(nameof(UniqueId));
        }
    }
}
