/*
 * Holds a user's comment filter and notification settings. Every property set raises
 * UserSettingChanged with a setting key and a string value, even when the value is unchanged.
 * Booleans are sent as "0" or "1", the notification filter as its integer and the user filter as
 * "filter:id". SuppressRaiseEvent stops every event while still letting values be stored.
 */
using Melnotro.Comments.Contracts.Events;
using System;
using System.Diagnostics;

namespace Melnotro.Comments.Contracts.Model
{
    [DebuggerDisplay("UserFrom={UserFrom}, Notifications={NotificationFrom}")]
    public class UserSettings
    {
        /// <summary>
        /// userFrom starts at the enum's default value. The other filters start from explicit
        /// values: unresolved only, my notifications and filtering enabled.
        /// </summary>
        private UsersFilter userFrom;
        private bool unresolvedOnly = true;
        private NotificationsFilter notificationsFrom = NotificationsFilter.my;
        private bool isFilterEnabled = true;

        public UsersFilter UserFrom
        {
            get { return userFrom; }

            set
            {
                userFrom = value;
                RaiseUserFromChanged();
            }
        }

        private string userFromID;

        public string UserFromID
        {
            get { return userFromID; }
            set
            {
                userFromID = value;
                // An id set while the filter is not "from" is cleared again straight away, so it
                // never sticks.
                RaiseUserFromChanged();
            }
        }

        /// <summary>
        /// Clears the id whenever the filter is not "from", so an id only lives together with that
        /// filter. For example, UserFrom=from with UserFromID "u1" sends "from:u1". Switching to
        /// another filter X then sends "X:" and the id is gone.
        /// </summary>
        private void RaiseUserFromChanged()
        {
            if (userFrom != UsersFilter.from)
            {
                userFromID = string.Empty;
            }

            RaiseUserSettingChanged("UserFrom", string.Format("{0}:{1}", userFrom, userFromID), true);
        }

        private bool currentDocumentOnly;

        public bool CurrentDocumentOnly
        {
            get { return currentDocumentOnly; }
            set
            {
                currentDocumentOnly = value;
                // Convert.ToInt32 turns true into "1" and false into "0".
                RaiseUserSettingChanged("CurrentDocumentOnly", Convert.ToInt32(value).ToString(), true);
            }
        }

        public bool UnresolvedOnly
        {
            get { return unresolvedOnly; }
            set
            {
                unresolvedOnly = value;
                RaiseUserSettingChanged("UnresolvedOnly", Convert.ToInt32(value).ToString(), true);
            }
        }

        /// <summary>
        /// When true, the setters still store their value but raise no event.
        /// </summary>
        public bool SuppressRaiseEvent { get; set; }

        public NotificationsFilter NotificationFrom
        {
            get { return notificationsFrom; }
            set
            {
                notificationsFrom = value;
                // Sent under the key NotificationType rather than the property name, as the enum's
                // integer value.
                RaiseUserSettingChanged("NotificationType", ((int) value).ToString(), true);
            }
        }

        public bool IsFilterEnabled
        {
            get { return isFilterEnabled; }
            set
            {
                isFilterEnabled = value;
                // The key here is FilterEnabled, which also differs from the property name.
                RaiseUserSettingChanged("FilterEnabled", Convert.ToInt32(value).ToString(), true);
            }
        }

        /// <summary>
        /// Starts true, so comments are shown on the document until switched off.
        /// </summary>
        private bool showCommentsOnDocument = true;

        public bool ShowCommentsOnDocument
        {
            get { return showCommentsOnDocument; }
            set
            {
                showCommentsOnDocument = value;
                RaiseUserSettingChanged("ShowCommentsOnDocument", Convert.ToInt32(value).ToString(), true);
            }
        }

        private bool tasksOnly;

        public bool TasksOnly
        {
            get { return tasksOnly; }
            set
            {
                tasksOnly = value;
                RaiseUserSettingChanged("TasksOnly", Convert.ToInt32(value).ToString(), true);
            }
        }

        public event EventHandler<UserSettingChangedEventArgs> UserSettingChanged;

        /// <summary>
        /// Every setter here passes true for saveOnServer, the same as the default.
        /// </summary>
        private void RaiseUserSettingChanged(string setting, string value, bool saveOnServer = true)
        {
            if (SuppressRaiseEvent)
            {
                return;
            }

            // The null-conditional call means that with no subscribers a set only stores the
            // value.
            UserSettingChanged?.Invoke(this, new UserSettingChangedEventArgs(setting, value, saveOnServer));
        }
    }
}
