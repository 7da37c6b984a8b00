/*
 * A label with fixed text that records the ids of the connections linked to it and parses its text
 * into bus signals on first use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    [DebuggerDisplay("{Location,nq}, {Text}")]
    public class NetLabel : Label, IConnectionItem, ITraceObject
    {
        private readonly List<Layer2Id> connectionsIds = new List<Layer2Id>();

        public ISchDataNetLabel SchData => base.SchData as ISchDataNetLabel;

        public string Text { get; }

        public Lazy<BusSignals> Signals { get; }

        public NetLabel(Layer2Id id, Point location, string text)
            : base(id)
        {
            Location = location;
            Text = text;
            // BusSignals.Create runs only on the first read of Signals.Value, so a label whose
            // signals are never requested skips the parse.
            Signals = new Lazy<BusSignals>(() => BusSignals.Create(text));
        }

        public NetLabel(NetLabel netLabel)
            : base(netLabel)
        {
            Text = netLabel.Text;
            connectionsIds.AddRange(netLabel.connectionsIds);
            // The copy shares the same Lazy instance, so the text is parsed at most once across a
            // label and its copies.
            Signals = netLabel.Signals;
        }

        public IReadOnlyList<Layer2Id> GetConnectionsIds()
        {
            // Returns the live list, so later connects and disconnects show through it.
            return connectionsIds;
        }

        public void ConnectConnection(Layer2Id connectionId)
        {
            // Duplicate ids are ignored, so each connection appears at most once.
            if (!connectionsIds.Contains(connectionId))
            {
                connectionsIds.Add(connectionId);
            }
        }

        public bool DisconnectConnection(Layer2Id connectionId)
        {
            return connectionsIds.Remove(connectionId);
        }

        public List<Layer2Id> DisconnectConnections()
        {
            // The caller gets a separate copy because the list itself is cleared right after.
            var cs = new List<Layer2Id>(connectionsIds);
            connectionsIds.Clear();
            return cs;
        }

        public string GetName()
        {
            return Text;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        #region ITraceObject implementation

        /// <summary>
        /// Explicit implementation, so ITraceObject reads the base id.
        /// </summary>
        Layer2Id ITraceObject.Id => base.Id;

        #endregion
    }
}
