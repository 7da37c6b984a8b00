/*
 * Presents one sub-line of a harness bundle for property editing: its name, endpoint descriptions,
 * jumper flag, and wire length type, length and offset. Values are loaded into fields from the
 * sub-line content in the constructor and in Reload, bypassing the property setters, so loading
 * never writes anything back. Setting LengthType, Length or LengthOffset to a new value pushes it
 * to each eligible sub-wire inside the owning bundle data object's InvokeDomainMethod, then
 * notifies that owner once. Measurement system and length unit are copied from the owner when it
 * provides them and are kept current through its change events.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Properties;
using Rt_Schematic;
using SCHInterfaces;
using System;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects
{
    public class HarnessBundleObjectWrapper : IHarnessBundleObject
    {
        /// <summary>
        /// The backing fields hold values read from the sub-line; the setters below compare against
        /// them, so a value equal to the loaded one causes no write.
        /// </summary>
        private THarnessWireLengthType lengthType;
        private long length;
        private long lengthOffset;
        private readonly SchHarnessBundleDataObject ownerBundleDataObject;
        private readonly IHarnessBundleSubLineContent subLineContent;
        /// <summary>
        /// Callback from the creator, run before this wrapper changes its own highlight state.
        /// </summary>
        private readonly Action resetIsHighlightedStates;

        public string Name => subLineContent.GetName();
        public string FromDescription => ConnectsToDescriptionString(subLineContent.GetFromComponentDescription(), subLineContent.GetFromPinDescription());
        public string ToDescription => ConnectsToDescriptionString(subLineContent.GetToComponentDescription(), subLineContent.GetToPinDescription());
        /// <summary>
        /// The two flags are exclusive: for a given lengthType at most one of them is true, and any
        /// other type leaves both false.
        /// </summary>
        public bool IsWireLengthEnabled => lengthType == THarnessWireLengthType.eWireLengthType_Length;
        public bool IsWireLengthOffsetEnabled => lengthType == THarnessWireLengthType.eWireLengthType_Offset;
        /// <summary>
        /// Read-only to callers; refreshed only by LoadFromSubLineContent.
        /// </summary>
        public bool IsJumper { get; private set; }

        public THarnessWireLengthType LengthType
        {
            get => lengthType;
            set
            {
                if (lengthType != value)
                {
                    lengthType = value;
                    OnLengthTypeChanged();
                }
            }
        }

        /// <summary>
        /// Length and LengthOffset are exposed as SmartNumericValue&lt;long&gt; but stored as plain
        /// long.
        /// </summary>
        public SmartNumericValue<long> Length
        {
            get => length;
            set
            {
                if (length != value)
                {
                    length = value;
                    OnLengthChanged();
                }
            }
        }

        public SmartNumericValue<long> LengthOffset
        {
            get => lengthOffset;
            set
            {
                if (lengthOffset != value)
                {
                    lengthOffset = value;
                    OnLengthOffsetChanged();
                }
            }
        }

        public bool IsHighlighted { get; set; }

        /// <summary>
        /// resetIsHighlightedStates must not be null, because ToggleIsHighlightedState invokes it
        /// without a check.
        /// </summary>
        public HarnessBundleObjectWrapper(IHarnessBundleSubLineContent subLineContent, SchHarnessBundleDataObject ownerBundleDataObject, Action resetIsHighlightedStates)
        {
            this.subLineContent = subLineContent;
            this.ownerBundleDataObject = ownerBundleDataObject;
            this.resetIsHighlightedStates = resetIsHighlightedStates;
            // The default stays when the owner is not an IMeasurementSystemProvider. LengthUnit
            // has no such fallback and keeps its default enum value.
            MeasurementSystem = MeasurementSystem.Default;

            if (ownerBundleDataObject is IMeasurementSystemProvider provider)
            {
                MeasurementSystem = provider.MeasurementSystem;
                provider.MeasurementSystemChanged += DataObjectOnMeasurementSystemChanged;
            }

            if (ownerBundleDataObject is IHarnessLengthUnitProvider lengthProvider)
            {
                LengthUnit = lengthProvider.LengthUnit;
                lengthProvider.LengthUnitChanged += DataObjectOnLengthUnitChanged;
            }

            // Loads the fields last, after unit and measurement sources are set up.
            LoadFromSubLineContent();
        }

        /// <summary>
        /// Re-reads every loaded value from the sub-line without raising any change handlers, for
        /// use after the domain data changed elsewhere.
        /// </summary>
        public void Reload()
        {
            LoadFromSubLineContent();
        }

        public MeasurementSystem MeasurementSystem { get; protected set; }
        public THarnessLengthUnit LengthUnit { get; protected set; }

        public bool IsLengthTypeAllowed(THarnessWireLengthType type) => subLineContent.IsLengthTypeAllowed(type);

        public void ToggleIsHighlightedState()
        {
            // The target is taken before the reset callback runs, so the toggle does not depend on
            // what that callback changes.
            var toggleTo = !IsHighlighted;
            resetIsHighlightedStates();
            IsHighlighted = toggleTo;

            // The route highlight in the document follows the new state: on when now highlighted,
            // off otherwise.
            if (IsHighlighted)
                subLineContent.EnableBundlesRouteHighlight();
            else
                subLineContent.DisableBundlesRouteHighlight();
        }

        private void LoadFromSubLineContent()
        {
            lengthType = subLineContent.GetLengthType();
            length = subLineContent.GetLength();
            lengthOffset = subLineContent.GetLengthOffset();
            IsJumper = subLineContent.GetIsJumper();
        }

        private void OnLengthTypeChanged()
        {
            OnWireDataChanged(subWireData => subWireData.SetLengthType(lengthType));
            // The length type is written to each sub-wire first and then to the sub-line itself.
            // The owner has already been notified by OnWireDataChanged at that point.
            subLineContent.SetLengthType(lengthType);
        }

        private void OnLengthChanged()
        {
            OnWireDataChanged(subWireData =>
            {
                // A new length reaches the sub-wires only while the type is Length. For Offset or
                // any other type the field still changes and the owner is still notified, but no
                // wire is written.
                if (lengthType == THarnessWireLengthType.eWireLengthType_Length)
                    subWireData.SetUserLength(length);
            });
        }

        private void OnLengthOffsetChanged()
        {
            // Unlike length, the offset is written whatever the current length type.
            OnWireDataChanged(subWireData => subWireData.SetLengthOffset(lengthOffset));
        }

        /// <summary>
        /// Applies action to each sub-wire of the sub-line, one InvokeDomainMethod call per wire.
        /// </summary>
        private void OnWireDataChanged(Action<ISchHarnessWireData> action)
        {
            var count = subLineContent.GetSubWiresDataCount();
            for (int i = 0; i < count; i++)
            {
                // Sub-wire data that is not an ISch_HarnessWireData is skipped entirely.
                if (subLineContent.GetSubWireData(i) is ISch_HarnessWireData wireObject)
                {
                    ownerBundleDataObject.InvokeDomainMethod(wireObject, () =>
                    {
                        action(subLineContent.GetSubWireData(i));
                    });
                }
            }

            // Runs once after the loop, even when the sub-line has no sub-wires.
            ownerBundleDataObject.OnSubLineContentChanged();
        }

        protected void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            MeasurementSystem = measurement;
        }

        private void DataObjectOnMeasurementSystemChanged(object sender, MeasurementChangedEventArgs args)
        {
            MeasurementSystemChanged(args.MeasurementSystem);
        }

        protected void LengthUnitChanged(THarnessLengthUnit lengthUnit)
        {
            LengthUnit = lengthUnit;
        }

        private void DataObjectOnLengthUnitChanged(object sender, HarnessLengthUnitChangedEventArgs args)
        {
            LengthUnitChanged(args.LengthUnit);
        }

        /// <summary>
        /// Builds an endpoint label. With pin "3" and object "J1" the label comes from the
        /// ConnectsToDescriptionFormatString resource; with only pin "3" the label is "3"; with an
        /// empty pin the object name is returned as is, which may be empty or null.
        /// </summary>
        private string ConnectsToDescriptionString(string objName, string pinName)
        {
            if (string.IsNullOrEmpty(pinName))
                return objName;

            if (!string.IsNullOrEmpty(objName))
                return string.Format(Resources.ConnectsToDescriptionFormatString, objName, pinName);

            return pinName;
        }
    }
}
