// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessDesignatorAndCommentOwner.
namespace Rt_Schematic
{
    public interface ISch_HarnessDesignatorAndCommentOwner
    {
        ISch_Parameter GetState_SchDesignator();
        ISch_Parameter GetState_SchComment();
        bool GetState_DesignatorLocked();
        void SetState_DesignatorLocked(bool value);
    }
}
