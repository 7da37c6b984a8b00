using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Melnotro.Controls.Wpf;
using RT_PCB3DMovieMakerInterface;

namespace Melnotro.PCB.DocumentViews.ViewModels
{
    /// <summary>
    /// View model of the 3D movies panel: the board's movies and the key frames of the selected one.
    /// </summary>
    internal class Pcb3DMoviesNavigatorPanelViewModel : NotifyPropertyChangedBase
    {
        private readonly IPCB_3DMovieManager movieManager;

        private IPCB_3DMovie selectedMovie;

        public Pcb3DMoviesNavigatorPanelViewModel(IPCB_3DMovieManager movieManager)
        {
            this.movieManager = movieManager;
        }

        public ObservableCollection<IPCB_3DMovie> Movies { get; } = new ObservableCollection<IPCB_3DMovie>();

        public ObservableCollection<IPCB_3DKeyFrame> KeyFrames { get; } = new ObservableCollection<IPCB_3DKeyFrame>();

        public IPCB_3DMovie SelectedMovie
        {
            get => selectedMovie;
            set => SetAndRun(ref selectedMovie, value, LoadKeyFrames);
        }

        /// <summary>
        /// Reads the movies again on each load and selects the first one.
        /// </summary>
        public void Initialize(object sender, RoutedEventArgs e)
        {
            Movies.Clear();
            for (var i = 0; i < movieManager.GetMovieCount(); i++)
            {
                Movies.Add(movieManager.GetMovie(i));
            }

            SelectedMovie = Movies.FirstOrDefault();
            LoadKeyFrames();
        }

        private void LoadKeyFrames()
        {
            KeyFrames.Clear();
            for (var i = 0; i < (selectedMovie?.GetKeyFrameCount() ?? 0); i++)
            {
                KeyFrames.Add(selectedMovie.GetKeyFrame(i));
            }
        }
    }
}
