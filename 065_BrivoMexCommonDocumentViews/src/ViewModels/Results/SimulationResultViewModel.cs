/*
 * Row view model for one stored simulation result. It forwards display fields from the model and
 * turns its three commands and the lock toggle into repository calls, all of which receive the
 * same SimulationResult. It keeps no state of its own: IsLocked reads the model each time.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Results
{
    /// <summary>
    /// One stored result: show its charts, load the settings it ran with, lock or remove it.
    /// </summary>
    public class SimulationResultViewModel : NotifyPropertyChangedBase
    {
        private readonly IRepository repository;

        public SimulationResultViewModel(SimulationResult model, IRepository repository)
        {
            Model = model;
            this.repository = repository;
            ShowCommand = new SimpleCommand(() => repository.ShowResult(Model));
            LoadProfileCommand = new SimpleCommand(() => repository.LoadProfile(Model));
            // The second delegate is the can-execute test, so this command cannot remove a locked
            // result.
            RemoveCommand = new SimpleCommand(() => repository.RemoveResult(Model), () => !Model.IsLocked);
        }

        public SimulationResult Model { get; }

        public string Name => Model.Name;

        /// <summary>
        /// The user's description, else the analysis command the result ran with.
        /// </summary>
        public string Description => string.IsNullOrEmpty(Model.Description) ? Model.DefaultDescription : Model.Description;

        /// <summary>
        /// Shown in local time using the current culture's short date and short time pattern ("g").
        /// </summary>
        public string Date => Model.Date.LocalDateTime.ToString("g");

        public bool IsLocked
        {
            get => Model.IsLocked;
            set
            {
                if (Model.IsLocked != value)
                {
                    // The new value goes only to the repository, never to the model directly.
                    // After the notification, the getter reads Model.IsLocked again.
                    repository.LockResult(Model, value);
                    OnPropertyChanged();
                }
            }
        }

        public ICommand ShowCommand { get; }
        public ICommand LoadProfileCommand { get; }
        public ICommand RemoveCommand { get; }
    }
}
