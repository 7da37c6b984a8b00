using System;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.UI
{
    /// <summary>
    /// Display texts shared by the comment view models.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// "First Last" when either name is known, else the user name, else the e-mail address.
        /// </summary>
        public static string GetUserNameDisplayString(UserProfileInfo userInfo)
        {
            var fullName = $"{userInfo.FirstName} {userInfo.LastName}".Trim();
            if(!string.IsNullOrEmpty(fullName))
            {
                return fullName;
            }

            return string.IsNullOrEmpty(userInfo.UserName) ? userInfo.EmailAddress : userInfo.UserName;
        }

        /// <summary>
        /// How long ago, in the largest whole unit: "just now", "5 minutes ago", "2 days ago"; past a
        /// week the date itself.
        /// </summary>
        public static string CalculateDateTimeNowDeltaText(DateTime dateTime)
        {
            var delta = DateTime.Now - dateTime.ToLocalTime();
            if(delta.TotalMinutes < 1)
            {
                return "just now";
            }
            if(delta.TotalHours < 1)
            {
                return Ago((int)delta.TotalMinutes, "minute");
            }
            if(delta.TotalDays < 1)
            {
                return Ago((int)delta.TotalHours, "hour");
            }
            if(delta.TotalDays < 7)
            {
                return Ago((int)delta.TotalDays, "day");
            }
            return dateTime.ToLocalTime().ToShortDateString();
        }

        private static string Ago(int count, string unit)
        {
            return count == 1 ? $"1 {unit} ago" : $"{count} {unit}s ago";
        }
    }
}
