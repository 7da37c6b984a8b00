// Stand-in for the host's Melnotro.Controls.Wpf.DragDropSupport.DefaultDropHandler: moves the dragged items within a list.
using System;
using System.Collections;
using System.Linq;

namespace Melnotro.Controls.Wpf.DragDropSupport
{
    public class DefaultDropHandler
    {
        /// <summary>
        /// Takes the dragged items out of the source list and inserts them at the drop place.
        /// </summary>
        public virtual void Drop(IDropInfo dropInfo)
        {
            var target = dropInfo.TargetCollection as IList;
            var source = dropInfo.DragInfo?.SourceCollection as IList;
            if (target == null || source == null)
            {
                return;
            }

            int insertIndex = dropInfo.InsertIndex;
            foreach (var item in ExtractData(dropInfo.Data).Cast<object>().ToList())
            {
                int index = source.IndexOf(item);
                if (index < 0)
                {
                    continue;
                }
                source.RemoveAt(index);
                if (source == target && index < insertIndex)
                {
                    insertIndex--;
                }
                target.Insert(Math.Min(insertIndex++, target.Count), item);
            }
        }

        public virtual IEnumerable ExtractData(object data)
        {
            return data as IEnumerable ?? Enumerable.Repeat(data, 1);
        }
    }
}
