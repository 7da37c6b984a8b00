// Stand-in for the part search views' ExceptionHelper: shows an error to the user.
using System;

namespace Melnotro.Edp.PartSearch.Views.Common.Infrastructure
{
    public static class ExceptionHelper
    {
        public static void ShowException(Exception exception) => Melnotro.Controls.Wpf.MessageBox.ShowError(exception.Message, "Error");
    }
}
