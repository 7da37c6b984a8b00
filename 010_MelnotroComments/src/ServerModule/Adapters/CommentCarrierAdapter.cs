/*
 * Wraps a comment carrier and keeps one command executor, which stays null until
 * SetCommandExecutor stores one. Subclasses supply the data object.
 */
namespace Melnotro.Comments.ServerModule.Adapters
{
    using Melnotro.Comments.ServerModule.IppIntegration;
    using Rt_Comments.Interfaces;

    internal abstract class CommentCarrierAdapter<T> : ICommentCarrier, IIppSupportingCommentObject
        where T : CommentCarrier
    {
        /// <summary>
        /// GetCommandExecutor returns whatever SetCommandExecutor stored last, with no default and
        /// no check on the value.
        /// </summary>
        private ICommentCarrierCommandExecutor commandExecutor;

        public abstract object GetDataObject();

        public CommentCarrierAdapter(T adaptedObject)
        {
            this.AdaptedObject = adaptedObject;
        }

        protected T AdaptedObject { get; }

        public ICommentCarrierCommandExecutor GetCommandExecutor()
        {
            return this.commandExecutor;
        }

        public void SetCommandExecutor(ICommentCarrierCommandExecutor value)
        {
            this.commandExecutor = value;
        }
    }
}
