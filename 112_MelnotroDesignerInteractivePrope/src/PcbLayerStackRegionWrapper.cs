/*
 * Exposes one named layer stack region as a checkbox-like Used flag on the bending line that was
 * selected when the wrapper was built. Adding or removing the region runs through the bend data
 * object's InvokeDomainMethod.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLayerStackRegionWrapper : BaseExtrernalInterfaceWrapper, INotifyObject
    {
        private readonly string regionName;
        private readonly IPCB_BendingLine bendingLine;
        private readonly PcbBendDataObject bendDataObject;

        /// <summary>
        /// The bending line is captured once here, so a later change of selection does not retarget
        /// an existing wrapper.
        /// </summary>
        public PcbLayerStackRegionWrapper(string name, PcbBendDataObject parentObject) : base(name)
        {
            this.regionName = name;
            this.bendDataObject = parentObject;
            this.bendingLine = this.bendDataObject?.GetSelectedBendingLine();
        }

        /// <summary>
        /// Reads false when there is no bending line.
        /// </summary>
        public bool Used
        {
            get { return this.bendingLine?.IsAffectRegion(this.regionName) ?? false; }
            // Silently ignored when either the bending line or the data object is missing; the
            // setter raises no change notification itself.
            set
            {
                if ((this.bendingLine == null) || (this.bendDataObject == null))
                {
                    return;
                }

                if (value)
                {
                    this.bendDataObject.InvokeDomainMethod(() =>
                    {
                        this.bendingLine.AddRegion(this.regionName);
                    });
                }
                else
                {
                    this.bendDataObject.InvokeDomainMethod(() =>
                    {
                        this.bendingLine.RemoveRegion(this.regionName);
                    });
                }
            }
        }

        public string Name => this.regionName ?? "N/A";

        /// <summary>
        /// Keyed by the region name's hash, or 0 when the name is null.
        /// </summary>
        public override int SelectionKey => this.regionName?.GetHashCode() ?? 0;

        #region INotifyObject Members
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Used));
        }
        #endregion

        public override string ToString() => Name;
    }
}
