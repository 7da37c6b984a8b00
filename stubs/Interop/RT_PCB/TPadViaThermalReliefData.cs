// Stand-in for the host's interop struct RT_PCB.TPadViaThermalReliefData.
namespace RT_PCB
{
    public struct TPadViaThermalReliefData
    {
        public int AirGapWidth;
        public int ConductorWidth;
        public int Entries;
        public TPolygonReliefAngle Rotation;
        public bool UseCustomRelief;
        public bool ConductorByPadEdge;
        public TPlaneConnectStyle ConnectStyle;
        public TThermalReliefDefinedType DefinedType;
    }
}
