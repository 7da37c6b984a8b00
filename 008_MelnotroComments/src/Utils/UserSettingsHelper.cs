/*
 * Converts comment user settings between name/value strings and setting DTOs. GetUserSettingDto
 * builds a DTO for one known setting name, serializing UserFrom as JSON and passing the others
 * through. ApplyUserSettings writes a batch of DTOs onto a UserSettings object with its events
 * suppressed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.DataProvider.Serialization.JSONs.UserSetting;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;

namespace Melnotro.Comments.Utils
{
    internal static class UserSettingsHelper
    {

        public static DTOUserSetting GetUserSettingDto(string settingName, string settingValue)
        {
            var userSetting = new DTOUserSetting { Name = settingName };
            // Names not listed here return null instead of a DTO.
            switch (settingName)
            {
                case nameof(UserSettings.UserFrom):
                    // UserFrom arrives as two colon-separated parts: X:Y gives Id X and UserId Y;
                    // parts after the second are ignored, and a value without a colon throws an
                    // index error.
                    string[] valueSplitted = settingValue.Split(':');
                    JSONUserSettingValueUserFrom toSerialize = new JSONUserSettingValueUserFrom()
                    {
                        Id = valueSplitted[0],
                        UserId = valueSplitted[1]
                    };
                    userSetting.Value = JsonConvert.SerializeObject(toSerialize);
                    break;
                case UserSettingsNames.NotificationType:
                case nameof(UserSettings.UnresolvedOnly):
                case nameof(UserSettings.CurrentDocumentOnly):
                case nameof(UserSettings.ShowCommentsOnDocument):
                case "FilterEnabled":
                case nameof(UserSettings.TasksOnly):
                    // These settings are stored as their raw string.
                    userSetting.Value = settingValue;
                    break;
                default:
                    return null;
            }

            return userSetting;
        }

        internal static void ApplyUserSettings(UserSettings settings, IEnumerable<DTOUserSetting> settingsDtos)
        {
            // Suppress events to avoid unnecessary PATCH queries
            settings.SuppressRaiseEvent = true;
            foreach (var dto in settingsDtos)
            {
                // Names not handled below are ignored.
                switch (dto.Name)
                {
                    case nameof(UserSettings.UserFrom):
                        var deserialized = JsonConvert.DeserializeObject<JSONUserSettingValueUserFrom>(dto.Value);
                        // Enum.TryParse accepts a member name or a number; anything else falls
                        // back to the zero value.
                        settings.UserFrom = Enum.TryParse<UsersFilter>(deserialized.Id, out var r) ? r : 0;
                        settings.UserFromID = deserialized.UserId;
                        break;
                    case nameof(UserSettings.ShowCommentsOnDocument):
                        settings.ShowCommentsOnDocument = dto.Value != "0"; // Note: Sent 1 or 0
                        break;
                    case nameof(UserSettings.UnresolvedOnly):
                        settings.UnresolvedOnly = dto.Value != "0"; // Note: Sent 1 or 0
                        break;
                    case nameof(UserSettings.CurrentDocumentOnly):
                        // Unlike the != "0" checks above, only the exact string 1 turns this on;
                        // for example, true gives false here but true for UnresolvedOnly.
                        settings.CurrentDocumentOnly = dto.Value == "1";
                        break;
                    case UserSettingsNames.NotificationType:
                        // An unparseable value falls back to all rather than the zero value.
                        settings.NotificationFrom = Enum.TryParse<NotificationsFilter>(dto.Value, out var r2) ? r2 : NotificationsFilter.all;
                        break;
                    case "FilterEnabled":
                        settings.IsFilterEnabled = dto.Value != "0"; // Note: Sent 1 or 0
                        break;
                    case nameof(UserSettings.TasksOnly):
                        settings.TasksOnly = dto.Value == "1";
                        break;
                }
            }

            // Events are turned back on only after every DTO has been applied.
            settings.SuppressRaiseEvent = false;
        }
    }
}
