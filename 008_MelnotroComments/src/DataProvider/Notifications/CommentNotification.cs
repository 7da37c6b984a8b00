/*
 * Describes the JSON shape of a comment notification: an action name plus a flat data record whose
 * keys are mapped onto properties by Json.NET attributes. Deserializing a message into
 * CommentNotification fills both parts. The two date fields are read through a fixed-format
 * converter instead of the default ISO parsing.
 */
using System;
using System.Linq;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.DataProvider.Serialization;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Melnotro.Comments.DataProvider.Notifications
{
    /// <summary>
    /// data model that reflect communication from DXP Server.
    /// </summary>
    public class CommentNotification
    {
        /// <summary>
        /// Possible Action values. The handler's switch compares Action against these with exact,
        /// case-sensitive string matching.
        /// </summary>
        public const string CommentThreadAddedAction = "CommentThreadAdded";
        public const string CommentThreadChangedAction = "CommentThreadChanged";
        public const string CommentThreadDeletedAction = "CommentThreadDeleted";
        public const string CommentAddedAction = "CommentAdded";
        public const string CommentChangedAction = "CommentChanged";
        public const string CommentDeletedAction = "CommentDeleted";

        /// <summary>
        /// The setter is private, but the JsonProperty attribute still lets Json.NET assign it
        /// during deserialization.
        /// </summary>
        [JsonProperty("Action")]
        public string Action { get; private set; }

        [JsonProperty("Data")]
        public NotificationData Data { get; private set; }
    }

    public class NotificationData
    {
        /// <summary>
        /// This class defines custom JSON date time format. ("MM'/'dd'/'yyyy HH':'mm':'ss")
        /// </summary>
        public class CustomDateTimeConverter : IsoDateTimeConverter
        {
            /// <summary>
            /// Month first, then day, a four-digit year and 24-hour time. The quoted slashes and
            /// colons are literal, so culture date and time separators are not substituted.
            /// </summary>
            public const string DateFormat = "MM'/'dd'/'yyyy HH':'mm':'ss";

            public CustomDateTimeConverter() : base()
            {
                base.DateTimeFormat = DateFormat;
            }
        }

        [JsonProperty("ProjectGUID")]
        public string ManagedProjectId { get; set; }

        [JsonProperty("DocumentID")]
        public string DocumentUniqueId { get; set; }

        [JsonProperty("DocumentNAME")]
        public string DocumentName { get; set; }

        [JsonProperty("ThreadGUID")]
        public string ThreadId { get; set; }

        /// <summary>
        /// Non-nullable, so a message without this key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("ThreadDATE"), JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime ThreadDate { get; set; }

        [JsonProperty("ThreadDATA")]
        public string ThreadData { get; set; }

        [JsonProperty("ThreadSTATUS")]
        public string ThreadStatus { get; set; }

        [JsonProperty("CommentGUID")]
        public string CommentId { get; set; }

        [JsonProperty("CommentAUTHOR")]
        public string CommentAuthor { get; set; }

        [JsonProperty("CommentDATE"), JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime CommentDate { get; set; }

        [JsonProperty("CommentTEXT")]
        public string CommentText { get; set; }
    }
}
