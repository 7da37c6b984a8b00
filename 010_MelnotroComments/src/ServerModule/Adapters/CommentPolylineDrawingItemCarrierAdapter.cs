/*
 * Binds a polyline drawing-item carrier to a single data object, which is created on demand.
 */
namespace Melnotro.Comments.ServerModule.Adapters
{
    using Melnotro.Comments.ServerModule.IppIntegration;
    using Rt_Comments.Interfaces;

    internal class CommentPolylineDrawingItemCarrierAdapter : CommentDrawingItemCarrierAdapter<CommentPolylineDrawingItemCarrier>, ICommentPolylineDrawingItemCarrier
    {
        private CommentPolylineDrawingItemDataObject dataObject;

        public CommentPolylineDrawingItemCarrierAdapter(CommentPolylineDrawingItemCarrier adaptedObject)
            : base(adaptedObject)
        {
        }

        public override object GetDataObject()
        {
            // Created lazily on the first call and returned as the same instance afterwards. The
            // data object is built from this adapter, not from the carrier.
            return this.dataObject ?? (this.dataObject = new CommentPolylineDrawingItemDataObject(this));
        }
    }
}
