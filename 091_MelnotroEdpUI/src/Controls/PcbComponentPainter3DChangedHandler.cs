/*
 * Adapts the painter's 3D-changed callback interface to a delegate and forwards each flag
 * unchanged.
 */
using RT_PCB;
using System;

namespace Melnotro.Edp.UI.Controls
{
    /// <summary>
    /// Enapsulates the state change for PcbComponentPainter3D.
    /// </summary>
    internal class PcbComponentPainter3DChangedHandler : IPCB_ComponentPainter3DChangedHandler
    {
        private readonly Action<bool> on3DChanged;

        internal PcbComponentPainter3DChangedHandler(Action<bool> on3DChanged)
        {
            // Rejecting null here lets Handle3DChangedEvent invoke the delegate without a check.
            this.on3DChanged = on3DChanged ?? throw new ArgumentNullException(nameof(on3DChanged));
        }

        public void Handle3DChangedEvent(bool argValue)
        {
            this.on3DChanged(argValue);
        }
    }
}
