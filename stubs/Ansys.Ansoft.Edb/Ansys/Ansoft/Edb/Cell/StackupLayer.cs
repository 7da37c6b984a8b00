// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.StackupLayer: a layer of the stackup with its thickness, elevation and material.
using System.Drawing;
using Ansys.Ansoft.Edb.Utility;

namespace Ansys.Ansoft.Edb.Cell
{
    public class StackupLayer : Layer
    {
        private readonly Value thickness, elevation;
        private readonly string material;
        private double etchFactor;
        private Color? color;

        private StackupLayer(string name, LayerType type, Value thickness, Value elevation, string material) : base(name, type)
        {
            this.thickness = thickness;
            this.elevation = elevation;
            this.material = material;
        }

        public static StackupLayer Create(string name, LayerType type, Value thickness, Value elevation, string material) =>
            new StackupLayer(name, type, thickness, elevation, material);

        public void SetEtchFactor(double factor) => etchFactor = factor;
        public void SetColor(Color layerColor) => color = layerColor;

        public override string Describe() => base.Describe() + $" thickness={thickness} elevation={elevation} material={material} etch={etchFactor} color={color?.Name}";
    }
}
