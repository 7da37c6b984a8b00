/*
 * Reorders output expressions by drag and drop, unwrapping dragged data objects into view models.
 * Drop adjusts the target index, ignores moves that leave the item where it is, lets the base
 * handler move the item, then raises OnDrop with the old and new positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.Controls.Wpf.DragDropSupport;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;

namespace BrivoMex.Common.DocumentViews.Views.Behaviors
{
    public class OutputExpressionDropHandler : DefaultDropHandler
    {
        /// <summary>
        /// EventArgs here is the nested type below, which carries the indices; the sender is the
        /// IDropInfo.
        /// </summary>
        public event EventHandler<EventArgs> OnDrop;

        public override void Drop(IDropInfo dropInfo)
        {
            int oldIndex = dropInfo.DragInfo.SourceIndex;
            int newIndex = dropInfo.InsertIndex;
            // InsertIndex counts gaps before removal, and moving down shifts later items up by
            // one. Example: source 1 with insert 3 gives new index 2; insert 1 or 2 gives 1, a
            // no-op.
            if (oldIndex < newIndex)
            {
                newIndex--;
            }
            if (oldIndex == newIndex) return; 

            base.Drop(dropInfo);
            
            OnDrop?.Invoke(dropInfo, new EventArgs() { OldIndex = oldIndex, NewIndex = newIndex });
        }

        public override IEnumerable ExtractData(object data)
        {
            if (data is IEnumerable ies)
            {
                List<OutputExpressionViewModel> vms = new List<OutputExpressionViewModel>();
                foreach (object o in ies)
                {
                    // Each dragged item must be an IDataObject or the cast throws; items holding
                    // no OutputExpressionViewModel add null.
                    vms.Add(((IDataObject)o).GetData(typeof(OutputExpressionViewModel)) as OutputExpressionViewModel);
                }
                return vms;
            }
            else
            {
                return Enumerable.Repeat(((IDataObject)data).GetData(typeof(OutputExpressionViewModel)), 1);
            }
        }

        public class EventArgs : System.EventArgs
        {
            public int OldIndex { get; set; }
            public int NewIndex { get; set; }
        }
    }
}
