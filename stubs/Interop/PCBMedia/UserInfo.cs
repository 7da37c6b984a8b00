// Stand-in for the host's interop interface PCBMedia.UserInfo: the signed-in user's licensed features.
namespace PCBMedia
{
    public interface UserInfo
    {
        bool FeatureAllowed(string featureName);
    }
}
