/*
 * Drives the dialog that reconciles the partial wires of a harness compound wire. SynchronizeWires
 * reads the parameters of the compound wire and of each non-null partial wire, and keeps only the
 * compound parameters whose values differ across partial wires. It builds one
 * HarnessPartialWireInfo per partial wire with its comment, part id, colors and those parameters.
 * The user picks a base wire in an OK/Cancel dialog, and on OK the compound wire is synchronized
 * to it. NeedsSynchronization is set to null afterwards whatever the result.
 */
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;
using Rt_Schematic;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    public interface ICompoundWireSynchronizer
    {
        SCHInterfaces.IHarnessCompoundWire CompoundWire { get; }
        bool? NeedsSynchronization
        {
            set;
        }
    }

    public static class CompoundWireSynchronizerExtensions
    {
        public static void SynchronizeWires(this ICompoundWireSynchronizer synchronizer)
        {
            var compoundWire = synchronizer.CompoundWire;

            // Case-insensitive so that lookups against partial-wire names ignore case. A repeated
            // name keeps the last value.
            Dictionary<string, string> compoundParameters = new(System.StringComparer.OrdinalIgnoreCase);

            int paramsCount = compoundWire.GetParametersCount();
            for (int i = 0; i < paramsCount; i++)
            {
                ISch_Parameter param = compoundWire.GetParameter(i);
                compoundParameters[param.GetState_Name()] = param.GetState_Text();
            }


            //Make a set of parameter names and access count for the counting
            List<SCHInterfaces.IHarnessPartialWire> partialWires = new();
            Dictionary<SCHInterfaces.IHarnessPartialWire, Dictionary<string, string>> partialWiresParameters = new();

            // For each name, holds the distinct values seen across all partial wires. A name with
            // more than one value counts as differing.
            Dictionary<string, HashSet<string>> parameterNamesToValue = new(System.StringComparer.OrdinalIgnoreCase);
            Dictionary<string, int> parameterAccessCount = new(System.StringComparer.OrdinalIgnoreCase);

            int partialWireCount = compoundWire.GetPartialWireCount();
            for (int i = 0; i < partialWireCount; i++)
            {
                SCHInterfaces.IHarnessPartialWire partialWire = compoundWire.GetPartialWire(i);
                if (partialWire == null)
                {
                    continue;
                }

                // Case-sensitive, unlike the other maps, so the later lookup by compound parameter
                // name must match the exact casing.
                var parametersDictionary = new Dictionary<string, string>();
                partialWiresParameters.Add(partialWire, parametersDictionary);


                partialWires.Add(partialWire);

                int parameters = partialWire.GetParameterCount();
                for (int j = 0; j < parameters; j++)
                {
                    string name = partialWire.GetParameterName(j);
                    string value = partialWire.GetParameterValue(j);
                    parametersDictionary[name] = value;

                    if (!parameterNamesToValue.TryGetValue(name, out var set))
                    {
                        parameterNamesToValue[name] = set = new();
                    }

                    parameterAccessCount[name] = parameterAccessCount.GetValueOrDefault(name) + 1;

                    set.Add(value);
                }
            }

            // Example: partial wires with Gauge 20, 22 and 20 give Gauge the set {20, 22}, so
            // Gauge is kept. A parameter every wire has with one value, or one only the compound
            // wire has, is removed.
            var differingParameterNames = parameterNamesToValue.Where((kvp) => kvp.Value.Count > 1).Select((kvp) => kvp.Key).ToHashSet();
            {
                foreach (var key in compoundParameters.Keys.ToArray())
                {
                    if (!differingParameterNames.Contains(key))
                    {
                        compoundParameters.Remove(key);
                    }
                }
            }

            bool hasDifferingValues = false;
            for (int i = 0; i < partialWires.Count; i++)
            {
                SCHInterfaces.IHarnessPartialWire wire = partialWires[i];
                // Compares each wire with every later one and stops at the first pair for which
                // ComparePart returns true. With fewer than two wires the flag stays false.
                hasDifferingValues |= partialWires.Skip(i + 1).Any((w) => w.ComparePart(wire));

                if (hasDifferingValues)
                {
                    break;
                }
            }

            List<HarnessPartialWireInfo> list = new(partialWires.Count);
            foreach (SCHInterfaces.IHarnessPartialWire partialWire in partialWires)
            {
                string comment = partialWire.GetComment();
                string partId = partialWire.GetPartId();
                bool hasPartId = partialWire.HasPartId();

                Dictionary<string, string> parameters = new(System.StringComparer.OrdinalIgnoreCase);
                // When the flag is false, every wire gets an empty parameter map. Otherwise a wire
                // that lacks a kept parameter shows the compound wire's value for it.
                if (hasDifferingValues && partialWiresParameters.TryGetValue(partialWire, out var dict))
                {
                    foreach (var (parameterName, parameterValue) in compoundParameters)
                    {
                        parameters[parameterName] = dict.GetValueOrDefault(parameterName, parameterValue);
                    }
                }

                var primaryColor = partialWire.GetPrimaryColor();
                uint? secondryColor = partialWire.GetSecondryColor();
                // uint.MaxValue is treated as no color and becomes null.
                if (secondryColor == uint.MaxValue)
                {
                    secondryColor = null;
                }

                uint? tertiaryColor = partialWire.GetTertiaryColor();
                if (tertiaryColor == uint.MaxValue)
                {
                    tertiaryColor = null;
                }

                uint? borderColor = partialWire.GetBorderColor();
                if (borderColor == uint.MaxValue)
                {
                    borderColor = null;
                }

                Color? ConvertToColor(uint? value)
                {
                    if (!value.HasValue)
                        return default;

                    // On a little-endian machine the low three bytes become red, green and blue,
                    // and the top byte is ignored. For example, 0x00336699 gives R 0x99, G 0x66, B
                    // 0x33.
                    var buffer = System.BitConverter.GetBytes(value.Value);

                    return Color.FromRgb(buffer[0], buffer[1], buffer[2]);
                }

                list.Add(new HarnessPartialWireInfo(partialWire, comment, partId, hasPartId, hasDifferingValues, ConvertToColor(primaryColor).Value, ConvertToColor(secondryColor), ConvertToColor(tertiaryColor), ConvertToColor(borderColor), parameters));
            }

            var viewModel = new ChooseBaseWireDialogViewModel(compoundWire.GetDesignator(), list);

            var result = DialogService.ShowDialogOkCancel("Confirm Wire Parameters", DialogButtons.OK, viewModel);
            if (result == DialogResult.OK)
            {
                // Only a selection whose Owner is a partial wire triggers synchronization. OK with
                // no selection changes nothing.
                if (viewModel.SelectedWire?.Owner is SCHInterfaces.IHarnessPartialWire basePartialWire)
                {
                    compoundWire.SynchronizeWires(basePartialWire);
                }
            }

            // Reached on OK and Cancel alike.
            synchronizer.NeedsSynchronization = null;
        }
    }
}
