using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SimModel.Models.Parts;

namespace SimModel.Models.Editors
{
    /// <summary>
    /// Which model pins each symbol pin is joined to, kept as "(symbol pin:model pins)" entries
    /// such as "(1:1)(2:2 3)". Model pins are numbered from 1 in the text and from 0 here.
    /// </summary>
    public class PortMapping
    {
        private readonly List<Tuple<string, List<int>>> map = new List<Tuple<string, List<int>>>();

        public PortMapping(string portMap)
        {
            foreach (Match match in Regex.Matches(portMap ?? string.Empty, @"\((.+?):(.+?)\)"))
            {
                var modelPins = match.Groups[2].Value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => int.TryParse(x, out var number) ? number - 1 : -1)
                    .Where(x => x >= 0)
                    .ToList();
                map.Add(Tuple.Create(match.Groups[1].Value, modelPins));
            }
        }

        /// <summary>
        /// Joins symbol pin i to model pin i, for as many pins as both have.
        /// </summary>
        public static PortMapping CreateInOrder(IList<string> schPinIds, int modelPinCount)
        {
            var mapping = new PortMapping(string.Empty);
            for (int i = 0; i < Math.Min(schPinIds.Count, modelPinCount); i++)
            {
                mapping.map.Add(Tuple.Create(schPinIds[i], new List<int> { i }));
            }
            return mapping;
        }

        public bool IsEmpty => map.Count == 0;

        public List<int> GetModelPinIdList(string schPinId)
        {
            return map.Where(x => x.Item1 == schPinId).SelectMany(x => x.Item2).ToList();
        }

        /// <summary>
        /// Takes the map from the rows of the dialog: "1 (A)" on the symbol side is pin 1, "2 (K)"
        /// on the model side is model pin 2. Rows without a symbol pin or model pin are skipped.
        /// </summary>
        public void SetMap(List<PinModel> pins)
        {
            map.Clear();
            foreach (var pin in pins)
            {
                var schPinId = GetLeadingId(pin.SchPin);
                if (string.IsNullOrEmpty(schPinId) || !int.TryParse(GetLeadingId(pin.ModelPin), out var modelPinNumber))
                {
                    continue;
                }
                var entry = map.FirstOrDefault(x => x.Item1 == schPinId);
                if (entry == null)
                {
                    map.Add(entry = Tuple.Create(schPinId, new List<int>()));
                }
                entry.Item2.Add(modelPinNumber - 1);
            }
        }

        public string GetPortMapAsString()
        {
            return string.Concat(map.Where(x => x.Item2.Count > 0)
                .Select(x => "(" + x.Item1 + ":" + string.Join(" ", x.Item2.Select(p => p + 1)) + ")"));
        }

        private static string GetLeadingId(string displayName)
        {
            var text = displayName ?? string.Empty;
            var index = text.IndexOf(" (", StringComparison.Ordinal);
            return (index < 0 ? text : text.Substring(0, index)).Trim();
        }
    }
}
