// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLayoutConnectionPoint.
namespace Rt_Schematic
{
    public interface ISch_HarnessLayoutConnectionPoint : ISch_Label
    {
        ISch_BasicContainer GetState_SchBasicContainer();
        int GetState_ConnectorsCount();
        ISch_HarnessLayoutConnectionPointConnector GetState_Connector(int index);
        ISch_HarnessLayoutConnectionPointConnector AddConnector(string connectorId);
        void RemoveConnector(string connectorId);
        THarnessLayoutConnectionPointStyle GetState_Style();
        void SetState_Style(THarnessLayoutConnectionPointStyle value);
        uint GetState_BorderColor();
        void SetState_BorderColor(uint value);
    }
}
