// Stand-in for the host's schematic helper Rt_Schematic.SchematicUtils.
namespace Rt_Schematic
{
    public static class SchematicUtils
    {
        /// <summary>The object kind's name, as the host's identifier strings give it.</summary>
        public static string TObjectIdToIdentifierString(TObjectId objectId) => objectId.ToString();

        /// <summary>A rotation as its angle in degrees, "0 Degrees" to "270 Degrees".</summary>
        public static string RotationBy90ToString(this TRotationBy90 rotation)
        {
            switch (rotation)
            {
                case TRotationBy90.eRotate90: return "90 Degrees";
                case TRotationBy90.eRotate180: return "180 Degrees";
                case TRotationBy90.eRotate270: return "270 Degrees";
                default: return "0 Degrees";
            }
        }
    }
}
