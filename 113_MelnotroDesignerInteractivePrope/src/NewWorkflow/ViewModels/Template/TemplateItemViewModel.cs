/*
 * Wraps a pad/via template as a combo box item, showing its name and full ID. After
 * ReleaseDataObject clears the template, Name and Id return null.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Template;

internal class TemplateItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
	public IPCB_PadViaTemplate Template { get; private set; }

	public string Name
	{
		get { return Template?.GetState_TemplateName(); }
	}

	public string Id
	{
		get { return Template?.GetFullTemplateID(); }
	}

	public TemplateItemViewModel(IPCB_PadViaTemplate template)
	{
		Template = template;
	}

	public void ReleaseDataObject()
	{
		Template = null;
	}

	/// <summary>
	/// The combo box text is the template name, which becomes null once the template is released.
	/// </summary>
	public override string ToString()
	{
		return Name;
	}
}
