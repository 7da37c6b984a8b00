using System;

namespace Melnotro.Edp.ComponentSearch.View.Services
{
    public static class CommandHelper
    {
        /// <summary>
        /// Runs a host command; a failure is shown to the user and counts as not run.
        /// </summary>
        public static bool RunCommand(Func<bool> command)
        {
            try
            {
                return command();
            }
            catch (Exception e)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(e.Message, "Error");
                return false;
            }
        }
    }
}
