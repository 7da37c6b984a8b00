using RT_ClientServerInterface;

namespace Melnotro.WebAppHost75.Forms
{
    /// <summary>
    /// The header above a browser scene: the scene's caption and name.
    /// </summary>
    public class BrowserSceneHeaderExternalForm : IExternalForm
    {
        public BrowserSceneHeaderExternalForm(string sceneCaption, string sceneName)
        {
            SceneCaption = sceneCaption;
            SceneName = sceneName;
        }

        public string SceneCaption { get; }

        public string SceneName { get; }

        public string GetCaption()
        {
            return SceneCaption;
        }

        /// <summary>The host draws the header from its caption: it has no window of its own to give or to focus.</summary>
        public System.IntPtr GetHandle() => System.IntPtr.Zero;

        public void SetFocus()
        {
        }
    }
}
