using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionPreview;
