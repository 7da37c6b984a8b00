/*
 * Backs the export settings dialog. It seeds the form from a stored ConfigurationModelMelnotro,
 * fills the catalog and BOM template choices from SelsaRixWebService, and writes the edited values
 * back through the configuration store on OK. The constructor runs in a fixed order: it creates
 * the commands, seeds the selections from configuration, then fetches the catalog and template
 * lists and matches those selections against them. Setting a bindable property raises
 * PropertyChanged, and choosing a catalog also rebuilds WarningText from the message template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using GalroZo.UI.Commands;
using SelsaRix;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.UI;
using SelsaRix.UI.Forms;
using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Models;
using SelsaRix.GarmeTia.Models.SelsaRixGraph;
using Button = System.Windows.Controls.Button;

namespace GalroZo.UI.ViewModels
{
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        private readonly Window _window;
        private readonly ConfigurationStore<ConfigurationModelMelnotro> _configurationStore;
        private readonly ConfigurationModelMelnotro _configuration;
        private readonly SelsaRixWebService _api;
        private List<NameValuePair<string>> _catalogs;
        private NameValuePair<string> _selectedCatalog;
        private List<TemplateWrapper> _template;
        private TemplateWrapper _selectedBomTemplate;
        private string _selectedPartNumberProperty;
        private readonly IEnumerable<string> _properties;
        /// <summary>
        /// Format string whose {0} receives the selected catalog's name when WarningText is built.
        /// </summary>
        private string _messageTemplate;
        private string _warningText;

        #region Properties

        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand ExpandCatalogsCommand { get; private set; }
        public ICommand ExpandBomTemplateCommand { get; private set; }

        public ICommand UseCategoriesCommand { get; private set; }


        public List<NameValuePair<string>> Catalogs
        {
            get => _catalogs;
            set
            {
                _catalogs = value;
                OnPropertyChanged();
            }
        }

        public NameValuePair<string> SelectedCatalog
        {
            get => _selectedCatalog;
            set
            {
                _selectedCatalog = value;
                OnPropertyChanged();
                // Runs on every assignment, including the seeding in FillFormData and the
                // reselection in FillCatalogsCommand, so _messageTemplate must already be set; a
                // catalog named X with template "Export to {0}?" gives "Export to X?".
                WarningText = string.Format(_messageTemplate, value.Name);
            }
        }

        public List<TemplateWrapper> Templates
        {
            get => _template;
            set
            {
                _template = value;
                OnPropertyChanged();
            }
        }

        public TemplateWrapper SelectedBomTemplate
        {
            get => _selectedBomTemplate;
            set
            {
                _selectedBomTemplate = value;
                OnPropertyChanged();
            }
        }

        public List<string> Properties { get; set; }

        public string SelectedPartNumberProperty
        {
            get => _selectedPartNumberProperty;
            set
            {
                _selectedPartNumberProperty = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// IncludeLibRef and UseCategories are plain auto-properties and raise no PropertyChanged
        /// when set in code.
        /// </summary>
        public bool IncludeLibRef { get; set; }

        public bool UseCategories { get; set; }


        public string WarningText
        {
            get => _warningText;
            private set
            {
                _warningText = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public MainWindowViewModel(Window window, ConfigurationStore<ConfigurationModelMelnotro> melnotroConfig, IEnumerable<string> properties, string message)
        {
            _window = window;
            _configurationStore = melnotroConfig;
            _configuration = melnotroConfig.GetConfiguration();
            _properties = properties;
            // Assigned before FillFormData, because seeding SelectedCatalog formats this template.
            _messageTemplate = message;
            _api = new SelsaRixWebService(_configuration);

            InitCommands();

            // Seeds the selections from configuration first; the two fill steps below read these
            // current selections to find them again in the freshly fetched lists.
            FillFormData();

            FillCatalogsCommand();

            FillTemplatesCommand();
        }

        private void FillFormData()
        {
            Properties = _properties.ToList();
            SelectedPartNumberProperty = _configuration.PartNumberProperty;
            IncludeLibRef = _configuration.IncludeLibRef;
            UseCategories = _configuration.UseCategories;
            SelectedCatalog = _configuration.SelsaRixCatalog;
            // The stored template is a name/value pair whose Value holds the template Id, matching
            // how SaveFormData writes it back.
            SelectedBomTemplate = new TemplateWrapper(new SelsaRixTemplate
            {
                Name = _configuration.SelsaRixTemplate.Name,
                Id = _configuration.SelsaRixTemplate.Value
            });
        }

        private void InitCommands()
        {
            // The window's drop-down handlers run ExpandCatalogsCommand and
            // ExpandBomTemplateCommand, which reuse the same fill methods the constructor calls.
            OkCommand = new CustomCommand(SaveAndExit);
            CancelCommand = new CustomCommand(CloseWindow);
            ExpandCatalogsCommand = new CustomCommand(FillCatalogsCommand);
            ExpandBomTemplateCommand = new CustomCommand(FillTemplatesCommand);
            UseCategoriesCommand = new CustomCommand(OpenCategoriesDialog);
        }

        private bool SaveFormData()
        {
            // The in-memory configuration object is changed before the save is attempted, so it
            // keeps these values even if the save below fails.
            _configuration.IncludeLibRef = IncludeLibRef;
            _configuration.PartNumberProperty = SelectedPartNumberProperty;
            _configuration.SelsaRixCatalog = SelectedCatalog;
            _configuration.UseCategories = UseCategories;
            // A null selection is stored as an empty name and Id, the same values the empty
            // TemplateWrapper reports.
            _configuration.SelsaRixTemplate = new NameValuePair<string>(SelectedBomTemplate?.Name ?? string.Empty, SelectedBomTemplate?.Id ?? string.Empty);

            try
            {
                _configurationStore.SaveConfiguration(_configuration);
            }
            catch (Exception e)
            {
                // Save errors are shown to the user and turned into a false result instead of
                // being thrown.
                UIHelper.ShowErrorMessage("An error occurs during saving settings to the file:" + e.Message, "Application error");
                return false;
            }

            return true;
        }

        private void SaveAndExit()
        {
            // When saving fails the dialog result is set to false, so the caller can tell that OK
            // did not persist anything.
            if (!SaveFormData())
            {
                _window.DialogResult = false;
                return;
            }

            _window.DialogResult = true;
            _window.Close();
        }

        private void CloseWindow()
        {
            _window.DialogResult = false;
            _window.Close();
        }

        private void FillCatalogsCommand()
        {
            // The selection is captured before Catalogs is replaced so it can be looked up again
            // by its Value in the new list.
            var currentSelectedItem = SelectedCatalog;
            var defCatalogName = ConfigurationHelper.GetDefaultCatalogName(_configuration);

            // GetCatalogs returns null on an API error or an empty result, so the list falls back
            // to empty and still gets the default entry below.
            var tempList = GetCatalogs() ?? new List<NameValuePair<string>>();

            var tempObj = tempList.FirstOrDefault(c => c.Name.Equals(defCatalogName, StringComparison.InvariantCultureIgnoreCase));
            // An empty Value means the default catalog name was not among the fetched catalogs; it
            // is then appended with an empty Id so it can always be selected.
            if (string.IsNullOrEmpty(tempObj.Value))
            {
                tempList.Add(new NameValuePair<string>(defCatalogName, string.Empty));
            }

            // Example: a previous selection with Value "42" is kept when a fetched catalog has
            // Value "42"; otherwise the match is empty and the default-name entry, ensured by the
            // step above, is chosen.
            var selectedItem = tempList.FirstOrDefault(k => k.Value.Equals(currentSelectedItem.Value));
            if (string.IsNullOrEmpty(selectedItem.Name) && string.IsNullOrEmpty(selectedItem.Value))
            {
                selectedItem = tempList.FirstOrDefault(k => k.Name.Equals(defCatalogName, StringComparison.InvariantCultureIgnoreCase));
            }

            Catalogs = tempList;
            SelectedCatalog = selectedItem;
        }

        /// <summary>
        /// Opens the category selection dialog.
        /// </summary>
        private void OpenCategoriesDialog()
        {
            var form = new CategorySelectorForm(_configuration, _api, _properties);
            form.ShowDialog();
        }


        private void FillTemplatesCommand()
        {
            // Kept so the template with the same Id can be reselected after the list is rebuilt.
            var selectetTemplate = SelectedBomTemplate;

            try
            {
                List<TemplateWrapper> templates = null;
                try
                {
                    templates = _api.GetTemplateList().Select(t => new TemplateWrapper(t)).ToList();
                    // A wrapper around null, whose Name and Id are empty, serves as the
                    // no-template choice; sorting by Name puts it first because an empty string
                    // orders before any non-empty one.
                    templates.Add(new TemplateWrapper(null));

                    // Sort templates alphabetically
                    templates.Sort((first, second) => first.Name.CompareTo(second.Name));
                }
                catch (Exception e)
                {
                    // On failure the list shrinks to the current selection alone, or stays null
                    // when nothing is selected.
                    if (SelectedBomTemplate != null)
                        templates = new List<TemplateWrapper> { SelectedBomTemplate };
                    UIHelper.ShowErrorMessage(e.Message, "Validation error");

                }
                // Matching is by Id: a stored empty Id selects the no-template entry, and an Id
                // not in the list leaves SelectedBomTemplate null.
                var matchingTemplate = templates?.FirstOrDefault(c => string.Equals(c.Id, selectetTemplate?.Id));

                Templates = templates;
                SelectedBomTemplate = matchingTemplate;
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Exposes a template's Name and Id as non-null strings, so a wrapper around null can act
        /// as the empty choice in the template list.
        /// </summary>
        public class TemplateWrapper
        {
            private SelsaRixTemplate _bomTemplate;

            public string Name => _bomTemplate?.Name ?? string.Empty;

            public string Id => _bomTemplate?.Id ?? string.Empty;

            public SelsaRixTemplate WrappedDocument => _bomTemplate;


            public TemplateWrapper(SelsaRixTemplate bomTemplate)
            {
                _bomTemplate = bomTemplate;
            }
        }


        private List<NameValuePair<string>> GetCatalogs()
        {
            List<GraphNode> catalogs;
            try
            {
                catalogs = _api.GetCatalogList();
            }
            catch (APIException)
            {
                catalogs = null;
            }

            // Only catalogs whose Permission equals 7 are kept; they become name/Id pairs ordered
            // by Id rather than by name. An APIException or an empty result gives null.
            return catalogs == null || catalogs.Count == 0 ? null : catalogs.Where(c => c.Permission == 7).Select(c =>
                new NameValuePair<string>(c.Name, c.Id)).OrderBy(c => c.Value).ToList();
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
