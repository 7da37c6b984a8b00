/*
 * Wraps a server project DTO for the open dialog. Some values are read straight from the DTO,
 * while display values, repository details and parameter views are properties assigned after
 * construction. The preview image loader and the copy-parameters command are created on first
 * read, so the projects provider is asked for the image only once a view reads PreviewImage. The
 * parameter-visibility flag lives in the supplied settings object, not in this instance.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using System.Collections;
using System.Collections.Generic;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.UI.Core;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    public class ProjectViewModel : ManagedEntityViewModel, IManagedProject
    {
        private readonly ProjectParametersUiSettings parametersUiSettings;
        private readonly IProjectsProvider projectsProvider;
        private string serverFolder;

        private PropertyLoader<BitmapImage> previewImage;
        private ICommand copyParametersCommand;

        internal ProjectViewModel(Project projectDto, ProjectParametersUiSettings parametersUiSettings, IProjectsProvider projectsProvider) : base(projectDto)
        {
            Dto = projectDto;
            this.parametersUiSettings = parametersUiSettings;
            this.projectsProvider = projectsProvider;
        }

        public ProjectType Type { get; internal set; }
        public string Description { get; internal set; }
        public string Author { get; internal set; }
        public string LastModifiedBy { get; internal set; }
        public string LocalPath { get; internal set; }
        public string HasLocalCopy { get; internal set; }
        public string RepositoryName { get; internal set; }
        public string RepositoryPath { get; internal set; }
        public string RepositoryFullPath { get; internal set; }

        public string ServerFolder
        {
            get => serverFolder;
            set => Set(ref serverFolder, value);
        }

        public bool IsVisibleParameters
        {
            // Reads and writes go to the settings object, so any view model sharing it sees the
            // same value. The equality check avoids a redundant PropertyChanged, which only this
            // instance raises.
            get => parametersUiSettings.IsVisibleParameters;
            set
            {
                if (parametersUiSettings.IsVisibleParameters == value)
                {
                    return;
                }
                parametersUiSettings.IsVisibleParameters = value;
                RaisePropertyChanged(nameof(IsVisibleParameters));
            }
        }

        public CollectionView ParametersGroupedView { get; internal set; }
        public List<FilesParameterViewModel> FilesParameters { get; internal set; }
        public string ImageSrc { get; internal set; }

        /// <summary>
        /// The loader is built once, around GetPreviewImageAsync.
        /// </summary>
        public PropertyLoader<BitmapImage> PreviewImage => previewImage
            ?? (previewImage = new PropertyLoader<BitmapImage>(GetPreviewImageAsync));

        public ICommand CopyParametersCommand => copyParametersCommand
            ?? (copyParametersCommand = new RelayCommand<IList>(CopyParametersToClipboard));

        internal Project Dto { get; }

        internal List<ProjectParameterViewModel> Parameters { get; set; }

        /// <summary>
        /// Example: Guid abc and repository r1 give
        /// ManagedProjectGUID=abc|ManagedRepositoryGUID=r1.
        /// </summary>
        internal string ParamsForExternalClone => $"ManagedProjectGUID={Guid}"
                                                  + $"|ManagedRepositoryGUID={Dto.REPOSITORYGUID}";

        public string RepositoryGuid => Dto?.REPOSITORYGUID;
        /// <summary>
        /// Replaces the base Name, which holds the HRID, with the DTO's NAME. The HRID stays
        /// available through ProjectHRID.
        /// </summary>
        public override string Name => Dto?.NAME;
        public string ProjectType => Dto?.PROJECTTYPE;
        public string ProjectHRID => Dto?.HRID;
        /// <summary>
        /// False when Dto is null.
        /// </summary>
        public bool CanDownload => Dto?.CanDownload ?? false;
        public bool IsSharedWithMe => false;


        private async Task<BitmapImage> GetPreviewImageAsync()
        {
            var imageData = await projectsProvider.GetPreviewImageAsync(Guid);
            return BitmapImageFromByteStreamConvertor.Convert(imageData);
        }

        private void CopyParametersToClipboard(IList selectedItems)
        {
            if (selectedItems == null)
            {
                throw new ArgumentNullException(nameof(selectedItems));
            }

            // Cast is lazy, so an item that is not a ProjectParameterViewModel throws
            // InvalidCastException during the Join below.
            var selectedParams = selectedItems.Cast<ProjectParameterViewModel>();

            // Each parameter becomes one line of its name, a tab and its value, and the lines are
            // joined by Environment.NewLine. Width 10 and Height 20 give two lines, Width-tab-10
            // and Height-tab-20. An empty selection puts an empty string on the clipboard.
            var paramsStringList = string.Join(Environment.NewLine, selectedParams.Select(param => param.Name + '\t' + param.Value));
            Clipboard.SetData(DataFormats.UnicodeText, paramsStringList);
        }
    }
}
