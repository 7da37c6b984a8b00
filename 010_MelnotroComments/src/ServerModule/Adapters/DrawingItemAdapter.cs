/*
 * Base adapter that shows a DrawingItem model through the host's IDrawingItem interface. Item
 * type, line size and area bounds pass straight through to the model. Color is converted between
 * the model's color value and a uint by the ToDelphiColor and FromDelphiColor helpers, once on
 * every get and once on every set. Subclasses add members for one item kind, such as polyline
 * vertices.
 */
using Rt_Comments.Interfaces;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.ServerModule.Adapters
{
    /// <summary>
    /// The constraint lets each subclass fix its own model type and read that type's members
    /// without casting.
    /// </summary>
    abstract class DrawingItemAdapter<T> : AdapterBase<T>, IDrawingItem
        where T : DrawingItem
    {
        public DrawingItemAdapter(T adaptedObject) : base(adaptedObject)
        {
        }

        public TDrawingItemType GetItemType()
        {
            return this.AdaptedObject.ItemType;
        }

        public uint GetColor()
        {
            return this.AdaptedObject.Color.ToDelphiColor();
        }

        public TDrawingLineSize GetLineSize()
        {
            return this.AdaptedObject.LineSize;
        }

        public void SetItemType(TDrawingItemType value)
        {
            this.AdaptedObject.ItemType = value;
        }

        public void SetColor(uint value)
        {
            this.AdaptedObject.Color = value.FromDelphiColor();
        }

        public void SetLineSize(TDrawingLineSize value)
        {
            this.AdaptedObject.LineSize = value;
        }

        public int GetAreaTop()
        {
            return this.AdaptedObject.AreaTop;
        }

        public int GetAreaLeft()
        {
            return this.AdaptedObject.AreaLeft;
        }

        public int GetAreaBottom()
        {
            return this.AdaptedObject.AreaBottom;
        }

        public int GetAreaRight()
        {
            return this.AdaptedObject.AreaRight;
        }

        public void SetAreaTop(int value)
        {
            this.AdaptedObject.AreaTop = value;
        }

        public void SetAreaLeft(int value)
        {
            this.AdaptedObject.AreaLeft = value;
        }

        public void SetAreaBottom(int value)
        {
            this.AdaptedObject.AreaBottom = value;
        }

        public void SetAreaRight(int value)
        {
            this.AdaptedObject.AreaRight = value;
        }
    }
}
