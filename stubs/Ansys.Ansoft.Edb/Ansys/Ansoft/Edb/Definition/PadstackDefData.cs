// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.PadstackDefData: the material, hole and per-layer pads of a padstack.
using System.Collections.Generic;
using System.Linq;
using Ansys.Ansoft.Edb.Geometry;
using Ansys.Ansoft.Edb.Utility;

namespace Ansys.Ansoft.Edb.Definition
{
    public class PadstackDefData
    {
        private class Pad
        {
            public PadGeometryType Geometry;
            public IList<Value> Parameters;
            public PolygonData Polygon;
            public Value OffsetX, OffsetY, Rotation;
        }

        private readonly List<string> layerNames = new List<string>();
        private readonly Dictionary<string, Pad> pads = new Dictionary<string, Pad>();
        private Pad hole;
        private string material;
        private double platingPercentage;
        private PadstackHoleRange holeRange;

        public static PadstackDefData Create() => new PadstackDefData();

        public void SetMaterial(string name) => material = name;
        public string GetMaterial() => material;
        public void SetHolePlatingPercentage(double percentage) => platingPercentage = percentage;
        public void SetHoleRange(PadstackHoleRange range) => holeRange = range;

        public void SetHoleParameters(PadGeometryType geometry, IList<Value> parameters, Value offsetX, Value offsetY, Value rotation) =>
            hole = new Pad { Geometry = geometry, Parameters = parameters, OffsetX = offsetX, OffsetY = offsetY, Rotation = rotation };

        public bool GetHoleParameters(out PadGeometryType geometry, out IList<double> parameters, out double offsetX, out double offsetY, out double rotation) =>
            Read(hole, out geometry, out parameters, out offsetX, out offsetY, out rotation);

        public void SetPadParameters(string layerName, PadType padType, PadGeometryType geometry, IList<Value> parameters, Value offsetX, Value offsetY, Value rotation) =>
            Put(layerName, padType, new Pad { Geometry = geometry, Parameters = parameters, OffsetX = offsetX, OffsetY = offsetY, Rotation = rotation });

        public void SetPolygonalPadParameters(string layerName, PadType padType, PolygonData polygon, Value offsetX, Value offsetY, Value rotation) =>
            Put(layerName, padType, new Pad { Geometry = PadGeometryType.kPolygon, Polygon = polygon, OffsetX = offsetX, OffsetY = offsetY, Rotation = rotation });

        public bool GetPadParameters(string layerName, PadType padType, out PadGeometryType geometry, out IList<double> parameters, out double offsetX, out double offsetY, out double rotation)
        {
            pads.TryGetValue(layerName + "/" + padType, out var pad);
            return Read(pad?.Polygon == null ? pad : null, out geometry, out parameters, out offsetX, out offsetY, out rotation);
        }

        public bool GetPolygonalPadParameters(string layerName, PadType padType, out PolygonData polygon, out double offsetX, out double offsetY, out double rotation)
        {
            pads.TryGetValue(layerName + "/" + padType, out var pad);
            polygon = pad?.Polygon;
            return Read(polygon == null ? null : pad, out _, out _, out offsetX, out offsetY, out rotation);
        }

        public IList<string> GetLayerNames() => layerNames;

        /// <summary>A layer's id is its place in the order the pads were set.</summary>
        public IList<int> GetLayerIds() => Enumerable.Range(0, layerNames.Count).ToList();

        public string Describe() =>
            $"material={material} plating={platingPercentage} range={holeRange} hole={Text(hole)} " + string.Join(" ", pads.Select(p => p.Key + "=" + Text(p.Value)));

        private void Put(string layerName, PadType padType, Pad pad)
        {
            if (!layerNames.Contains(layerName))
                layerNames.Add(layerName);
            pads[layerName + "/" + padType] = pad;
        }

        private static bool Read(Pad pad, out PadGeometryType geometry, out IList<double> parameters, out double offsetX, out double offsetY, out double rotation)
        {
            geometry = pad?.Geometry ?? PadGeometryType.kAuto;
            parameters = pad?.Parameters?.Select(v => v.ToDouble()).ToList() ?? new List<double>();
            offsetX = pad?.OffsetX.ToDouble() ?? 0;
            offsetY = pad?.OffsetY.ToDouble() ?? 0;
            rotation = pad?.Rotation.ToDouble() ?? 0;
            return pad != null;
        }

        private static string Text(Pad pad) => pad == null ? "none" :
            $"{pad.Geometry}({(pad.Polygon != null ? pad.Polygon.ToString() : string.Join(",", pad.Parameters))}) offset {pad.OffsetX},{pad.OffsetY} rotation {pad.Rotation}";
    }
}
