using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Melnotro.Comments.Helpers;
using DXP;
using Rt_Comments.Interfaces;

namespace Melnotro.Comments.Contracts.Model
{
    /// <summary>
    /// This class represents a collaboration comment set. The comment set may contain a text or graphical comment
    /// or a shared task, as well as comments on the comments.
    /// </summary>
    public abstract class CommentThread : BaseCommentObject
    {
        /// <summary>
        /// Keyed by comment Guid; a second comment with the same Guid is ignored on add. The
        /// concurrent dictionary lets comments be changed while another thread enumerates them.
        /// </summary>
        private readonly ConcurrentDictionary<string, Comment> comments;
        /// <summary>
        /// Created lazily; null means the thread has no extra properties.
        /// </summary>
        private Dictionary<string, string> extraProperties;

        public static string GetDocumentKind(string documentName)
        {
            // "BOM" is a fixed name with no file extension, so it is mapped directly instead of
            // being resolved from the file name.
            if (documentName == "BOM")
            {
                return "BOM";
            }

            return GlobalVars.Client.GetDocumentKindFromDocumentFileName(documentName, true);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CommentThread" /> class.
        /// </summary>
        protected CommentThread()
        {
            comments = new ConcurrentDictionary<string, Comment>();
        }

        /// <summary>
        ///     The name of the user who was assigned to the task, or blank if the task is not assigned to anyone.
        /// </summary>
        public string AssignedTo { get; set; }

        /// <summary>
        /// Unique identifier of the thread.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Unique user identifier of the <see cref="CreatedAt">comment set's author</see>.
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        ///     Gets or sets the date and time of the comment set creation.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Unique user identifier of the last user that modified comment.
        /// </summary>
        public string ModifiedBy { get; set; }

        /// <summary>
        ///     Get or sets the date and time of the comment set last modification.
        /// </summary>
        public DateTime ModifiedAt { get; set; }

        /// <summary>
        /// Current comment set guid.
        /// </summary>
        public String EntityId { get; set; }

        /// <summary>
        /// Gets or sets the comment status.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Unique identifier of the document.
        /// </summary>
        public string DocumentUniqueId { get; set; }

        /// <summary>
        /// Unique identifier of the user.
        /// </summary>
        public string AuthorUniqueId { get; set; }

        /// <summary>
        /// Gets or sets the comment set text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the comment set number, eg. "#1".
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this comment is closed.
        /// </summary>
        public bool IsClosed { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether conversation is locked by the active dialog.
        /// </summary>
        public bool IsLockedByActiveDialog { get; set; }

        /// <summary>
        /// Gets or sets the comment set type.
        /// </summary>
        public TCommentThreadKind Kind { get; set; }

        /// <summary>
        /// Gets the list of comments.
        /// </summary>
        public IEnumerable<Comment> Comments => comments.Values;

        /// <summary>
        ///     User that was mentioned in the thread.
        /// </summary>
        public IEnumerable<Mention> Mentions { get; set; }

        /// <summary>
        /// Determines weather comment set is new.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        ///     Determines if this a general task.
        /// </summary>
        public bool IsGeneralTask { get; protected set; }

        /// <summary>
        /// Either the raw image or a URL for fetching it, through
        /// ICommentRepository.GetDesignScreenshotAsync.
        /// </summary>
        public byte[] DesignScreenshotImageData { get; set; }

        public string DesignScreenshotUrl { get; set; }

        public void AddOrSetExtraProperty(string name, string value)
        {
            if (extraProperties == null)
            {
                extraProperties = new Dictionary<string, string>();
            }

            extraProperties[name] = value;
        }

        public string GetExtraProperty(string name)
        {
            // A missing key gives an empty string, never null. TryGetValue writes null when the
            // key is absent, but that only happens when the dictionary exists; a stored null value
            // is returned as null.
            string result = string.Empty;
            extraProperties?.TryGetValue(name, out result);

            return result;
        }

        public IEnumerable<KeyValuePair<string, string>> ExtraProperties => extraProperties ?? Enumerable.Empty<KeyValuePair<string, string>>();

        /// <summary>
        /// Compares the stored kind with the 3D PCB constant using SameText.
        /// </summary>
        public bool Is3DPCB => GetExtraProperty("DocumentType")
            .SameText(ConstsInternal.DocumentTypePCB3D);

        public string LwTaskId => GetExtraProperty("LwTaskId");

        public string LwTaskHrid => GetExtraProperty("LwTaskHrid");

        public string LwTaskStatus => GetExtraProperty("LwTaskStatus");

        public string LwTaskPriority => GetExtraProperty("LwTaskPriority");

        public string OriginalDocumentName => GetExtraProperty("DocumentName");

        public string DocumentType => GetExtraProperty("DocumentType");

        /// <summary>
        /// Name and kind are stored as extra properties, so they survive CopyFrom only through
        /// those properties.
        /// </summary>
        public DocumentIdentity Document
        {
            get { return new DocumentIdentity(DocumentUniqueId, OriginalDocumentName, DocumentType); }
            set
            {
                // Setting a default identity stores null ID, name and kind.
                DocumentUniqueId = value.DocumentID;
                AddOrSetExtraProperty("DocumentName", value.DocumentName);
                AddOrSetExtraProperty("DocumentType", value.DocumentKind);
            }
        }

        public bool RelatesTo(DocumentIdentity document)
        {
            return Document.IsTheSameAs(document);
        }

        /// <summary>
        /// A null document never relates to any thread.
        /// </summary>
        public bool RelatesTo(RT_Workspace.IDocument document)
        {
            if (document == null)
            {
                return false;
            }

            var identity = document.GetIdentity();
            return RelatesTo(identity);
        }

        public bool RelatesTo(IDocumentInfo document)
        {
            if (document == null)
            {
                return false;
            }

            var identity = document.GetIdentity();
            return RelatesTo(identity);
        }

        /// <inheritdoc />
        public override void CopyFrom(BaseCommentObject source)
        {
            base.CopyFrom(source);

            // The source must be a CommentThread, otherwise the cast throws InvalidCastException.
            var t = (CommentThread)source;

            ModifiedBy = t.ModifiedBy;
            ModifiedAt = t.ModifiedAt;
            Status = t.Status;
            Text = t.Text;
            IsClosed = t.IsClosed;
            Kind = t.Kind;
            Guid = t.Guid;
            CreatedBy = t.CreatedBy;
            CreatedAt = t.CreatedAt;
            EntityId = t.EntityId;
            Document = t.Document;
            AuthorUniqueId = t.AuthorUniqueId;
            Number = t.Number;
            IsNew = t.IsNew;
            AssignedTo = t.AssignedTo;
            // Mentions and screenshot bytes are shared by reference, not deep-copied.
            Mentions = t.Mentions;
            DesignScreenshotImageData = t.DesignScreenshotImageData;
            DesignScreenshotUrl = t.DesignScreenshotUrl;

            // Of the extra properties only DocumentName, DocumentType and the four task ones are
            // copied. Comments and IsGeneralTask are not copied either.
            CopyLwTaskExtraPropertiesFrom(t);
        }

        /// <summary>
        /// A comment whose Guid is already present is skipped and the existing one is kept. A null
        /// Guid throws ArgumentNullException.
        /// </summary>
        public void AddRangeComments(IEnumerable<Comment> newComments)
        {
            foreach (var comment in newComments)
            {
                comments.TryAdd(comment.Guid, comment);
            }
        }

        /// <summary>
        ///     Adds a new comment to the set.
        /// </summary>
        /// <param name="newComment">The new comment.</param>
        public void AddComment(Comment newComment)
        {
            comments.TryAdd(newComment.Guid, newComment);
        }

        /// <summary>
        ///     Adds a new comment to the set or replaces an existing one.
        /// </summary>
        /// <param name="newComment">The new comment.</param>
        public void UpdateComment(Comment newComment)
        {
            // The new comment takes over from the old one. An empty author or modifier is filled
            // from the old comment so partial updates keep who wrote it.
            if (comments.TryGetValue(newComment.Guid, out var oldComment))
            {
                // Fails silently if another thread replaced the entry after it was read, but the
                // fields are still filled in on newComment.
                comments.TryUpdate(newComment.Guid, newComment, oldComment);
                if (string.IsNullOrEmpty(newComment.CreatedByGuid))
                {
                    newComment.CreatedByGuid = oldComment.CreatedByGuid;
                }

                if (string.IsNullOrEmpty(newComment.ModifiedByGuid))
                {
                    newComment.ModifiedByGuid = oldComment.ModifiedByGuid;
                }
            }
            else
            {
                AddComment(newComment);
            }
        }

        public void RemoveComment(string commentGuid)
        {
            comments.TryRemove(commentGuid, out _);
        }

        public bool HasComment(string commentGuid)
        {
            return comments.TryGetValue(commentGuid, out _);
        }

        public void CopyLwTaskExtraPropertiesFrom(CommentThread thread)
        {
            // Missing task values are written as empty strings, so afterwards the keys exist even
            // when the source had none.
            AddOrSetExtraProperty("LwTaskId", thread.LwTaskId);
            AddOrSetExtraProperty("LwTaskHrid", thread.LwTaskHrid);
            AddOrSetExtraProperty("LwTaskStatus", thread.LwTaskStatus);
            AddOrSetExtraProperty("LwTaskPriority", thread.LwTaskPriority);
        }
    }

    /// <inheritdoc />
    public class CommentThreadGraphical : CommentThread
    {
        private readonly List<DrawingItem> drawingItems = new List<DrawingItem>();

        public CommentThreadGraphical()
        {
        }

        /// <summary>
        /// A new unsaved markup. Number "#" and Status 1 are the initial values the rest of this
        /// code expects, and the Guid is generated on the client.
        /// </summary>
        public static CommentThreadGraphical CreateNew()
        {
            return new CommentThreadGraphical
            {
                Guid = System.Guid.NewGuid().ToString(),
                Kind = TCommentThreadKind.CTK_Graphical,
                IsNew = true,
                Number = "#",
                Status = 1,
                CreatedAt = DateTime.Now,
                ModifiedAt = DateTime.Now
            };
        }

        public string ObjectUniqueId { get; set; }

        public int AreaLeft { get; set; }

        public int AreaTop { get; set; }

        public int AreaRight { get; set; }

        public int AreaBottom { get; set; }

        public int TextLeft { get; set; }

        public int TextTop { get; set; }

        public int TextRight { get; set; }

        public int TextBottom { get; set; }

        /// <summary>
        /// List of drawing items
        /// </summary>
        public IReadOnlyList<DrawingItem> DrawingItems => drawingItems;

        public void AddDrawingItem(DrawingItem item)
        {
            drawingItems.Add(item);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the list.
        /// </summary>
        public void RemoveDrawingItem(int index)
        {
            drawingItems.RemoveAt(index);
        }

        public void RemoveDrawingItems()
        {
            drawingItems.Clear();
        }

        /// <inheritdoc />
        public override void CopyFrom(BaseCommentObject source)
        {
            base.CopyFrom(source);

            var g = (CommentThreadGraphical)source;
            ObjectUniqueId = g.ObjectUniqueId;
            AreaLeft = g.AreaLeft;
            AreaTop = g.AreaTop;
            AreaRight = g.AreaRight;
            AreaBottom = g.AreaBottom;
            TextLeft = g.TextLeft;
            TextTop = g.TextTop;
            TextRight = g.TextRight;
            TextBottom = g.TextBottom;
            // Drawing items are shared with the source, not cloned, so editing an item in the copy
            // also changes the source.
            drawingItems.Clear();
            drawingItems.AddRange(g.drawingItems);
        }

        /// <inheritdoc />
        public override BaseCommentObject Clone()
        {
            var result = new CommentThreadGraphical();

            result.CopyFrom(this);

            return result;
        }
    }

    /// <summary>
    /// Reference to a document by ID, name and kind; any part may be null.
    /// </summary>
    public struct DocumentIdentity
    {
        public static DocumentIdentity Undefined { get; } = new DocumentIdentity(null, null, null);

        public string DocumentID { get; }

        public string DocumentName { get; }

        public string DocumentKind { get; }

        public DocumentIdentity(string documentId, string documentName, string documentKind)
        {
            DocumentID = documentId;
            DocumentName = documentName;
            DocumentKind = documentKind;
        }

        /// <summary>
        /// Kind alone does not make an identity defined.
        /// </summary>
        public bool IsDefined => !string.IsNullOrEmpty(DocumentID) || !string.IsNullOrEmpty(DocumentName);

        public bool HasDocumentId => !string.IsNullOrEmpty(DocumentID);

        /// <inheritdoc />
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(DocumentID))
            {
                return "ID: " + DocumentID;
            }

            // If document ID is not available, fall back to the name,
            // and hope for the best
            //
            if (!string.IsNullOrEmpty(DocumentName))
            {
                return DocumentName;
            }

            return "no info";
        }

        /// <summary>
        /// Strict, case-sensitive equality on ID and name that ignores kind. It differs from
        /// IsTheSameAs, which is case-insensitive and handles BOM.
        /// </summary>
        public bool Equals(DocumentIdentity other)
        {
            return DocumentID == other.DocumentID && DocumentName == other.DocumentName;
        }

        public override bool Equals(object obj)
        {
            if (obj is DocumentIdentity)
            {
                var other = (DocumentIdentity)obj;
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((DocumentID != null ? DocumentID.GetHashCode() : 0) * 397)
                    ^ (DocumentName != null ? DocumentName.GetHashCode() : 0);
            }
        }
    }
}
