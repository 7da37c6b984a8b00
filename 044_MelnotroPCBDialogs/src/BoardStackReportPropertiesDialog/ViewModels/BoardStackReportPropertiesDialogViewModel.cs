/*
 * Loads the columns and the mils flag from the repository once, at construction. The user reorders
 * the in-memory columns with Up and Down. OK hands the current list and flag back to the
 * repository, then raises Saved so the view can close. Nothing is written to the repository unless
 * OK runs Save.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.Repositories;

namespace Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.ViewModels
{
    public class BoardStackReportPropertiesDialogViewModel : NotifyPropertyChangedBase
    {
        private readonly BoardStackReportPropertiesRepository repository;
        private BoardStackReportColumnViewModel selectedColumn;
        private bool unitsInMils;
        private ICommand upCommand;
        private ICommand downCommand;
        private ICommand okCommand;

        public BoardStackReportPropertiesDialogViewModel(BoardStackReportPropertiesRepository repository)
        {
            this.repository = repository;
            // Copies the repository's columns into an observable list, so each Move is reported to
            // the bound list.
            Columns = new ObservableCollection<BoardStackReportColumnViewModel>(repository.GetColumns());
            unitsInMils = repository.GetUnitsInMils();
        }

        public event EventHandler Saved;

        public ObservableCollection<BoardStackReportColumnViewModel> Columns { get; }

        public BoardStackReportColumnViewModel SelectedColumn
        {
            get { return selectedColumn; }
            set { Set(ref selectedColumn, value); }
        }

        public bool UnitsInMils
        {
            get { return unitsInMils; }
            set { Set(ref unitsInMils, value); }
        }

        public ICommand UpCommand
        {
            // Created on first read and then reused, so bindings always get the same command
            // instance.
            get { return upCommand ?? (upCommand = new SimpleCommand(() => MoveSelected(-1))); }
        }

        public ICommand DownCommand
        {
            get { return downCommand ?? (downCommand = new SimpleCommand(() => MoveSelected(1))); }
        }

        public ICommand OkCommand
        {
            get { return okCommand ?? (okCommand = new SimpleCommand(Save)); }
        }

        private void MoveSelected(int step)
        {
            var index = Columns.IndexOf(SelectedColumn);
            // Skips a move when nothing is selected (IndexOf gives -1) or when it would pass
            // either end. For example, Up on index 0 gives -1 and does nothing.
            if (index < 0 || index + step < 0 || index + step >= Columns.Count)
            {
                return;
            }

            Columns.Move(index, index + step);
        }

        private void Save()
        {
            // Saves before raising Saved, so the dialog closes only after the repository has the
            // new order.
            repository.Save(Columns, UnitsInMils);
            Saved?.Invoke(this, EventArgs.Empty);
        }
    }
}
