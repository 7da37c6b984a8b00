using System;

namespace SDKImporter
{
    /// <summary>
    /// A move of the wizard from one step to another; a handler sets Cancel to stay.
    /// </summary>
    public class StepChangingEventArgs : EventArgs
    {
        public StepChangingEventArgs(WizardStep oldStep, WizardStep newStep, bool forward)
        {
            OldStep = oldStep;
            NewStep = newStep;
            Forward = forward;
        }

        public WizardStep OldStep { get; }

        public WizardStep NewStep { get; }

        public bool Forward { get; }

        public bool Cancel { get; set; }
    }
}
