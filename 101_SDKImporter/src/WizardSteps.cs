using System.Collections.Generic;
using System.Windows.Forms;

namespace SDKImporter
{
    /// <summary>
    /// A wizard's steps in the order they were added. Next and Back ask StepChanging first, then
    /// show the new step's page in its tab control.
    /// </summary>
    public class WizardSteps
    {
        private readonly List<WizardStep> steps = new List<WizardStep>();

        public event StepChangingDelegate StepChanging;

        public WizardStep Current { get; private set; }

        public WizardStep Add(string name)
        {
            var step = new WizardStep(name);
            steps.Add(step);
            return step;
        }

        public bool Next()
        {
            return MoveTo(steps.IndexOf(Current) + 1, true);
        }

        public bool Back()
        {
            return MoveTo(steps.IndexOf(Current) - 1, false);
        }

        private bool MoveTo(int index, bool forward)
        {
            if (index < 0 || index >= steps.Count)
            {
                return false;
            }

            var args = new StepChangingEventArgs(Current, steps[index], forward);
            StepChanging?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }

            Current = args.NewStep;
            if (Current.Page?.Parent is TabControl tabControl)
            {
                tabControl.SelectedTab = Current.Page;
            }
            return true;
        }
    }
}
