/*
 * Converts between a component's stored pin-map text and PinMapping objects, and builds one
 * editable target per PCBLIB or SIM model of a component. ComponentPinMappingModel reads the pins
 * of the component's single schematic model, then wraps each PCBLIB and SIM model choice in a
 * PinMappingTargetModel subclass whose constructor opens the linked model to collect its pad
 * names. GetPads decodes the current map text for one pin. TrySetPads checks a full set of
 * mappings against those pad names and for shared pads, then encodes the set and stores it on the
 * model choice.
 */
using System;
using Melnotro.PinsPanel.Infrastructure;
using Rt_ComponentLibrary;
using System.Collections.Generic;
using System.Linq;
using Melnotro.PinsPanel.Utils;
using DevExpress.Utils;
using RT_PCB;
using Rt_AdvSim;
using Rt_Schematic;

namespace Melnotro.PinsPanel.Model
{
    public static class PinMapAsString
    {
        /// <summary>
        /// Orders the pins in Encode's output.
        /// </summary>
        private static IComparer<string> PinsComparer { get; } = new NaturalStringComparer();

        public static IEnumerable<PinMapping> Decode(string pinMapAsString)
        {
            if (string.IsNullOrWhiteSpace(pinMapAsString))
                yield break;

            // Spaces are removed and the outer brackets trimmed before splitting on "),(", so
            // "(1:A, B), (2:C)" becomes "1:A,B),(2:C" and then the items "1:A,B" and "2:C".
            var items = pinMapAsString.Replace(" ", string.Empty).TrimStart('(').TrimEnd(')').Split(new string[] {"),("},
                StringSplitOptions.None);
            foreach (var item in items)
            {
                var pinAndPads = item.Split(':');
                // Items without exactly one colon, such as "1" or "1:A:B", are skipped. An item
                // like "1:" still reaches the PinMapping constructor, which throws on its empty
                // pad while the result is being enumerated.
                if (pinAndPads.Length == 2)
                {
                    var pin = pinAndPads[0];
                    var pads = DecodePads(pinAndPads[1]);
                    yield return new PinMapping(pin, pads);
                }
            }
        }

        public static string Encode(IEnumerable<PinMapping> pinsMappings)
        {
            // Trivial mappings are dropped and the rest sorted by pin. For pins 2→[C], 1→[A,B] and
            // 3→[3] the result is "(1:A, B), (2:C)", which Decode reads back because it removes
            // the spaces. An input with nothing left gives an empty string.
            IEnumerable<string> displayPin = pinsMappings.Where(mapping => !mapping.IsTrivial)
                .OrderBy(mapping => mapping.Pin, PinsComparer)
                .ToList()
                .Select(pinMap => $"({pinMap.Pin}:{pinMap.PadsAsString})");

            return string.Join(", ", displayPin);
        }

        public static bool IsTrivial(IEnumerable<PinMapping> mappingsList)
        {
            // Also true for an empty list.
            return mappingsList.All(m => m.IsTrivial);
        }

        public static string EncodePads(IEnumerable<string> pads)
        {
            return string.Join(", ", pads);
        }

        public static IEnumerable<string> DecodePads(string pads)
        {
            // An empty string gives a single empty entry, not an empty sequence.
            return pads.Replace(" ", string.Empty).Split(',');
        }
    }

    public class ComponentPinMappingModel
    {
        /// <summary>
        /// Throws if the component has more than one schematic model. Returns early, with
        /// IsOperational false and Pins null, when there is no schematic model, no model link, or
        /// the schematic component can't be opened.
        /// </summary>
        public ComponentPinMappingModel(IComponentDefinition component)
        {
            Targets = new List<PinMappingTargetModel>();

            var schModelChoices = component.GetModelChoices("SCHLIB").ToList();
            if (schModelChoices.Count > 1)
            {
                throw new ArgumentException("Component " + component.GetItemHRID() + 
                    " has more than one schematic model. Cannot edit pin mapping");
            }

            Targets.Clear();
            ComponentDefinition = component;
            if (schModelChoices.Count == 0)
                return;

            var schModelChoice = schModelChoices[0];

            var link = schModelChoice.GetModelLink();
            if (link == null)
                return;

            DisposableValue<ISch_Component> schComponentDoc;
            if (!ModelLinkHelper.TryGetSchComponent(link, out schComponentDoc))
            {
                return;
            }

            // The pins are copied into an array before the schematic document is disposed.
            using (schComponentDoc)
            {
                Pins = schComponentDoc.Value.GetPins().ToArray();
            }

            // Every model choice is visited, including the schematic one. Only PCBLIB and SIM
            // kinds become targets.
            foreach (var modelChoice in component.GetModelChoices())
            {
                var model = modelChoice.GetRequiredModel();
                var kind = model.GetModelKind();

                switch (kind)
                {
                    case "PCBLIB":
                        Targets.Add(new PcbPinMappingModel(modelChoice));
                        break;
                    case "SIM":
                        Targets.Add(new SimPinMappingModel(modelChoice));
                        break;
                }
            }

            // All is true on an empty list, so a component with pins but no PCBLIB or SIM model
            // counts as operational.
            IsOperational = Targets.All(target => target.IsOperational);
        }

