/*
 * Shows a ResultTable in a ListView with a GridView. Each header cell becomes a column and each
 * table line becomes a row array of cell view models, with each column's cell template bound to
 * its position in that array. The component creates its own view model, but nothing is shown until
 * Init is given the view and a table. Mouse events go from the code-behind to the cell view model,
 * which calls back into the table view model: a header click sorts by that column, with Shift
 * passed as the incremental flag, and a row double-click navigates to or zooms on the row's link
 * point.
 */
using PDNAnalyzer.Data.Misc;
using PDNAnalyzer.WPF.ViewModel;
using PDNAnalyzer.WPF.ViewModel.ResultTables;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PDNAnalyzer.WPF.ElementControl.ResultTableComponent
{
    /// <summary>
    /// Caches the two cell templates found on the first call; later calls return the cached
    /// template and ignore the element passed in. FindResource throws if the key cannot be found
    /// from that element.
    /// </summary>
    public static class Resources
    {
        static DataTemplate resultTableHeaderCellDataTemplate;
        static DataTemplate resultTableCellDataTemplate;
        public static DataTemplate ResultTableHeaderCellDataTemplate(FrameworkElement element)
        {
            if(resultTableHeaderCellDataTemplate==null)
            {
                resultTableHeaderCellDataTemplate = (DataTemplate)element.FindResource("HeaderCellDataTemplate");
            }
            return resultTableHeaderCellDataTemplate;
        }
        public static DataTemplate ResultTableCellDataTemplate(FrameworkElement element)
        {
            if (resultTableCellDataTemplate == null)
            {
                resultTableCellDataTemplate = (DataTemplate)element.FindResource("CellDataTemplate");
            }
            return resultTableCellDataTemplate;
        }
    }

    public partial class ResultTableComponentCell : UserControl
    {
        public ResultTableComponentCell()
        {
            InitializeComponent();
        }
    }

    public partial class ResultTableComponent : UserControl
    {
        public ResultTableComponent()
        {
            InitializeComponent();
            // The view model stays empty until its Init is called with this control and a table.
            this.DataContext = new ResultTableComponentViewModel();
        }
        void ContentCellMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((sender as FrameworkElement).DataContext as ResultTableComponentCellViewModel).OnContentCellMouseDown();
        }
        /// <summary>
        /// A row's DataContext is the whole cell array, and its first cell identifies the line to
        /// navigate from.
        /// </summary>
        void CellMouseDoubleClick(object sender,MouseButtonEventArgs e)
        {
            ((sender as FrameworkElement).DataContext as ResultTableComponentCellViewModel[])[0].OnLineDoubleClick();
        }

        void HeaderCellMouseDown(object sender, MouseButtonEventArgs e)
        {
            var dataContext = (sender as FrameworkElement).DataContext;
            // Either Shift key counts and is passed on as the incremental sorting flag.
            bool shiftPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            (dataContext as ResultTableComponentCellViewModel).OnHeaderCellMouseDown(shiftPressed);
        }
    }

    /// <summary>
    /// Per-cell view model used for both column headers and content cells; the three callbacks stay
    /// no-ops until Init replaces them.
    /// </summary>
    public class ResultTableComponentCellViewModel : ViewModelBase
    {

        string text = "";
        string prefix;
        FontWeight fontWeight;
        Brush backgroundBrush;
        ResultTableComponentViewModel parentDataContext;

        Action<ResultTable.Cell> onClickAction = new Action<ResultTable.Cell>(cell => { });
        Action<ResultTable.Cell, bool> onHeaderClickAction = new Action<ResultTable.Cell, bool>((cell, shiftPressed) => { });

        Action<ResultTable.Cell> onDoubleClickAction = new Action<ResultTable.Cell>(cell => { });

        public string Text
        {
            get { return text; }
            set
            {
                SetProperty(ref text, value);
            }
        }
        public string Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                SetProperty(ref prefix, value);
            }
        }
        public FontWeight FontWeight
        {
            get
            {
                return fontWeight;
            }
        }
        public Brush BackgroundBrush
        {
            get
            {
                return backgroundBrush;
            }
        }
        public ResultTable.Cell Cell { get; private set; }

        /// <summary>
        /// Called right after construction: text, emphasis and callbacks all come from here.
        /// FontWeight and BackgroundBrush have no setters or change notification, so they are
        /// settled before binding.
        /// </summary>
        public void Init(ResultTableComponentViewModel parentDataContext, ResultTable.Cell cell, Action<ResultTable.Cell> onClickAction, Action<ResultTable.Cell, bool> onHeaderClickAction, Action<ResultTable.Cell> onDoubleClickAction)
        {
            this.parentDataContext = parentDataContext;
            Cell = cell;
            Text = Cell.GetValue(ResultTable.FormatingContext.WPF);
            var cellColors = ResultTable.ColorTag.ExtractColors(Cell.GetTags<ResultTable.ColorTag>());

            // Only a Red first color tag highlights the cell, with bold text on an opaque dark red
            // background. No tags or any other first color give normal weight and a fully
            // transparent brush.
            if (cellColors.Count == 0 || cellColors[0] != ResultTable.ColorTag.ColorType.Red)
            {
                fontWeight = FontWeights.Normal;
                backgroundBrush = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            }
            else
            {
                fontWeight = FontWeights.Bold;
                backgroundBrush = new SolidColorBrush(Color.FromArgb(255, 200, 0, 0));
            }
            // Sort arrows are filled in later by UpdateHeader.
            Prefix = "";

            this.onClickAction = onClickAction;
            this.onHeaderClickAction = onHeaderClickAction;
            this.onDoubleClickAction = onDoubleClickAction;
            OnPropertyChanged(nameof(Text));
        }

        public void OnContentCellMouseDown()
        {

            onClickAction(Cell);
        }
        public void OnHeaderCellMouseDown(bool shiftPressed)
        {
            onHeaderClickAction(Cell, shiftPressed);
        }


        public void OnLineDoubleClick()
        {
            onDoubleClickAction(Cell);
        }
    }



    public class ResultTableComponentViewModel:ViewModelBase
    {
        public ResultTableComponent OwnView
        {
            get;
            private set;
        }

        public ResultTable Table
        {
            get;
            private set;
        }
        public ObservableCollection<ResultTableComponentCellViewModel[]> CellsArray
        {
            get;
            private set;
        }

        /// <summary>
        /// The header is a cell view model shown with the header template. Content uses a
        /// ContentControl bound to "[index]" of the row array, so column 2 shows row[2]. This
        /// relies on every line keeping its cells in the header's order.
        /// </summary>
        private GridViewColumn GetColumn(ResultTable.Cell cell, int index)
        {
            GridViewColumn result = new GridViewColumn
            {
                Header = GetCellView(cell),
                HeaderTemplate = Resources.ResultTableHeaderCellDataTemplate(OwnView)
            };
            Binding contentBinding = new Binding(string.Format("[{0}]", index));
            contentBinding.Mode = BindingMode.OneWay;
            System.Windows.FrameworkElementFactory cellFactory = new System.Windows.FrameworkElementFactory(typeof(ContentControl));
            cellFactory.SetValue(ContentControl.ContentTemplateProperty, Resources.ResultTableCellDataTemplate(OwnView));
            cellFactory.SetValue(ContentControl.HorizontalAlignmentProperty,HorizontalAlignment.Stretch);
            cellFactory.SetBinding(ContentControl.ContentProperty, contentBinding);

            DataTemplate template = new DataTemplate();
            template.VisualTree = cellFactory;
            result.CellTemplate = template;

            return result;
        }
        /// <summary>
        /// FillTable uses OwnView, Table and CellsArray, so they must be set first, and
        /// UpdateHeader reads the columns that FillTable creates.
        /// </summary>
        public void Init(ResultTableComponent ownView, ResultTable table)
        {
            OwnView = ownView;
            Table = table;
            CellsArray = new ObservableCollection<ResultTableComponentCellViewModel[]>();
            FillTable();
            UpdateHeader();
        }
        private void FillTable()
        {
            // ItemsSource is detached first because WPF rejects Items.Clear while an ItemsSource
            // is set; rows are rebuilt, then the collection is reattached.
            OwnView.OwnListView.ItemsSource = null;
            UpdateCellsArray();
            OwnView.OwnListView.Items.Clear();
            OwnView.OwnListView.ItemsSource = CellsArray;
            (OwnView.OwnListView.View as GridView).Columns.Clear();
            int columnIndex = 0;
            // columnIndex follows each header cell's position, so the column bindings line up with
            // the row arrays.
            foreach (var cell in Table.Header.Cells)
            {
                var column=GetColumn(cell,columnIndex);
                columnIndex++;
                (OwnView.OwnListView.View as GridView).Columns.Add(column);
            }
        }
        private ResultTableComponentCellViewModel GetCellView(ResultTable.Cell cell)
        {
            var result = new ResultTableComponentCellViewModel();
            result.Init(this, cell, OnCellClick, OnHeaderCellClick, OnCellDoubleclick);
            return result;
        }

        private void OnHeaderCellClick(ResultTable.Cell cell, bool shiftPressed)
        {
            int x, y;
            // Only the column matters for sorting, so y is ignored.
            if (FindCellPosition(cell, out x, out y))
            {
                SortColumn(x, shiftPressed);
            }
        }

        private void OnCellClick(ResultTable.Cell cell)
        {
            
        }
        /// <summary>
        /// Rows with no line or no link point are ignored. With the overlay enabled, it navigates
        /// to the linked object. Otherwise it zooms on a square reaching 2e6 on each side of the
        /// point; for example, (10e6, 4e6) gives (8e6, 2e6) to (12e6, 6e6).
        /// </summary>
        private void OnCellDoubleclick(ResultTable.Cell firstLineCell)
        {
            var line = Table.FindLineByCell(firstLineCell);
            if(line==null)
            {
                return;
            }
            var linkPoint = line.GetLinkPoint();
            if (null == linkPoint)
            {
                return;
            }

            if (Table.Simulator.Settings.Visualisation.CurrentOverlayMode == PDNAnalyzer.Data.Settings.VisualisationSettings.OverlayMode.Enabled)
            {
                ResultTableNavigateToBoardComponent.NavigateToResultComponent(Table.Simulator, linkPoint.TargetObject);
            }
            else
            {
                Table.Simulator.Board.GraphicalView_ZoomOnRect((int)(linkPoint.CoordsX - 2e6), (int)(linkPoint.CoordsY - 2e6), (int)(linkPoint.CoordsX + 2e6), (int)(linkPoint.CoordsY + 2e6));
            }
        }
        /// <summary>
        /// The header is row 0 and lines are counted from 1, so a cell at index 3 of the second
        /// line gives y = 2, x = 3. If the cell is nowhere, it returns false with x = -1 and y
        /// equal to the line count.
        /// </summary>
        private bool FindCellPosition(ResultTable.Cell cell, out int x, out int y)
        {
            y = 0;
            x = Table.Header.FindCellIndex(cell);
            if (-1 != x)
            {
                return true;
            }
            foreach (var line in Table.Lines)
            {
                y++;
                x = line.FindCellIndex(cell);
                if (-1 != x)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces every row with fresh cell view models; CellsArray is observable, so the list
        /// updates without resetting ItemsSource. Each row array is as long as that line's cell
        /// list.
        /// </summary>
        private void UpdateCellsArray()
        {
            CellsArray.Clear();
            foreach (var line in Table.Lines)
            {
                var linesViewArray = new ResultTableComponentCellViewModel[line.Cells.Count];
                for (int x = 0; x < line.Cells.Count; x++)
                {
                    linesViewArray[x] = GetCellView(line.Cells[x]);
                }
                CellsArray.Add(linesViewArray);
            }
        }

        /// <summary>
        /// Maps each column back to its header cell index and shows ▼ for Ascending and ▲ for
        /// Descending. No sort task or Undefined clears the arrow, and any other direction leaves
        /// the previous prefix.
        /// </summary>
        private void UpdateHeader()
        {
            foreach (var item in (OwnView.OwnListView.View as GridView).Columns)
            {
                var headerCell = item.Header as ResultTableComponentCellViewModel;
                int index = Table.Header.FindCellIndex(headerCell.Cell);
                var sorting = Table.Header.Sotring.FindTaskByColumn(index);
                if(null==sorting)
                {
                    headerCell.Prefix = "";
                    continue;
                }
                switch (sorting.Direction)
                {
                    case ResultTableSotringController.Direction.Undefined:
                        headerCell.Prefix = "";
                        break;
                    case ResultTableSotringController.Direction.Ascending:
                        headerCell.Prefix = "▼";
                        break;
                    case ResultTableSotringController.Direction.Descending:
                        headerCell.Prefix = "▲";
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// After the table sorts, rows are rebuilt from its lines and arrows refreshed, while the
        /// columns themselves are kept.
        /// </summary>
        private void SortColumn(int x, bool incrementalSorting)
        {
            Table.SortByColumn(x, incrementalSorting);
            UpdateCellsArray();
            UpdateHeader();
        }
    }
}
