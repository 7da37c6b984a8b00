/*
 * Wraps a PCB interactive process as a data object reported as a trace, runs domain methods inside
 * a BeginUpdate/EndUpdate pair on that process and reads the board from its state.
 */
using System;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Classes.Utils;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class BasePcbInteractiveProcessDataObject : BasePcbDataObject
    {
        public override ExternalObjectType GetExternalObjectType()
        {
            return ExternalObjectType.Trace;
        }

        public BasePcbInteractiveProcessDataObject() { }

        public BasePcbInteractiveProcessDataObject(RT_PCB.IPCB_InteractiveProcess parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        public override void InvokeDomainMethod(Action method)
        {
            // Without a parent the action is skipped entirely, not run outside an update.
            if (ParentObject == null) return;

            var parent = ComObjectReleaser.AddRcwRef<object>(ParentObject) as RT_PCB.IPCB_InteractiveProcess;
            // Disposing the releaser at the end of the block releases the reference taken just
            // above, after EndUpdate has run.
            using (var _ = new ComObjectReleaser(parent))
            {
                parent.BeginUpdate();
                // The finally block makes EndUpdate run even when the action throws.
                try
                {
                    method();
                }
                finally
                {
                    parent.EndUpdate();
                }
            }
        }

        public override RT_PCB.IPCB_Board GetBoard()
        {
            return (ParentObject as RT_PCB.IPCB_InteractiveProcess).GetState_Board();
        }

        /// <summary>
        /// Left empty, so disposing this object releases nothing and does not call the base
        /// implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }
    }
}
