namespace Melnotro.Comments.Contracts.Model
{
    /// <summary>
    ///     Base class for all comments objects.
    /// </summary>
    public abstract class BaseCommentObject
    {
        /// <summary>
        ///     Creates a clone (deep copy) of the current object.
        /// </summary>
        /// <returns>A clone (deep copy) of the current object.</returns>
        public abstract BaseCommentObject Clone();

        /// <summary>
        ///     Copies field values from the <paramref name="source" />.
        /// </summary>
        /// <param name="source">The source object.</param>
        public virtual void CopyFrom(BaseCommentObject source)
        {
        }
    }
}
