// Stand-in for the host's interop interface RT_PCB.IPCB_AccordionMakerSettings.
namespace RT_PCB
{
    public interface IPCB_AccordionMakerSettings
    {
        void DiffPairClassifier_Run(IPCB_DifferentialPair diffPair, IPCB_Board board);
        int DiffPairClassifier_CategoriesCount();
        RT_SafeInterfaceList.ISafeInterfaceList DiffPairClassifier_CategoryObjects(int index);
        IPCB_MaxMinLengthConstraint GetState_LengthRule();
        int MatchinglngthRuleRanges_Count();
        IPCB_MatchedLengthRange GetState_MatchinglngthRuleRanges(int index);
        int GetState_RecentlyUsedLengthsCount();
        int GetState_RecentlyUsedLengths(int index);
        int GetState_RecentlyUsedDelaysCount();
        double GetState_RecentlyUsedDelays(int index);
        double ConvertLengthToDelay(int length);
        void InitilizeTargetRange();
        void RecalculateTargetRange();
        bool UseBeforePlacing();
        IPCB_Net GetState_Net();
        bool GetState_ClipToTargetLength();
        void SetState_ClipToTargetLength(bool value);
        TAccordionMode GetState_AccordionMode();
        IPCB_MatchedNetLengthsConstraint GetState_ActualMatchedLengthRule();
        int GetState_Amplitude();
        int GetState_AmplitudeIncrement();
        int GetState_Gap();
        int GetState_GapIncrement();
        IPCB_DifferentialPair GetState_LastSourceDiffPair();
        IPCB_Net GetState_LastSourceNet();
        int GetState_MinAmplitude();
        double GetState_MitterRadiusRatio();
        int GetState_OutputTracesCount();
        double GetState_SawtoothAngle();
        bool GetState_SawtoothFixedSize();
        int GetState_SawtoothMinHeight();
        int GetState_SawtoothMinJoint();
        int GetState_SawtoothWidth();
        bool GetState_ShowLengthGauge();
        bool GetState_SingleSide();
        TAccordionStyle GetState_Style();
        double GetState_TargetDelay();
        int GetState_TargetLength();
        TTargetLengthMode GetState_TargetLengthMode();
        bool GetState_UseDelayUnits();
        bool GetState_UseTargetSource();
        void SetState_AccordionMode(TAccordionMode value);
        void SetState_ActualMatchedLengthRule(IPCB_MatchedNetLengthsConstraint value);
        void SetState_Amplitude(int value);
        void SetState_AmplitudeIncrement(int value);
        void SetState_Gap(int value);
        void SetState_GapIncrement(int value);
        void SetState_LastSourceDiffPair(IPCB_DifferentialPair value);
        void SetState_LastSourceNet(IPCB_Net value);
        void SetState_MinAmplitude(int value);
        void SetState_MitterRadiusRatio(double value);
        void SetState_OutputTracesCount(int value);
        void SetState_SawtoothAngle(double value);
        void SetState_SawtoothFixedSize(bool value);
        void SetState_SawtoothMinHeight(int value);
        void SetState_SawtoothMinJoint(int value);
        void SetState_SawtoothWidth(int value);
        void SetState_ShowLengthGauge(bool value);
        void SetState_SingleSide(bool value);
        void SetState_Style(TAccordionStyle value);
        void SetState_TargetDelay(double value);
        void SetState_TargetLength(int value);
        void SetState_TargetLengthMode(TTargetLengthMode value);
        void SetState_UseDelayUnits(bool value);
        void SetState_UseTargetSource(bool value);
    }
}
