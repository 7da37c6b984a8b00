/*
 * Comment thread type for design reviews that keeps SchCommentThread's data and behaviour.
 */
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Comment thread made for a design review.
    /// </summary>
    public class SchReviewGraphicalObject : SchCommentThread
    {
        #region Construction

        protected SchReviewGraphicalObject(SchDataCommentThread dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// new hides the base Create, and CreateInstance calls this one, so it builds this type
        /// rather than a plain comment thread.
        /// </summary>
        public new static SchReviewGraphicalObject Create(SchDataCommentThread dataObject)
        {
            var o = new SchReviewGraphicalObject(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataCommentThread);
        }

        #endregion
    }
}
