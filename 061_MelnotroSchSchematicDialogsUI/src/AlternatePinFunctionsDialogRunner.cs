/*
 * Opens the alternate pin functions dialog for a pin, placed at the mouse cursor. One view model
 * is resolved from the container at construction and reused by every Run call. Each call
 * re-initialises it with the new pin and binds it to a new dialog window.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Autofac;

namespace Melnotro.Sch.SchematicDialogs.UI
{
    using Views.AlternatePinFunctions;
    using ViewModels.AlternatePinFunctions;

    public class AlternatePinFunctionsDialogRunner
    {
        private readonly IContainer container;
        private readonly AlternatePinFunctionsViewModel dialogViewModel;

        public AlternatePinFunctionsDialogRunner(IContainer container)
        {
            this.container = container;
            dialogViewModel = container.Resolve<AlternatePinFunctionsViewModel>();
        }

        public bool Run(SCHInterfaces.ISchPin schPin)
        {
            dialogViewModel.Init(schPin);
            var offset = GetWindowPosition();
            var dialog = new AlternatePinFunctionsDialog
            {
                SnapsToDevicePixels = true,
                DataContext = dialogViewModel,
                Left = offset.X,
                Top = offset.Y
            };

            // Show does not block, so Run returns before the user makes any choice.
            dialog.Show();

            return true;
        }

        private Point GetWindowPosition()
        {
            // The cursor position is in physical screen pixels, while WPF Left and Top use
            // 96-per-inch units, so the point is scaled by 96/dpi. At 144 dpi, a cursor at (1500,
            // 900) becomes (1000, 600). The DPI values are read by reflection from non-public
            // SystemParameters properties, and if either property is absent the unscaled pixel
            // point is used.
            var p = new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            var dpiX = typeof(SystemParameters).GetProperty("DpiX", BindingFlags.NonPublic | BindingFlags.Static);
            var dpiY = typeof(SystemParameters).GetProperty("Dpi", BindingFlags.NonPublic | BindingFlags.Static);

            if (dpiX is null || dpiY is null)
            {
                return p;
            }

            var dpiPointX = (int)dpiX.GetValue(null);
            var dpiPointY = (int)dpiY.GetValue(null);
            var matrix = Matrix.Identity;

            matrix.Scale(96d / dpiPointX, 96d / dpiPointY);

            return matrix.Transform(p);
        }
    }
}
