namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// The best signal name found so far, with the priorities it won by.
    /// </summary>
    public class SignalNameInfo
    {
        public SignalNameInfo(SignalName signalName, SignalNamerPriorities signalNamerPriorities)
        {
            this.SignalName = signalName;
            this.SignalNamerPriorities = signalNamerPriorities;
        }

        public SignalName SignalName { get; }

        public SignalNamerPriorities SignalNamerPriorities { get; }
    }
}