        public List<PinMappingTargetModel> Targets { get; }
        
        public IComponentDefinition ComponentDefinition { get; }

        public bool IsOperational { get; }
        
        public IList<ISch_Pin> Pins { get; } 
    }

    /// <summary>
    /// Represents a model and is used to get/set the pin mapping for the corresponding model
    /// </summary>
    public abstract class PinMappingTargetModel
    {
        /// <summary>
        /// Holds the map text that GetPads reads and TrySetPads writes.
        /// </summary>
        private readonly IModelChoice _modelChoice;

        protected PinMappingTargetModel(IModelChoice modelChoice)
        {
            _modelChoice = modelChoice;
        }

        public abstract bool IsOperational { get; }

        public abstract string DisplayName { get; }

        /// <summary>
        /// Get the pads belonging to the given pin
        /// </summary>
        /// <param name="pin">The pin to get the pads for</param>
        /// <returns>The pads belonging to the given pin.</returns>
        public IEnumerable<string> GetPads(string pin)
        {
            var mapAsString = _modelChoice.GetMapAsString();

            // With no stored map, or the literal "(null)", every pin maps to the pad of the same
            // name.
            if (string.IsNullOrEmpty(mapAsString)
                || mapAsString == "(null)")
            {
                return new[] {pin};
            }

            // The whole map is decoded on every call and searched by exact pin name.
            var mapping = PinMapAsString.Decode(mapAsString);
            var definedMap = mapping.FirstOrDefault(m => m.Pin == pin);
            var definedPads = definedMap?.PadsAsString;

            // A pin with no entry, which includes every trivial pin since Encode omits them, falls
            // back to a pad named like the pin.
            return string.IsNullOrEmpty(definedPads)
                ? new[] { pin }
                : PinMapAsString.DecodePads(definedPads);
        }

        /// <summary>
        /// Sets the pads belonging to the given pin
        /// </summary>
        /// <param name="pinMaps">The mapping of pins to pads</param>
        /// <param name="pinsErrors">Any error that might occur will be reported here</param>
        /// <returns>Were the pads assigned to the pin?</returns>
        public bool TrySetPads(IReadOnlyCollection<PinMapping> pinMaps, out ILookup<string, string> pinsErrors)
        {
            // Nothing is written when validation fails.
            var isValid = Validate(pinMaps, out pinsErrors);
            if (!isValid)
            {
                return false;
            }

            // The given mappings replace the whole stored map text.
            var mapAsString = PinMapAsString.Encode(pinMaps);
            _modelChoice.SetMapAsString(mapAsString);
            return true;
        }

        /// <summary>
        /// Null when the model could not be opened. Validation then skips the check that each pad
        /// exists.
        /// </summary>
        protected abstract ISet<string> ModelPads { get; }

        private bool Validate(IReadOnlyCollection<PinMapping> pinMappings, out ILookup<string, string> pinsErrors)
        {
            // Errors are grouped by pin, so one pin can collect both a pad-content error and a
            // shared-pad error.
            var errorsByPin = new MutableLookup<string, string>();
            foreach (var pinMapping in pinMappings)
            {
                string error;
                if (!ValidatePads(pinMapping.Pads, out error))
                {
                    errorsByPin.Add(pinMapping.Pin, error);
                }
            }

            // Lists every pin that uses each pad. A pad repeated within one pin counts twice, so
            // [A, A] on one pin is also reported.
            var appearanceByPad = new MutableLookup<string, string>();
            foreach (var pinMapping in pinMappings)
            {
                foreach (var pad in pinMapping.Pads)
                {
                    appearanceByPad.Add(pad, pinMapping.Pin);
                }
            }

            foreach (var pinMapping in pinMappings)
            {
                foreach (var pad in pinMapping.Pads)
                {
                    // With pins 1:[A] and 2:[A,B], pad A has two uses, so both pins get an error.
                    // The break keeps it to one shared-pad message per pin.
                    if (appearanceByPad[pad].Count > 1)
                    {
                        errorsByPin.Add(pinMapping.Pin, "Pad '" + pad + "' is assigned to more than one pin.");
                        break;
                    }
                }
            }

            pinsErrors = errorsByPin.ToLookup();
            return !pinsErrors.Any();
        }

