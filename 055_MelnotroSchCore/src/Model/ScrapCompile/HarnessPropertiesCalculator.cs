/*
 * Works out the harness state shown on ports, sheet entries and harness entries: the harness type
 * to display, whether a signal harness supplies it, whether the object counts as a harness object,
 * and, for ports and sheet entries, a color. Each overload first checks whether the object itself
 * is masked, and if so returns the object's own type with both flags false. Otherwise it follows
 * each pin's connection link, and only an unmasked signal-harness link can supply a type or a
 * color. The port overload must also choose between the links of its two pins.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Layer2Base.Design;

using RT_SchDataModel;

using SCHInterfaces;

namespace Melnotro.Sch.Core.Model.ScrapCompile
{
    public static class HarnessPropertiesCalculator
    {
        /// <summary>
        /// Returns (harness type, is connected, is harness object, color). The color starts as the
        /// port's stored harness color, or the fixed default when the owner is not an ISchPort.
        /// </summary>
        public static (string, bool, bool, uint) Calculate(Port port, SchematicData schematic)
        {
            if (schematic.IsMasked((SchematicObject)port))
            {
                return (port.GetHarnessType(), false, false, 0xE7BCAD);
            }

            var harnessType = port.GetHarnessType();
            var isConnected = false;
            // Starts true when the port has a type of its own. The local function below also sets
            // it when either link is an unmasked signal harness, even if that link returns no
            // type.
            var isHarnessObject = harnessType.Length != 0;

            var harnessColor = ((ISchDataObject)port.SchData).GetOwner() is ISchPort schPort ? (uint)schPort.GetState_HarnessColor() : 0xE7BCAD;
            var pin1ConnectionId = port.GetPin1().GetConnectionId();
            var hasConnection1HarnessType = TryGetConnectionHarnessType(pin1ConnectionId, out var connection1HarnessType, out var isConnectionLink1Masked);
            var pin2ConnectionId = port.GetPin2().GetConnectionId();
            var hasConnection2HarnessType = TryGetConnectionHarnessType(pin2ConnectionId, out var connection2HarnessType, out var isConnectionLink2Masked);
            var overridePinId = Layer2Id.Empty;

            if (hasConnection1HarnessType && hasConnection2HarnessType)
            {
                isConnected = true;

                // With two candidate types, the alphanumerically smaller non-empty one wins, and
                // its pin's connection supplies the color. For example, "A" against "B" picks pin
                // 1, "" against "B" picks pin 2, and an empty pin-2 type always hands the choice
                // to pin 1.
                var compareType = AlphaNumericComparatorFast.Instance.Compare(connection1HarnessType, connection2HarnessType);
                if (compareType == 0)
                {
                    // Equal types leave overridePinId unset, so the color falls through to the
                    // chain below, which tries pin 1's link and then pin 2's.
                    harnessType = connection1HarnessType;
                }
                else if ((compareType < 0 && connection1HarnessType.Length != 0) || connection2HarnessType.Length == 0)
                {
                    harnessType = connection1HarnessType;
                    overridePinId = pin1ConnectionId;
                }
                else
                {
                    harnessType = connection2HarnessType;
                    overridePinId = pin2ConnectionId;
                }
            }
            else if (hasConnection1HarnessType)
            {
                harnessType = connection1HarnessType;
                isConnected = true;
                overridePinId = pin1ConnectionId;
            }
            else if (hasConnection2HarnessType)
            {
                harnessType = connection2HarnessType;
                isConnected = true;
                overridePinId = pin2ConnectionId;
            }

            // A SignalHarnessEmpty never supplies a color, and a masked link never does in the
            // fallback branches. When no harness is found, the owner's stored color or the default
            // remains.
            if (overridePinId != Layer2Id.Empty)
            {
                if (schematic.GetObject(overridePinId) is SignalHarness connection1SignalHarness
                    && !(connection1SignalHarness is SignalHarnessEmpty))
                {
                    harnessColor = connection1SignalHarness.Color;
                }
            }
            else if (schematic.GetObject(pin1ConnectionId) is SignalHarness connectionSignalHarness
                && !(connectionSignalHarness is SignalHarnessEmpty)
                && !isConnectionLink1Masked)
            {
                harnessColor = connectionSignalHarness.Color;
            }
            else if (schematic.GetObject(pin2ConnectionId) is SignalHarness connection2SignalHarness
                && !(connection2SignalHarness is SignalHarnessEmpty)
                && !isConnectionLink2Masked)
            {
                harnessColor = connection2SignalHarness.Color;
            }

            return (harnessType, isConnected, isHarnessObject, harnessColor);

            // Local function that writes the enclosing isHarnessObject. It also reports whether
            // the link is masked, so the color chain can skip masked links without looking them up
            // again.
            bool TryGetConnectionHarnessType(Layer2Id connectionId, out string connectionHarnessType, out bool isConnectionLinkMasked)
            {
                var connectionLink = schematic.GetConnectionLink(connectionId);
                isConnectionLinkMasked = connectionLink.IsMasked(schematic);
                if (!isConnectionLinkMasked && connectionLink.Is(ConnectionType.eSignalHarness))
                {
                    isHarnessObject = true;
                    return connectionLink.TryGetConnectedHarnessTypeToUse(schematic, true, out connectionHarnessType);
                }

                connectionHarnessType = null;
                return false;
            }
        }

        /// <summary>
        /// Applies the port rules to a single connection: the type is replaced only when the link
        /// returns one, and the color comes from the connection only when its link is an unmasked
        /// signal harness.
        /// </summary>
        public static (string, bool, bool, uint) Calculate(SheetEntry sheetEntry, SchematicData schematic)
        {
            if (schematic.IsMasked((PinBase)sheetEntry))
            {
                return (sheetEntry.GetHarnessType(), false, false, 0xE7BCAD);
            }

            var harnessType = sheetEntry.GetHarnessType();
            var isConnected = false;
            var isHarnessObject = harnessType.Length != 0;

            var harnessColor = ((ISchDataObject)sheetEntry.SchData).GetOwner() is ISchSheetEntry schSheetEntry ? (uint)schSheetEntry.GetState_HarnessColor() : 0xE7BCAD;
            var connectionId = sheetEntry.GetConnectionId();
            var connectionLink = schematic.GetConnectionLink(connectionId);
            if (connectionLink.Is(ConnectionType.eSignalHarness) && !connectionLink.IsMasked(schematic))
            {
                isHarnessObject = true;
                if (connectionLink.TryGetConnectedHarnessTypeToUse(schematic, true, out var connectedHarnessType))
                {
                    harnessType = connectedHarnessType;
                    isConnected = true;
                }

                if (schematic.GetObject(connectionId) is SignalHarness connectionSignalHarness && !(connectionSignalHarness is SignalHarnessEmpty))
                {
                    harnessColor = connectionSignalHarness.Color;
                }
            }

            return (harnessType, isConnected, isHarnessObject, harnessColor);
        }

        /// <summary>
        /// Same rules as the sheet-entry overload, but without a color.
        /// </summary>
        public static (string, bool, bool) Calculate(HarnessEntry harnessEntry, SchematicData schematic)
        {
            if (schematic.IsMasked((PinBase)harnessEntry))
            {
                return (harnessEntry.GetHarnessType(), false, false);
            }

            var harnessType = harnessEntry.GetHarnessType();
            var isConnected = false;
            var isHarnessObject = harnessType.Length != 0;

            var connectionLink = schematic.GetConnectionLink(harnessEntry.GetConnectionId());
            if (connectionLink.Is(ConnectionType.eSignalHarness) && !connectionLink.IsMasked(schematic))
            {
                isHarnessObject = true;
                if (connectionLink.TryGetConnectedHarnessTypeToUse(schematic, true, out var connectedHarnessType))
                {
                    harnessType = connectedHarnessType;
                    isConnected = true;
                }
            }

            return (harnessType, isConnected, isHarnessObject);
        }
    }
}
