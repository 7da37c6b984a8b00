namespace Melnotro.Comments.DataProvider.Serialization.JSONs.UserSetting
{
    /// <summary>
    /// The value of the UserFrom setting: the users filter and the chosen user.
    /// </summary>
    internal class JSONUserSettingValueUserFrom
    {
        public string Id { get; set; }

        public string UserId { get; set; }
    }
}
