using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf.DragDropSupport;

namespace Melnotro.ConstraintsManager.UI.Models.Advanced
{
    /// <summary>
    /// Reorders rule types only within their own group and renumbers OrderInGroup from 0.
    /// </summary>
    public class RuleTypeDropHandlerModel : DefaultDropHandler
    {
        public event EventHandler OnDrop;

        // INFO: The default drag source doesn't know hot to move items within one group this class is created as workaround
        public override void Drop(IDropInfo dropInfo)
        {
            if (dropInfo?.DragInfo == null)
                return;

            if (!(dropInfo.TargetItem is AdvancedRuleTypeModel targetRuleType) ||
                dropInfo.TargetGroup == null)
                return;

            var dragValue = dropInfo.DragInfo.Data as AdvancedRuleTypeModel;
            // Drops onto a different class group are ignored.
            if (dragValue == null || !Equals(dragValue.RuleClassType, dropInfo.TargetGroup.Name))
                return;

            // The center flag is cleared so only the before/after part decides the insert
            // position.
            var insertPositionBackup = dropInfo.InsertPosition & ~RelativeInsertPosition.TargetItemCenter;

            var dropCollection = dropInfo.TargetGroup.Items.OfType<AdvancedRuleTypeModel>().ToList();

            // The index is taken before the dragged item is removed and shifted back by one when
            // the dragged item sat above the target. E.g. dragging index 0 after index 2 inserts
            // at 2, right after the target.
            var targetInsertPosition = dropCollection.IndexOf(targetRuleType);
            targetInsertPosition = targetInsertPosition == -1 ? 0 : targetInsertPosition;
            var dragIndex = dropCollection.IndexOf(dragValue);
            dropCollection.Remove(dragValue);
            if (dragIndex != -1 && dragIndex < targetInsertPosition)
                targetInsertPosition--;

            switch (insertPositionBackup)
            {
                case RelativeInsertPosition.BeforeTargetItem:
                    dropCollection.Insert(targetInsertPosition, dragValue);
                    break;
                case RelativeInsertPosition.AfterTargetItem:
                    dropCollection.Insert(targetInsertPosition + 1, dragValue);
                    break;
                // A drop with no before/after part leaves the order unchanged and raises no event.
                default:
                    return;
            }

            for (int i = 0; i < dropCollection.Count; i++)
            {
                dropCollection[i].OrderInGroup = i;
            }

            OnDrop?.Invoke(this, EventArgs.Empty);
        }
    }
}
