/*
 * A WPF user-control base that keeps a boolean ShowPreview flag per primitive class in a settings
 * service and reports each change to an analytics service. InitializeStorageSettings must run
 * before RestoreState or SaveState, because both read the stored class name and settings service.
 * A change to ShowPreview runs the property callback, which saves the value as JSON and reports
 * it. While RestoreState runs, the isRestoringSettings flag makes SaveState return early, so a
 * value just read is not written back.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.UserControls;

namespace Melnotro.Designer.InteractiveProperties.Views.Controls
{
    public class BaseStylePreview : UserControl, IStorableStateControl, ISupportAnalytics
    {
        /// <summary>
        /// The default is true, and WPF only raises the callback on a real change, so restoring a
        /// stored true onto the default neither saves nor reports.
        /// </summary>
        public static readonly DependencyProperty ShowPreviewProperty = DependencyProperty.Register(
            nameof(ShowPreview), typeof(bool), typeof(BaseStylePreview),
            new PropertyMetadata(true, OnShowPreviewStateChanged));

        private IAnalyticsService analyticsService;
        private ISettingsService settingsService;

        private string primitiveClass;
        private bool isRestoringSettings;

        /// <summary>
        /// Subclasses override these keys; the base returns empty strings for the preview and
        /// document keys.
        /// </summary>
        protected virtual string ShowPreviewKey => string.Empty;
        protected virtual string SourceDocumentKey => string.Empty;
        protected virtual string SourcePrimitiveKey => primitiveClass;

        public bool ShowPreview
        {
            get => (bool)GetValue(ShowPreviewProperty);
            set => SetValue(ShowPreviewProperty, value);
        }

        private static void OnShowPreviewStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BaseStylePreview prv)
            {
                prv.SaveState();
                prv.ReportAnalitics();
            }
        }

        private void ReportAnalitics()
        {
            // The null-conditional call means nothing is reported until InitializeAnaliticsService
            // has supplied a service.
            analyticsService?.ReportPrimitivePreviewShown(SourceDocumentKey, SourcePrimitiveKey, ShowPreview);
        }

        public void InitializeStorageSettings(string className, ISettingsService service)
        {
            primitiveClass = className;
            settingsService = service;
        }

        public void RestoreState()
        {
            isRestoringSettings = true;
            try
            {
                var showPreviewValue = settingsService.ReadSection(primitiveClass, ShowPreviewKey);

                // A missing or empty stored value leaves ShowPreview unchanged.
                if (!string.IsNullOrEmpty(showPreviewValue))
                {
                    var serializer = new DataContractJsonSerializer(typeof(bool));
                    using (var ms = new MemoryStream())
                    {
                        var writer = new StreamWriter(ms);
                        writer.Write(showPreviewValue);
                        // Flush pushes the written text into ms, and the rewind lets the
                        // serializer read from the start.
                        writer.Flush();
                        ms.Position = 0;
                        // For example, a stored "false" becomes false; setting it runs the
                        // callback, which skips saving but still reports analytics.
                        ShowPreview = (bool)serializer.ReadObject(ms);
                    }
                }
            }
            finally
            {
                // Reset in finally, so a failed read or parse does not leave later changes
                // unsaved.
                isRestoringSettings = false;
            }
        }

        public void SaveState()
        {
            if (isRestoringSettings)
            {
                return;
            }

            var serializer = new DataContractJsonSerializer(typeof(bool));
            using (var ms = new MemoryStream())
            {
                // The JSON for a bool is the bare text true or false.
                serializer.WriteObject(ms, ShowPreview);
                ms.Position = 0;
                string jsonString = new StreamReader(ms).ReadToEnd();

                settingsService.WriteSection(primitiveClass, ShowPreviewKey, jsonString);
            }
        }

        public void InitializeAnaliticsService(IAnalyticsService analytics)
        {
            analyticsService = analytics;
        }
    }
}
