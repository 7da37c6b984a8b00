/*
 * A pin that always reports itself hidden, can never join a connection, and carries a hidden net
 * name string.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class HiddenPin : Pin
    {
        private readonly string hiddenNetName;

        public HiddenPin(Layer2Id id, string hiddenNetName)
            : base(id)
        {
            this.hiddenNetName = hiddenNetName;
        }

        public HiddenPin(HiddenPin hiddenPin)
            : base(hiddenPin)
        {
            this.hiddenNetName = hiddenPin.hiddenNetName;
        }

        public string GetHiddenNetName()
        {
            return hiddenNetName;
        }

        public override bool HasConnection()
        {
            return false;
        }

        /// <summary>
        /// Connecting or disconnecting throws rather than doing nothing, so callers must skip
        /// hidden pins, for example through PartBase.GetPinsBase with ignoreHidden set.
        /// </summary>
        public override void ConnectConnection(Layer2Id connectionId)
        {
            throw new System.InvalidOperationException("HiddenPin can't have connection.");
        }

        public override Layer2Id Disconnect()
        {
            throw new System.InvalidOperationException("HiddenPin can't have connection.");
        }

        /// <summary>
        /// PartBase filters hidden pins by their type, not by calling this method.
        /// </summary>
        public override bool IsHidden()
        {
            return true;
        }
    }
}
