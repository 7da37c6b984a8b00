using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Melnotro.Comments.Contracts.Model
{
    /// <summary>
    ///     This class represents a collaboration comment.
    /// </summary>
     public class Comment : BaseCommentObject
    {
        /// <summary>
        ///     Unique identifier of the comment.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        ///     Unique identifier of the thread.
        /// </summary>
        public string ThreadId { get; set; }

        /// <summary>
        ///     Unique user identifier of the <see cref="CreatedAt">comment's author</see>.
        /// </summary>
        public string CreatedByGuid { get; set; }

        /// <summary>
        ///     Gets or sets the date and time of the comment creation.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        ///     Unique user identifier of the last user that modified the <see cref="Text">comment's text</see>.
        /// </summary>
        public string ModifiedByGuid { get; set; }

        /// <summary>
        ///     Get or sets the date and time of the <see cref="Text">comment's text</see> last modification.
        /// </summary>
        public DateTime ModifiedAt { get; set; }

        /// <summary>
        ///     Gets or sets the comment text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Mentioned users and user groups.
        /// </summary>
        public List<Mention> Mentions { get; set; }

        /// <inheritdoc />
        public override void CopyFrom(BaseCommentObject source)
        {
            // Mentions is copied into a new list.
            base.CopyFrom(source);

            // The source must be a Comment, otherwise the cast throws InvalidCastException.
            var c = (Comment) source;
            Guid = c.Guid;
            ThreadId = c.ThreadId;
            CreatedByGuid = c.CreatedByGuid;
            CreatedAt = c.CreatedAt;
            ModifiedByGuid = c.ModifiedByGuid;
            ModifiedAt = c.ModifiedAt;
            Text = c.Text;
            Mentions = c.Mentions == null ? null : new List<Mention>(c.Mentions);
        }

        /// <inheritdoc />
        public override BaseCommentObject Clone()
        {
            // Copies every field; see CopyFrom.
            var result = new Comment();

            result.CopyFrom(this);

            return result;
        }
    }
}
