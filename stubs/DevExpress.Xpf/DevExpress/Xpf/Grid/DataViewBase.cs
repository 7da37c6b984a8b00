// Stand-in for DevExpress.Xpf.Grid.DataViewBase: a grid view over its data control.
using System.ComponentModel;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    public class DataViewBase : Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public DataControlBase DataControl { get; set; }

        public int FocusedRowHandle { get; set; }

        public System.Windows.Controls.ScrollBarVisibility VerticalScrollbarVisibility { get; set; }

        public System.Windows.Controls.ScrollContentPresenter ScrollContentPresenter { get; set; }

        public DevExpress.Xpf.Editors.BaseEdit ActiveEditor { get; set; }

        /// <summary>Opens the focused cell's editor; the stand-in view draws none.</summary>
        public void ShowEditor()
        {
        }

        public void ShowEditor(bool selectAll) => ShowEditor();

        /// <summary>Validates and commits the active editor's value; cells here are edited in place, so there is none pending.</summary>
        public void ValidateEditor()
        {
        }

        public void CommitEditing()
        {
        }

        /// <summary>Drops the focused row's pending edit; cells here are edited in place, so there is none pending.</summary>
        public void CancelRowEdit()
        {
        }

        /// <summary>Commits the active editor's value; cells here are edited in place, so there is none pending.</summary>
        public void PostEditor()
        {
        }

        public void ScrollIntoView(object item)
        {
            DataControl.CurrentItem = item;
        }

        protected void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public System.Collections.Generic.IList<ColumnBase> VisibleColumns { get; private set; }

        protected virtual void SetVisibleColumns(System.Collections.Generic.IList<ColumnBase> columns) => VisibleColumns = columns;

        protected virtual DataViewBehavior CreateViewBehavior() => new DataViewBehavior();

        protected virtual void UpdateRows()
        {
        }

        protected virtual IDropTarget CreateEmptyBandDropTarget() => new RemoveBandDropTarget();
    }
}