        private bool ValidatePads(IReadOnlyCollection<string> pads, out string error)
        {
            // An empty pad list is rejected here, because the PinMapping constructor accepts one.
            if (!pads.Any() || pads.Any(string.IsNullOrWhiteSpace))
            {
                error = "The pad(s) cannot be empty.";
                return false;
            }

            if (ModelPads != null)
            {
                foreach (var item in pads)
                {
                    // HashSet lookup with the default string comparer, so pad names must match
                    // exactly, including case.
                    if (!ModelPads.Contains(item))
                    {
                        error = $"There is no pad '{item}' in the model.";
                        return false;
                    }
                }
            }

            error = null;
            return true;
        }
    }
    
    public class PcbPinMappingModel : PinMappingTargetModel
    {
        public PcbPinMappingModel(IModelChoice modelChoice)
            : base(modelChoice)
        {
            DisposableValue<IPCB_LibComponent> pcbLibComponent;
            // If the footprint can't be opened, IsOperational stays false and DisplayName and
            // ModelPads stay null.
            if (!ModelLinkHelper.TryGetPcbLibComponent(modelChoice.GetModelLink(), out pcbLibComponent))
            {
                return;
            }

            using (pcbLibComponent)
            {
                IsOperational = true;
                DisplayName = pcbLibComponent.Value.GetState_Pattern();
                // Pad names go into a set, so repeated pad names collapse into one.
                ModelPads = new HashSet<string>(pcbLibComponent.Value.GetPads().Select(pad => pad.GetState_Name()));
            }
        }

        public override bool IsOperational { get; }

        public override string DisplayName { get; }
        protected override ISet<string> ModelPads { get; }
    }
    
    public class SimPinMappingModel : PinMappingTargetModel
    {
        public SimPinMappingModel(IModelChoice modelChoice)
            : base(modelChoice)
        {
            DisposableValue<ISimImplementationFile> simImplementationFile;
            // If the simulation file can't be opened, the target stays non-operational with null
            // pads.
            if (!ModelLinkHelper.TryGetSimImplementation(modelChoice.GetModelLink(), out simImplementationFile))
            {
                return;
            }

            using (simImplementationFile)
            {
                IsOperational = true;
                DisplayName = simImplementationFile.Value.GetModelName();
                ModelPads = new HashSet<string>(GetPins(simImplementationFile.Value.GetNetlist()));
            }
        }

        public override bool IsOperational { get; }

        public override string DisplayName { get; }
        protected override ISet<string> ModelPads { get; }

        private static IEnumerable<string> GetPins(string netListTemplate)
        {
            if (string.IsNullOrEmpty(netListTemplate))
            {
                yield break;
            }

            // The netlist template is split on single spaces, and tokens starting with "%" have
            // all leading "%" removed. For example, "%1 %2 @X" gives "1" and "2".
            var noNames = netListTemplate.Split(' ')
                .Where(section => section.StartsWith("%"))
                .Select(section => section.TrimStart('%'));

            foreach (var name in noNames)
            {
                yield return name;
            }
        }
    }

    public class PinMapping
    {
        /// <summary>
        /// Throws on a blank pin or on any blank pad. The pads are enumerated once into a list that
        /// is then exposed read-only.
        /// </summary>
        public PinMapping(string pin, IEnumerable<string> pads)
        {
            if (string.IsNullOrWhiteSpace(pin))
            {
                throw new ArgumentException("pin parameter cant be empty.");
            }

            var padsList = pads.ToList();
            if (padsList.Any(string.IsNullOrWhiteSpace))
            {
                throw new ArgumentException("pads parameter cant contain empty items.");
            }

            Pin = pin;
            Pads = padsList.AsReadOnly();
            PadsAsString = PinMapAsString.EncodePads(Pads);
        }

        public string Pin { get; }
        public string PadsAsString { get; }
        public IReadOnlyCollection<string> Pads { get; }

        /// <summary>
        /// Ordinal comparison against the joined pads. Pin "5" with pads ["5"] is trivial, but with
        /// pads ["5","6"] ("5, 6") it is not.
        /// </summary>
        public bool IsTrivial => string.Equals(Pin, PadsAsString, StringComparison.Ordinal);
    }

}
