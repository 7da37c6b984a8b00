using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Helpers;
using RT_Workspace;

namespace Melnotro.Comments.Exporter.Helpers
{
    /// <summary>
    /// Conversions and look-ups the report layout uses.
    /// </summary>
    public static class CommonHelpers
    {
        /// <summary>
        /// Draws cell outlines and the device information on the pages.
        /// </summary>
        public static bool ShowDebugInfo { get; set; }

        /// <summary>
        /// Graphics on the host's reference device, or on a screen-like bitmap when there is none
        /// (-1 or 0).
        /// </summary>
        public static Graphics PrepareGraphics(this IntPtr dc)
        {
            var graphics = dc == IntPtr.Zero || dc == new IntPtr(-1)
                ? Graphics.FromImage(new Bitmap(1, 1))
                : Graphics.FromHdc(dc);
            graphics.PageUnit = GraphicsUnit.Pixel;
            return graphics;
        }

        public static string BuildDebugInfo(this Graphics graphics)
        {
            return $"DpiX={graphics.DpiX}, DpiY={graphics.DpiY}, PageUnit={graphics.PageUnit}";
        }

        public static Image BytesToImage(this byte[] data)
        {
            return data == null || data.Length == 0 ? null : Image.FromStream(new MemoryStream(data));
        }

        /// <summary>
        /// Server times are UTC; a time already local stays as it is.
        /// </summary>
        public static DateTime AdjustToLocal(this DateTime dateTime)
        {
            return dateTime.Kind == DateTimeKind.Local ? dateTime : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>
        /// Marks a web link as opened from the comments report.
        /// </summary>
        public static string UpdateOpenedFrom(this string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            return url + (url.Contains("?") ? "&" : "?") + "openedFrom=CommentsReport";
        }

        /// <summary>
        /// The thread's document's place in the project; threads of documents not in the project
        /// come last.
        /// </summary>
        public static int GetOrderNumberByProjectDocuments(this CommentThread thread, IProject project)
        {
            var documents = EdpHelper.GetProjectDocumentsOrdered(project?.DM_ManagedProjectGUID());
            return documents != null && documents.TryGetFor(thread, out var info) ? info.DocumentOrder : int.MaxValue;
        }

        public static DateTime GetLastReplyCreatedAt(this CommentThread thread)
        {
            return thread.Comments.Select(comment => comment.CreatedAt).DefaultIfEmpty(thread.CreatedAt).Max();
        }
    }
}
