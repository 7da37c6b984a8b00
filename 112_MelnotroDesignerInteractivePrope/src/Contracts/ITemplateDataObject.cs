/*
 * Lets a data object get and set its pad or via template and enumerate candidate templates.
 * GetTemplateFilter supplies the PadViaTemplateFilter predicate that is passed to
 * EnumeratePadViaTemplates.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface ITemplateDataObject : IDataObject
{
    PadViaTemplateFilter GetTemplateFilter();

    void SetTemplate(IPCB_PadViaTemplate template);

    IPCB_PadViaTemplate GetTemplate();

    IEnumerable<IPCB_PadViaTemplate> EnumeratePadViaTemplates(PadViaTemplateFilter getTemplateFilter);
}
