/*
 * Adds the graphical parts of a thread to the base adapter: an object id, area and text
 * rectangles, and drawing items. The rectangle coordinates pass straight through to the model.
 * Drawing items are wrapped lazily. The first access builds a list of adapters in the model's
 * order, and every later add or remove changes the model and that list at the same index so the
 * two stay aligned. Only polyline items are handled; other kinds throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rt_Comments.Interfaces;

using Melnotro.Dxp.Classes;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;

namespace Melnotro.Comments.ServerModule.Adapters
{
    class CommentThreadGraphicalAdapter : CommentThreadAdapter<CommentThreadGraphical>, ICommentThreadGraphical
    {
        /// <summary>
        /// Adapter list that matches AdaptedObject.DrawingItems index by index. It stays null until
        /// DrawingItems is first read.
        /// </summary>
        private List<IDrawingItem> drawingItems;

        public CommentThreadGraphicalAdapter(CommentThreadGraphical adaptedObject,
            IProjectInfo projectInfo, IUserManagerService userManagerService)
            : base(adaptedObject, projectInfo, userManagerService)
        {
        }

        #region DrawingItem helpers

        /// <summary>
        /// Only PolylineDrawingItem has an adapter; any other model type throws.
        /// </summary>
        private static IDrawingItem CreateDrawingItemAdapter(DrawingItem drawingItem)
        {
            var polylineDrawingItem = drawingItem as PolylineDrawingItem;
            if (polylineDrawingItem != null)
                return new PolylineDrawingItemAdapter(polylineDrawingItem);
            throw new NotImplementedException(drawingItem.GetType().ToString());
        }

        #endregion

        /// <summary>
        /// Clones the model and wraps the copy in a new adapter that shares the project info and
        /// user manager. The copy starts with no cached drawing-item list and no cached assignee.
        /// </summary>
        public override ICommentThread Clone()
        {
            var commentThread = (CommentThreadGraphical)AdaptedObject.Clone();
            return new CommentThreadGraphicalAdapter(commentThread, this.ProjectInfo,
                this.UserManagerService);
        }

        public string GetObjectUniqueId()
        {
            return this.AdaptedObject.ObjectUniqueId;
        }

        public void SetObjectUniqueId(string value)
        {
            this.AdaptedObject.ObjectUniqueId = value;
        }

        public int GetAreaLeft()
        {
            return this.AdaptedObject.AreaLeft;
        }

        public void SetAreaLeft(int value)
        {
            this.AdaptedObject.AreaLeft = value;
        }

        public int GetAreaTop()
        {
            return this.AdaptedObject.AreaTop;
        }

        public void SetAreaTop(int value)
        {
            this.AdaptedObject.AreaTop = value;
        }

        public int GetAreaRight()
        {
            return this.AdaptedObject.AreaRight;
        }

        public void SetAreaRight(int value)
        {
            this.AdaptedObject.AreaRight = value;
        }

        public int GetAreaBottom()
        {
            return this.AdaptedObject.AreaBottom;
        }

        public void SetAreaBottom(int value)
        {
            this.AdaptedObject.AreaBottom = value;
        }

        public int GetTextLeft()
        {
            return this.AdaptedObject.TextLeft;
        }

        public void SetTextLeft(int value)
        {
            this.AdaptedObject.TextLeft = value;
        }

        public int GetTextTop()
        {
            return this.AdaptedObject.TextTop;
        }

        public void SetTextTop(int value)
        {
            this.AdaptedObject.TextTop = value;
        }

        public int GetTextRight()
        {
            return this.AdaptedObject.TextRight;
        }

        public void SetTextRight(int value)
        {
            this.AdaptedObject.TextRight = value;
        }

        public int GetTextBottom()
        {
            return this.AdaptedObject.TextBottom;
        }

        public void SetTextBottom(int value)
        {
            this.AdaptedObject.TextBottom = value;
        }

        /// <summary>
        /// Builds the adapter list only once, from the model's items at that moment. After that,
        /// the methods below keep the list in step by hand.
        /// </summary>
        private List<IDrawingItem> DrawingItems
        {
            get
            {
                if (this.drawingItems == null)
                {
                    this.drawingItems = this.AdaptedObject.DrawingItems
                        .Select((DrawingItem i) => CreateDrawingItemAdapter(i)).ToList();
                }
                return this.drawingItems;
            }
        }

        public int GetDrawingItemCount()
        {
            return this.DrawingItems.Count;
        }

        public IDrawingItem GetDrawingItem(int index)
        {
            return this.DrawingItems[index];
        }

        public void AddDrawingItem(IDrawingItem item)
        {
            // GetAdaptedObject comes from the base class and unwraps the interface item to its
            // model.
            var drawingItem = (DrawingItem)GetAdaptedObject(item);
            // The list is fetched before the model changes. If it were first built after the
            // model's AddDrawingItem, it would already contain the new item, and the Add below
            // would put it in twice.
            var items = this.DrawingItems;
            this.AdaptedObject.AddDrawingItem(drawingItem);
            items.Add(item);
        }

        public void RemoveDrawingItem(int index)
        {
            // Fetched before removal for the same reason, so the list is built from the old state
            // and then shortened at the same index.
            var items = this.DrawingItems;
            this.AdaptedObject.RemoveDrawingItem(index);
            items.RemoveAt(index);
        }

        public void RemoveDrawingItems()
        {
            // Order does not matter here: building the list after the model is cleared yields an
            // empty list, and Clear leaves it empty.
            this.AdaptedObject.RemoveDrawingItems();
            this.DrawingItems.Clear();
        }

        /// <summary>
        /// Returns a detached polyline with an empty model. It becomes part of the thread only
        /// through AddDrawingItem.
        /// </summary>
        public IDrawingItem CreateDrawingItem(TDrawingItemType itemType)
        {
            if (itemType == TDrawingItemType.tditPolyline)
                return new PolylineDrawingItemAdapter(new PolylineDrawingItem());
            throw new NotImplementedException(itemType.ToString());
        }
    }
}
