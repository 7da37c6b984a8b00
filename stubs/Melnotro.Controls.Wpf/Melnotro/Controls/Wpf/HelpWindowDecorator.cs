// Stand-in for the host's Melnotro.Controls.Wpf.HelpWindowDecorator: gives a window its help topic.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public class HelpWindowDecorator
    {
        private readonly string helpKey;

        public HelpWindowDecorator(string helpKey)
        {
            this.helpKey = helpKey;
        }

        public void ApplyTo(Window window) => Help.SetName(window, helpKey);
    }
}
