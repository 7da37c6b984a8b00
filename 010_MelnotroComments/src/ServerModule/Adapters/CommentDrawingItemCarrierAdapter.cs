/*
 * Maps the color and line-size accessors of the drawing-item carrier interface directly onto the
 * adapted carrier's properties.
 */
namespace Melnotro.Comments.ServerModule.Adapters
{
    using Melnotro.Comments.ServerModule.IppIntegration;
    using Rt_Comments.Interfaces;

    internal abstract class CommentDrawingItemCarrierAdapter<T> : CommentCarrierAdapter<T>, ICommentDrawingItemCarrier
        where T : CommentDrawingItemCarrier
    {
        public CommentDrawingItemCarrierAdapter(T adaptedObject)
            : base(adaptedObject)
        {
        }

        /// <summary>
        /// Color is passed through as the raw uint in both directions. There is no conversion or
        /// validation.
        /// </summary>
        public uint GetColor()
        {
            return this.AdaptedObject.Color;
        }

        public void SetColor(uint value)
        {
            this.AdaptedObject.Color = value;
        }

        public TDrawingLineSize GetLineSize()
        {
            return this.AdaptedObject.LineSize;
        }

        public void SetLineSize(TDrawingLineSize value)
        {
            this.AdaptedObject.LineSize = value;
        }
    }
}
