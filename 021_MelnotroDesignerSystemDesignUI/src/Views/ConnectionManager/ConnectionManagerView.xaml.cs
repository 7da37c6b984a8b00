/*
 * Code-behind for the connection manager view. It exports the address table to an xlsx file when a
 * SaveFileMessage arrives, copies the selected rows to the clipboard, refreshes the conflict panel
 * when a grid row is selected, rewrites ConnectionName display text through a converter, and sorts
 * WireId with an alphanumeric comparer.
 */
namespace Melnotro.Designer.SystemDesign.UI.Views.ConnectionManager
{
    using System.Windows;
    using System.Windows.Input;

    using Converters;
    using Messages;

    using Dxp.Classes;
    using global::Infrastructure.Messaging.Implementation;

    using DevExpress.Xpf.Grid;

    public partial class ConnectionManagerView
    {
        private readonly ConnectionNameConverter nameConverter;
        private readonly AlphaNumericComparator alphaNumericComparator = new AlphaNumericComparator();

        public ConnectionManagerView()
        {
            InitializeComponent();
            nameConverter = new ConnectionNameConverter();
            // Registered on the default messenger. If the table's view is not a TableView, the
            // message is ignored and nothing is exported.
            Messenger.Default.Register<SaveFileMessage>(this, message => (AddressTable.View as TableView)?.ExportToXlsx(message.FilePath));
        }

        private void OnCopyToClipboardClick(object sender, RoutedEventArgs e)
        {
            AddressTable.CopySelectedItemsToClipboard();
        }

        private void OnGridSelected(object sender, MouseButtonEventArgs e)
        {
            // Assigning the same DataContext again raises no change, so it is set to null first to
            // make the bindings under ConflictHost re-evaluate.
            var temp = ConflictHost.DataContext;
            ConflictHost.DataContext = null;
            ConflictHost.DataContext = temp;
        }

        private void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e?.Column?.FieldName == "ConnectionName")
            {
                // Only ConnectionName is rewritten, using the current UI culture. The text of
                // other columns is left unchanged.
                e.DisplayText = (string)nameConverter.Convert(e.DisplayText, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        private void AddressTable_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "WireId")
            {
                // Handled makes the grid use this comparison for WireId; every other column keeps
                // the grid's default sort.
                e.Result = this.alphaNumericComparator.Compare(e.Value1, e.Value2);
                e.Handled = true;
            }
        }
    }
}
