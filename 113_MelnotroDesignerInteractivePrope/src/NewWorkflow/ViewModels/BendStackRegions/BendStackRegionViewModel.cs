/*
 * Shows one stack region as a checkable row for a bending line: Used reports whether the line
 * affects the region named Name, and setting it adds or removes that region. The change is not
 * made directly but handed as a delegate to the owning BendStackRegionsViewModel through
 * UpdateStackRegion, which decides how it runs.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BendStackRegions
{
    internal class BendStackRegionViewModel : NotifyPropertyChangedBase
    {
        public const string NameFieldName = "Name";
        public const string UsedFieldName = "Used";

        private RT_PCB.IPCB_BendingLine bendingLine;

        public BendStackRegionViewModel(string name, RT_PCB.IPCB_BendingLine bendingLine, BendStackRegionsViewModel owner)
        {
            Owner = owner;
            Name = name;
            this.bendingLine = bendingLine;
        }

        public BendStackRegionsViewModel Owner { get; }

        public string Name { get; }

        public bool Used
        {
            get
            {
                if (bendingLine == null)
                    return false;

                return bendingLine.IsAffectRegion(Name);
            }
            set
            {
                if (Owner != null)
                {
                    // Without an owner nothing is changed, yet the property-changed event below is
                    // still raised.
                    Owner.UpdateStackRegion(value ? (() =>
                    {
                        if (bendingLine != null)
                        {
                            bendingLine.AddRegion(Name);
                        }
                    }) : (() =>
                    {
                        if (bendingLine != null)
                        {
                            bendingLine.RemoveRegion(Name);
                        }
                    }));
                }

                RaisePropertyChanged(nameof(Used));
            }
        }

        /// <summary>
        /// Once cleared, Used reads false and setting it no longer alters any region.
        /// </summary>
        public void ReleaseComObject()
        {
            bendingLine = null;
        }
    }
}
