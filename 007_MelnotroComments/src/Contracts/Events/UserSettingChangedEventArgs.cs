/*
 * Event data for one changed user setting, given as its name and string value, plus a flag telling
 * whether it is also to be saved on the server.
 */
using Melnotro.Comments.Contracts;
using System;

namespace Melnotro.Comments.Contracts.Events
{
	public class UserSettingChangedEventArgs : EventArgs
	{
		public UserSettingChangedEventArgs(string settingName, string value, bool saveOnServer)
		{
			this.SettingName = settingName;
			this.Value = value;
			this.SaveOnServer = saveOnServer;
		}

		public string SettingName { get; }
		public string Value { get; }
		public bool SaveOnServer { get; }
	}
}
