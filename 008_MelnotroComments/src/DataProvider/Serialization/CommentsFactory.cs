/*
 * Converts between the client comment model and the forms it travels in: server comment-thread
 * DTOs, push notifications and lightweight tasks come in as CommentThread, Comment and Mention
 * objects, and a client thread goes out as a DTONewCommentThread. A thread's data is split over
 * three channels that are read in a fixed order: the DTO's Properties (thread kind and extra
 * properties), its Drawing JSON, and its Data parameter string parsed by ParameterUtils under the
 * constant key names below. Legacy graphical data in the SerializedData parameter is used only
 * when the Drawing JSON gave no items. The class keeps no state, and every method works only on
 * its arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.DataProvider.Notifications;
using Melnotro.Comments.DataProvider.Serialization.JSONs.Drawing;
using Melnotro.Comments.DataProvider.Serialization.JSONs.ReviewGraphicalObject;
using Melnotro.Comments.Utils;
using Melnotro.Sdk.DxpAppServer.Common;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.Foundation;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;
using Basic;
using Newtonsoft.Json;
using Rt_Comments.Interfaces;
using System.Web;

namespace Melnotro.Comments.DataProvider.Serialization
{
    internal static class CommentsFactory
    {
        /// <summary>
        /// Key in the DTO Properties that holds the thread kind; it is read into Kind, kept out of
        /// the extra properties, and written back from Kind on the way out.
        /// </summary>
        private const string cCATypePropertyName = "Type";
        /// <summary>
        /// This key and the ones after it name parameters in the thread's Data string; the four
        /// Area keys and the four Text keys each describe one rectangle.
        /// </summary>
        private const string cDocumentUniqueId = "DocumentUniqueID";
        private const string cTextAuthorGUID = "TextAuthorGUID";
        private const string cText = "Text";
        private const string cThreadClosed = "ThreadClosed";
        private const string cObjectUniqueID = "ObjectUniqueID";
        private const string cAreaLeft = "AreaLeft";
        private const string cAreaTop = "AreaTop";
        private const string cAreaRight = "AreaRight";
        private const string cAreaBottom = "AreaBottom";
        private const string cTextLeft = "TextLeft";
        private const string cTextTop = "TextTop";
        private const string cTextRight = "TextRight";
        private const string cTextBottom = "TextBottom";
        private const string cSerializedData = "SerializedData";

        /// <summary>
        /// Server DTO threads always become graphical threads, whatever kind their Type property
        /// names.
        /// </summary>
        internal static CommentThread CreateThread(DTOCommentThread dtoThread)
        {
            return CreateGraphicalThread(dtoThread);
        }

        internal static CommentThread CreateThread(NotificationData notificationData)
        {
            return CreateGraphicalThread(notificationData);
        }

        /// <summary>
        /// Builds the task thread first, which already holds one comment made from the task name,
        /// then appends only messages of type Comment, each tied to the task's Guid as its thread
        /// id; other message types are dropped.
        /// </summary>
        internal static CommentThread CreateThread(LwTaskWithMessagesModel lwtaskWithMessages)
        {
            var thread = CreateThread(lwtaskWithMessages.Task);
            thread.AddRangeComments(
                lwtaskWithMessages.Messages
                    .Where(msg => msg.MessageType == LwTaskMessageType.Comment)
                    .Select(msg => CreateComment(msg, thread.Guid))
            );
            return thread;
        }

        internal static CommentThread CreateThread(LwTaskModel generalTask)
        {
            return CreateGeneralTaskThread(generalTask);
        }

        private static string DecodeCommentText(string text)
        {
            // Null and empty text are passed through unchanged. Server text arrives HTML-encoded,
            // so for example "&amp;" becomes "&".
            if (!string.IsNullOrEmpty(text))
            {
                return HttpUtility.HtmlDecode(text);
            }

            return text;
        }

        /// <summary>
        /// Each comment gets the DTO thread's Guid as its ThreadId.
        /// </summary>
        private static Comment[] CreateCommentsData(DTOCommentThread dtoThread)
        {
            return dtoThread.Comments
                .Select(c => CreateComment(c, dtoThread.Guid))
                .ToArray();
        }

        /// <summary>
        /// Text is HTML-decoded; Mentions stays null when the DTO has no mention list, and an empty
        /// list gives an empty list.
        /// </summary>
        internal static Comment CreateComment(DTOComment dtoComment, string threadId)
        {
            return new Comment
            {
                CreatedAt = dtoComment.CreatedAt,
                CreatedByGuid = dtoComment.CreatedBy,
                Guid = dtoComment.Guid,
                ModifiedAt = dtoComment.ModifiedAt,
                ModifiedByGuid = dtoComment.ModifiedBy,
                Text = DecodeCommentText(dtoComment.Text),
                ThreadId = threadId,
                Mentions = dtoComment.Mentions?.Select(m => CreateMention(m)).ToList()
            };
        }

        /// <summary>
        /// A notification carries one date for the comment, so it serves as both creation and
        /// modification time; author fields are left unset.
        /// </summary>
        internal static Comment CreateComment(NotificationData data)
        {
            return new Comment
            {
                Guid = data.CommentId,
                CreatedAt = data.CommentDate,
                ModifiedAt = data.CommentDate,
                Text = DecodeCommentText(data.CommentText),
                ThreadId = data.ThreadId
            };
        }

        /// <summary>
        /// A missing creator or modifier becomes an empty string rather than null. Text is used as
        /// sent, without the HTML decoding that the DTO and notification paths apply.
        /// </summary>
        internal static Comment CreateComment(LwTaskMessageModel msg, string lwtaskGuid)
        {
            var res = new Comment
            {
                CreatedAt = msg.CreatedAt,
                CreatedByGuid = msg.CreatedBy?.Id ?? string.Empty,
                Guid = msg.Guid,
                ModifiedAt = msg.LastModifiedAt,
                ModifiedByGuid = msg.LastModifiedBy?.Id ?? string.Empty,
                Text = msg.Text,
                ThreadId = lwtaskGuid
            };
            // Mentions stays unset when the message has none; mentions of types other than user or
            // group come back as null from CreateMention and are filtered out here.
            if (msg.Metadata?.Mentions?.Count > 0)
            {
                var mentions = msg.Metadata.Mentions.Select(m => CreateMention(m)).Where(m => m != null);
                res.Mentions = new List<Mention>(mentions);
            }

            return res;
        }

        /// <summary>
        /// The numeric mention type is cast straight to AclTrusteeType, so the server's integer
        /// codes have to match the enum's values.
        /// </summary>
        public static Mention CreateMention(DTOMention dtoMention)
        {
            return new Mention
            {
                MentionGuid = dtoMention.MentionGuid,
                MentionType = (AclTrusteeType)dtoMention.MentionType
            };
        }

        internal static Mention CreateMention(LwTaskMentionModel mentionModel)
        {
            // User and group mentions take their id from the matching nested model; any other type
            // gives null, which callers must filter out.
            switch (mentionModel.MentionType)
            {
                case LwTaskMentionType.User:
                    return new Mention
                    {
                        MentionGuid = mentionModel.User.Id,
                        MentionType = AclTrusteeType.User,
                        OriginalString = mentionModel.OriginalText
                    };
                case LwTaskMentionType.Group:
                    return new Mention
                    {
                        MentionGuid = mentionModel.Group.Id,
                        MentionType = AclTrusteeType.Group,
                        OriginalString = mentionModel.OriginalText
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matches the Type property, ignoring case, against the string values of
        /// Consts.cCommentThreadKindStrings to get the kind key; missing Properties or an empty or
        /// absent Type value gives ctkNone.
        /// </summary>
        private static TCommentThreadKind TryRecognizeThreadKind(DTOCommentThread dtoThread)
        {
            string kindStr = null;
            dtoThread.Properties?.TryGetValue(cCATypePropertyName, out kindStr);
            if (string.IsNullOrEmpty(kindStr))
            {
                return TCommentThreadKind.ctkNone;
            }

            KeyValuePair<TCommentThreadKind, string>? kindPair = Consts.cCommentThreadKindStrings
                .FirstOrDefault(x => string.Equals(x.Value, kindStr, StringComparison.OrdinalIgnoreCase));
            return kindPair.HasValue ? kindPair.Value.Key : TCommentThreadKind.ctkNone;
        }

        private static void SetBasePropertiesFromDto(CommentThread thread, DTOCommentThread dtoThread)
        {
            thread.Guid = dtoThread.Guid;
            // A thread number of zero is kept as an empty string; for example 17 becomes "17".
            thread.Number = dtoThread.ThreadNumber == 0 ? string.Empty : dtoThread.ThreadNumber.ToString();
            thread.CreatedAt = dtoThread.CreatedAt;
            thread.CreatedBy = dtoThread.CreatedBy;
            thread.EntityId = dtoThread.EntityId;
            thread.ModifiedAt = dtoThread.ModifiedAt;
            thread.ModifiedBy = dtoThread.ModifiedBy;
            thread.Status = dtoThread.Status;
            thread.AssignedTo = dtoThread.AssignedTo;
            // Kind is set here, before the Data parameters are applied, because
            // SetGraphicalThreadSerializedData may later change it to ctkNetLink or replace
            // ctkNone with ctkGraphical.
            thread.Kind = TryRecognizeThreadKind(dtoThread);

            // Extra properties
            if (dtoThread.Properties != null)
            {
                var propertyEnumerator = dtoThread.Properties.GetEnumerator();
                while (propertyEnumerator.MoveNext())
                {
                    var item = propertyEnumerator.Current;
                    // Type is skipped because it is already held in Kind, and
                    // SetBasePropertiesToDto writes it again from Kind when the thread is sent.
                    if (!string.Equals(item.Key, cCATypePropertyName, StringComparison.OrdinalIgnoreCase))
                    {
                        thread.AddOrSetExtraProperty(item.Key, item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty drawing text leaves the thread with no drawing items.
        /// </summary>
        private static void SetDrawing(CommentThreadGraphical thread, string drawing)
        {
            if (string.IsNullOrEmpty(drawing))
                return;

            // Each polyline entry becomes a PolylineDrawingItem with its stored area bounds, a
            // colour parsed from an HTML colour string such as "#FF0000", and a line size cast
            // from its integer code.
            var jsonDrawing = JsonConvert.DeserializeObject<JSONDrawing>(drawing);
            if (jsonDrawing.Items == null)
                return;

            foreach (var jsonItem in jsonDrawing.Items)
            {
                var drawingItemType = (TDrawingItemType) jsonItem.Type;
                // Entries of any other item type are skipped.
                if (drawingItemType != TDrawingItemType.dtPolyline)
                    continue; // Another kind of Drawing are not supported now

                var pts = jsonItem.Vertices.Select(v => new Point(v.X, v.Y));
                thread.AddDrawingItem(new PolylineDrawingItem(pts)
                {
                    ItemType = drawingItemType,
                    Color = ColorTranslator.FromHtml(jsonItem.Color),
                    LineSize = (TDrawingLineSize) jsonItem.LineSize,
                    AreaTop = jsonItem.AreaTop,
                    AreaLeft = jsonItem.AreaLeft,
                    AreaBottom = jsonItem.AreaBottom,
                    AreaRight = jsonItem.AreaRight
                });
            }
        }

        /// <summary>
        /// Returns null when the thread has no drawing items, so the outgoing DTO carries no
        /// Drawing. Only polylines are written, so if every item is of another type the result is
        /// JSON with an empty Items array. This is the inverse of SetDrawing, with colours written
        /// by ColorTranslator.ToHtml.
        /// </summary>
        private static string GetDrawing(CommentThreadGraphical thread)
        {
            if (!thread.DrawingItems.Any())
            {
                return null;
            }

            var jsonItems = new List<JSONDrawingItem>();
            foreach (var drawingItem in thread.DrawingItems)
            {
                if (drawingItem is PolylineDrawingItem polyline)
                {
                    var vertices = polyline.Vertices
                        .Select(v => new JSONs.Drawing.JSONPoint {X = v.X, Y = v.Y});
                    jsonItems.Add(new JSONDrawingItem
                    {
                        Type = (int) drawingItem.ItemType,
                        Color = ColorTranslator.ToHtml(drawingItem.Color),
                        LineSize = (int) drawingItem.LineSize,
                        Vertices = vertices.ToArray(),
                        AreaTop = drawingItem.AreaTop,
                        AreaLeft = drawingItem.AreaLeft,
                        AreaBottom = drawingItem.AreaBottom,
                        AreaRight = drawingItem.AreaRight
                    });
                }
            }

            var jsonDrawing = new JSONDrawing
            {
                Items = jsonItems.ToArray()
            };

            return JsonConvert.SerializeObject(jsonDrawing);
        }

        /// <summary>
        /// Maps a lightweight task to a GeneralTaskThread. A completed task gets status 0 and any
        /// other status 1, the same open-is-1 convention the notification path uses; an empty or
        /// null name becomes "Untitled task".
        /// </summary>
        private static CommentThread CreateGeneralTaskThread(LwTaskModel lwtask)
        {
            var generalThread = new GeneralTaskThread
            {
                CreatedAt = lwtask.CreatedAt,
                CreatedBy = lwtask.CreatedBy?.Id ?? string.Empty,
                ModifiedAt = lwtask.LastModifiedAt,
                ModifiedBy = lwtask.LastModifiedBy?.Id ?? string.Empty,
                EntityId = lwtask.MainEntityGuid,
                Guid = lwtask.Guid,
                AssignedTo = lwtask.Assignee?.Id ?? string.Empty,
                Text = string.IsNullOrEmpty(lwtask.Name) ? "Untitled task" : lwtask.Name,
                Number = lwtask.TaskNumber.ToString(),
                Status = lwtask.Status == LwTaskStatus.Completed ? 0 : 1
            };
            // The task's name is also added as the thread's first comment, dated and authored like
            // the task, with an empty Guid because no server message stands behind it.
            generalThread.AddComment(new Comment
            {
                CreatedAt = generalThread.CreatedAt,
                CreatedByGuid = generalThread.CreatedBy,
                Text = generalThread.Text,
                ThreadId = generalThread.Guid,
                Guid = string.Empty
            });
            // Task details with no matching thread field are kept as extra properties; priority,
            // status and modification time are stored as their ToString text.
            generalThread.AddOrSetExtraProperty("LwTaskId", generalThread.Guid);
            generalThread.AddOrSetExtraProperty("LwTaskHrid", lwtask.Hrid);
            generalThread.AddOrSetExtraProperty("LwTaskPriority", lwtask.Priority.ToString());
            generalThread.AddOrSetExtraProperty("LwTaskStatus", lwtask.Status.ToString());
            generalThread.AddOrSetExtraProperty("LwTaskLastModifiedAt", generalThread.ModifiedAt.ToString());
            return generalThread;
        }

        /// <summary>
        /// The drawing is applied before the Data parameters, since SetGraphicalThreadData only
        /// falls back to legacy polylines when DrawingItems is still empty.
        /// </summary>
        private static void SetGraphicalPropertiesFromDto(CommentThreadGraphical thread, DTOCommentThread dtoThread)
        {
            SetDrawing(thread, dtoThread.Drawing);
            thread.DesignScreenshotUrl = dtoThread.OriginalStateScreenshotUrl;
        }

        /// <summary>
        /// The outgoing drawing is rebuilt from DrawingItems; screenshot bytes are sent as Base64
        /// only when present, otherwise Screenshot is left unset.
        /// </summary>
        private static void SetGraphicalPropertiesToDto(CommentThreadGraphical thread, DTONewCommentThread dtoThread)
        {
            dtoThread.Drawing = GetDrawing(thread);
            if (thread.DesignScreenshotImageData != null)
            {
                dtoThread.Screenshot = Convert.ToBase64String(thread.DesignScreenshotImageData);
            }
        }

        /// <summary>
        /// The thread kind goes under the Type key, followed by every extra property whose value is
        /// non-empty; properties with null or empty values are not sent.
        /// </summary>
        private static void SetBasePropertiesToDto(CommentThread thread, DTONewCommentThread dtoThread)
        {
            // Extra properties
            var threadTypeStr = Consts.cCommentThreadKindStrings[thread.Kind];
            dtoThread.Properties.Add(cCATypePropertyName, threadTypeStr);
            foreach (var pair in thread.ExtraProperties
                .Where(pair => !string.IsNullOrEmpty(pair.Value)))
            {
                dtoThread.Properties.Add(pair.Key, pair.Value);
            }

            dtoThread.AssignedTo = thread.AssignedTo;
            dtoThread.Text = thread.Text;
        }

        /// <summary>
        /// Reads document id, author id, text and the closed flag from the parsed Data parameters,
        /// with string.Empty or false passed as the default for each.
        /// </summary>
        private static void SetBaseThreadData(CommentThread thread, Dictionary<string, string> data)
        {
            ParameterUtils.Process(data, cDocumentUniqueId, out string documentUniqueId, string.Empty);
            ParameterUtils.Process(data, cTextAuthorGUID, out string textAuthorGUID, string.Empty);
            ParameterUtils.Process(data, cText, out string text, string.Empty);
            ParameterUtils.Process(data, cThreadClosed, out bool isClosed, false);

            thread.DocumentUniqueId = documentUniqueId;
            thread.AuthorUniqueId = textAuthorGUID;
            thread.Text = text;
            thread.IsClosed = isClosed;
        }

        /// <summary>
        /// Writes document id, author id and text into the outgoing parameters, replacing any
        /// values already under those keys.
        /// </summary>
        private static void GetBaseThreadData(CommentThread thread, Dictionary<string, string> data)
        {
            data[cDocumentUniqueId] = thread.DocumentUniqueId;
            data[cTextAuthorGUID] = thread.AuthorUniqueId;
            data[cText] = thread.Text;
        }

        /// <summary>
        /// Reads the anchor object id and two rectangles, the comment area and the text box, each
        /// rectangle built from its four keys.
        /// </summary>
        private static void SetGraphicalThreadData(CommentThreadGraphical thread, Dictionary<string, string> data)
        {
            ParameterUtils.Process(data, cObjectUniqueID, out string objectUniqueId, string.Empty);
            ParameterUtils.Process(data, cAreaLeft, cAreaTop, cAreaRight, cAreaBottom, out TCoordRect areaRect);
            ParameterUtils.Process(data, cTextLeft, cTextTop, cTextRight, cTextBottom, out TCoordRect textRect);

            thread.ObjectUniqueId = objectUniqueId;
            thread.AreaLeft = areaRect.Left;
            thread.AreaTop = areaRect.Top;
            thread.AreaRight = areaRect.Right;
            thread.AreaBottom = areaRect.Bottom;
            thread.TextLeft = textRect.Left;
            thread.TextTop = textRect.Top;
            thread.TextRight = textRect.Right;
            thread.TextBottom = textRect.Bottom;
            // Legacy SerializedData is parsed only when the Drawing JSON produced no items, so a
            // thread carrying both keeps the Drawing items and ignores the old polylines.
            if (!thread.DrawingItems.Any())
            {
                ParameterUtils.Process(data, cSerializedData, out string serializedData, string.Empty);
                if (!string.IsNullOrEmpty(serializedData))
                {
                    SetGraphicalThreadSerializedData(thread, serializedData);
                }
            }
        }

        private static void SetGraphicalThreadSerializedData(CommentThreadGraphical thread, string serializedData)
        {
            // Parses the legacy JSON form of a graphical comment: an optional anchor id and a list
            // of vertex lists.
            var jsonGraphical = JsonConvert.DeserializeObject<JSONReviewGraphicalObject>(serializedData);

            // Backward compatibility - Anchor can be moved from ADCommentThread::Data to ADCommentThread::Properties
            if (!string.IsNullOrEmpty(jsonGraphical.Anchor))
            {
                thread.ObjectUniqueId = jsonGraphical.Anchor;
                thread.Kind = TCommentThreadKind.ctkNetLink;
            }

            // Runs after the anchor check, so an anchored thread stays ctkNetLink, and any other
            // thread still without a kind becomes graphical.
            if (thread.Kind == TCommentThreadKind.ctkNone)
            {
                thread.Kind = TCommentThreadKind.ctkGraphical;
            }

            if (jsonGraphical.Vertices != null)
            {
                // Each vertex list becomes a bold red polyline, since the legacy form carries no
                // colour or line size.
                foreach (var vs in jsonGraphical.Vertices)
                {
                    var pts = vs.Select(v => new Point(v.X, v.Y));
                    thread.AddDrawingItem(new PolylineDrawingItem(pts)
                    {
                        LineSize = TDrawingLineSize.dlsBold,
                        Color = Color.Red
                    });
                }

                // The area is rebuilt from the polylines only when all four area values read from
                // Data are zero, that is, when no area was stored.
                if (thread.AreaLeft == 0 && thread.AreaTop == 0 && thread.AreaRight == 0 && thread.AreaBottom == 0)
                {
                    // Recalculate comment area
                    int areaLeft = int.MaxValue;
                    // Sentinels: left and bottom start at int.MaxValue, top and right at
                    // int.MinValue, and all four are passed by reference to
                    // GeometryUtils.UnionRect for each point.
                    int areaTop = int.MinValue;
                    int areaRight = int.MinValue;
                    int areaBottom = int.MaxValue;
                    // Every polyline in DrawingItems is visited, which here means only those just
                    // added from the legacy data; the first vertex of each polyline is not merged.
                    foreach (var item in thread.DrawingItems.OfType<PolylineDrawingItem>())
                    foreach (var point in item.Vertices.Skip(1))
                    {
                        GeometryUtils.UnionRect(point, ref areaLeft, ref areaTop, ref areaRight, ref areaBottom);
                    }

                    // If no point was merged, for example when every polyline has a single vertex,
                    // top and right keep int.MinValue and the area stays all zero.
                    if (areaTop != int.MinValue && areaRight != int.MinValue)
                    {
                        thread.AreaLeft = areaLeft;
                        thread.AreaTop = areaTop;
                        thread.AreaRight = areaRight;
                        thread.AreaBottom = areaBottom;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the anchor and both rectangles as decimal strings; SerializedData is not written,
        /// since drawings go out through the DTO's Drawing field.
        /// </summary>
        private static void GetGraphicalThreadData(CommentThreadGraphical thread, Dictionary<string, string> data)
        {
            data[cObjectUniqueID] = thread.ObjectUniqueId;
            data[cAreaLeft] = thread.AreaLeft.ToString();
            data[cAreaTop] = thread.AreaTop.ToString();
            data[cAreaRight] = thread.AreaRight.ToString();
            data[cAreaBottom] = thread.AreaBottom.ToString();
            data[cTextLeft] = thread.TextLeft.ToString();
            data[cTextTop] = thread.TextTop.ToString();
            data[cTextRight] = thread.TextRight.ToString();
            data[cTextBottom] = thread.TextBottom.ToString();
        }

        /// <summary>
        /// Order matters: base properties set Kind, the Drawing JSON fills DrawingItems, then the
        /// Data parameters may add legacy polylines only if DrawingItems is still empty and may
        /// adjust Kind; comments are attached last.
        /// </summary>
        private static CommentThreadGraphical CreateGraphicalThread(DTOCommentThread dtoThread)
        {
            var thread = new CommentThreadGraphical();
            SetBasePropertiesFromDto(thread, dtoThread);
            SetGraphicalPropertiesFromDto(thread, dtoThread);

            var data = ParameterUtils.ParseParametersStateString(dtoThread.Data);
            SetBaseThreadData(thread, data);
            SetGraphicalThreadData(thread, data);
            thread.AddRangeComments(CreateCommentsData(dtoThread));
            return thread;
        }

        private static CommentThreadGraphical CreateGraphicalThread(NotificationData data)
        {
            // Builds a thread without comments from a notification, using its single date as both
            // creation and modification time. A ThreadStatus of exactly "False" gives status 1,
            // and anything else, including null or "false" in lower case, gives 0; Data parameters
            // are applied only when ThreadData is non-empty.
            var thread = new CommentThreadGraphical
            {
                Guid = data.ThreadId,
                CreatedAt = data.ThreadDate,
                ModifiedAt = data.ThreadDate,
                DocumentUniqueId = data.DocumentUniqueId,
                EntityId = data.ManagedProjectId,
                Status = string.Equals(data.ThreadStatus, "False") ? 1 : 0
            };
            if (!string.IsNullOrEmpty(data.ThreadData))
            {
                var parametersDict = ParameterUtils.ParseParametersStateString(data.ThreadData);
                SetBaseThreadData(thread, parametersDict);
                SetGraphicalThreadData(thread, parametersDict);
            }

            return thread;
        }

        #region FromClient Operations

        /// <summary>
        /// The thread must be a CommentThreadGraphical at run time, since both casts below throw
        /// InvalidCastException otherwise. Mentions are sent only when the thread has at least one.
        /// </summary>
        public static DTONewCommentThread CreateDtoCommentThread(CommentThread thread)
        {
            var dtoThread = new DTONewCommentThread();
            SetBasePropertiesToDto(thread, dtoThread);
            SetGraphicalPropertiesToDto((CommentThreadGraphical)thread, dtoThread);

            if (thread.Mentions?.Any() == true)
            {
                dtoThread.Mentions = thread.Mentions.Select(m => CreateMentionOperation(m)).ToList();
            }

            // The Data string is built from the base keys and then the graphical keys and joined
            // by ParameterUtils, the same keys CreateGraphicalThread parses on the way in.
            var data = new Dictionary<string, string>();
            GetBaseThreadData(thread, data);
            GetGraphicalThreadData((CommentThreadGraphical)thread, data);
            dtoThread.Data = ParameterUtils.JoinParametersIntoString(data);
            return dtoThread;
        }

        /// <summary>
        /// The mention type goes out as its integer value, the reverse of the cast in
        /// CreateMention(DTOMention), together with the mention's OperationType.
        /// </summary>
        public static DTOMentionOperation CreateMentionOperation(Mention mention)
        {
            return new DTOMentionOperation
            {
                MentionGuid = mention.MentionGuid,
                MentionType = (int) mention.MentionType,
                OperationType = mention.OperationType
            };
        }

        #endregion
    }
}
