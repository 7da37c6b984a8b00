/*
 * Event data raised when a filter setting changes, carrying the complete UserSettings object plus
 * the name of the one setting that changed.
 */
using System;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.Contracts.Events
{
    public class FilterChangedEventArgs : EventArgs
	{
        public FilterChangedEventArgs(UserSettings settings, string settingNameChanged)
        {
            this.Settings = settings;
            this.SettingNameChanged = settingNameChanged;
        }

        public UserSettings Settings { get; }
        public string SettingNameChanged { get; }
    }
}
