// Stand-in for the host SDK's EDP.OptionsForm: an options page the host shows in its preferences; the host reaches the page's settings through its data manager.
namespace EDP
{
    public abstract class OptionsForm : System.Windows.Forms.UserControl
    {
        private IOptionsFormDataManager dataManager;

        public IOptionsFormDataManager DataManager => dataManager ??= CreateDataManager();

        protected abstract IOptionsFormDataManager CreateDataManager();
    }
}
