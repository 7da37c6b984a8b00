/*
 * Code-behind for seven XAML views of the accordion preview: the main view, plus a preview and a
 * no-preview view for each of the accordion, trombone and sawtooth modes. Each constructor only
 * calls InitializeComponent to load its markup. The main view also carries the
 * HasCustomReadOnlyBehavior attribute.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionPreview;

[global::Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.HasCustomReadOnlyBehavior]
public partial class AccordionPreviewView
{
    public AccordionPreviewView () => InitializeComponent();
}

public partial class NoPreviewAccordionView
{
    public NoPreviewAccordionView() => InitializeComponent();
}

public partial class NoPreviewSawtoothView
{
    public NoPreviewSawtoothView () => InitializeComponent();
}

public partial class NoPreviewTromboneView
{
    public NoPreviewTromboneView () => InitializeComponent();
}

public partial class PreviewAccordionView
{
    public PreviewAccordionView () => InitializeComponent();
}

public partial class PreviewSawtoothView
{
    public PreviewSawtoothView () => InitializeComponent();
}

public partial class PreviewTromboneView
{
    public PreviewTromboneView () => InitializeComponent();
}
