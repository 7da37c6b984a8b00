/*
 * Builds the properties form handed to a host. It creates and initialises a panel, scales it to
 * the current DPI, and lets the dependency container build the external form around it. The
 * remaining constructor dependencies of that form come from the container.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Server.Implementation.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;
using Melnotro.OptionsPages.Service;
using DXP;
using RT_ClientServerInterface;
using RT_IPP;
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  internal class InteractivePropertiesFactory : IInteractivePropertiesFactory
  {
    private readonly IDependencyContainer dependencyContainer;

    public InteractivePropertiesFactory(IDependencyContainer dependencyContainer)
    {
      this.dependencyContainer = dependencyContainer;
    }

    public IExternalForm CreateInteractivePropertiesForm(IInteractivePropertiesHolder ippHolder, string documentKind)
    {
      // Shorthand that leaves special-key suppression off.
      return CreateInteractivePropertiesForm(ippHolder, false, documentKind);
    }

    public IExternalForm CreateInteractivePropertiesForm(IInteractivePropertiesHolder ippHolder, bool suppressSpecialKeys, string documentKind)
    {
      var flowState = NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable();

      // A main view is built from the container only when the performance-improvements feature is
      // available; otherwise the panel gets null.
      var panelForm = new InteractivePropertiesPanelForm(flowState ? dependencyContainer.Resolve<IMainViewFactory>().Create(ViewRepresentationService.NewWorkflowLogger, flowState) : null);
      panelForm.ObjectCountPanelVisible = false;
      // The object count panel is hidden before Init runs.
      panelForm.Init();

      //there are some problems with IPP elements autoscaling
      //so we need to resize IPP on initialization
      float scaleFactor = Convert.ToSingle(Controls.Custom.DpiUtils.GetMultiplyScaleIndex(panelForm));
      // Scales the panel once by the DPI multiplier. For example, a factor of 1.5 enlarges both
      // dimensions by half.
      panelForm.Scale(new System.Drawing.SizeF(scaleFactor, scaleFactor));

      // The panel, holder and document kind are passed explicitly; the services are filled in by
      // the container.
      var externalForm = dependencyContainer.Resolve<InteractivePropertiesExternalForm, InteractivePropertiesPanelForm, IInteractivePropertiesHolder, string>(panelForm, ippHolder, documentKind);
      externalForm.SupressSpecialKeys = suppressSpecialKeys;
      return externalForm;
    }
  }
}
