// Stand-in for the host's interop call IExternalForm.GetBounds: where the form's window is and how big, in pixels
// (a form that is no Windows Forms control keeps what it is given).
namespace RT_ClientServerInterface
{
    public static class ExternalFormExtensions
    {
        public static void GetBounds(this IExternalForm form, ref int x, ref int y, ref int width, ref int height)
        {
            if (form is System.Windows.Forms.Control control)
            {
                x = control.Left;
                y = control.Top;
                width = control.Width;
                height = control.Height;
            }
        }
    }
}
