/*
 * Declares the WPF application class with an empty constructor.
 */
using System.Windows;

namespace Melnotro.Portal
{
    public class App : Application
    {
        public App()
        {
        }
    }
}
