// Stand-in for the host's Melnotro.Controls.Wpf.SharedResourceDictionary: a resource dictionary.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public class SharedResourceDictionary : ResourceDictionary
    {
    }
}
