/*
 * Editor control for choosing a component kind: it offers two kinds, each with a display label
 * taken from the resources, and holds the choice in a dependency property that defaults to
 * Standard.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RT_Workspace;
using R = InteractiveProperties.Providers.Harness.Views.Properties.Resources;

namespace InteractiveProperties.Providers.Harness.Views.Controls
{
    /// <summary>
    /// Interaction logic for ComponentKindEditor.xaml
    /// </summary>
    public partial class ComponentKindEditor : UserControl
    {
        /// <summary>
        /// Static, so the labels are read from the resources once, when the type is first used, and
        /// shared by every editor.
        /// </summary>
        private static Dictionary<TComponentKind, string> componentKinds = new Dictionary<TComponentKind, string>
        {
            { TComponentKind.Standard, R.ComponentKindStandardText },
            { TComponentKind.Standard_NoBOM, R.ComponentKindStandardNoBOMText },
        };

        public Dictionary<TComponentKind, string> ComponentKinds2 => componentKinds;

        /// <summary>
        /// Registered as a dependency property so the selection can take part in WPF bindings; its
        /// default is Standard.
        /// </summary>
        public static readonly DependencyProperty SelectedComponentKindProperty =
            DependencyProperty.Register(nameof(SelectedComponentKind), typeof(TComponentKind), typeof(ComponentKindEditor),
                new PropertyMetadata(TComponentKind.Standard));

        public ComponentKindEditor()
        {
            InitializeComponent();
        }

        public TComponentKind SelectedComponentKind
        {
            get => (TComponentKind)GetValue(SelectedComponentKindProperty);
            set => SetValue(SelectedComponentKindProperty, value);
        }
    }
}
