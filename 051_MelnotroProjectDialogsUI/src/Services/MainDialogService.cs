/*
 * Shows, hides and closes one modal window. The caller must assign Dialog before calling any other
 * member. Show reports success by whether Result is non-null, so Result has to be set while the
 * window is open.
 */
using System;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Controls.Wpf;
using Window = System.Windows.Window;

namespace Melnotro.ProjectDialogs.UI.Services
{
	public class MainDialogService : IMainDialogService
    {
        private readonly IDefaultsProvider defaultsProvider;
        private Melnotro.Controls.Wpf.Window dialog;

        public MainDialogService(IDefaultsProvider defaultsProvider)
        {
            this.defaultsProvider = defaultsProvider;
        }

        public object Dialog
        {
            get { return dialog; }
            // Throws InvalidCastException for any object that is not the control library's Window.
            set { dialog = (Melnotro.Controls.Wpf.Window)value; }
        }

        public object Result { get; set; }

        public virtual bool Show()
		{
			// In test mode the process writes a notice and exits with code 1 instead of blocking
			// on a modal window.
			if (defaultsProvider.GetInTestMode())
			{
				Console.WriteLine("ProjectDialogs - Running modal dialog");
                Environment.Exit(1);
			}
			
            ((Window)dialog).ShowDialog();

			// ShowDialog blocks until the window closes, so this checks Result only after the user
			// has finished with the dialog.
			return Result != null;
		}

		public void Close()
		{
            ((Window)dialog).Close();
		}

        public void Hide()
        {
            ((Window)dialog).Hide();
        }
    }
}
