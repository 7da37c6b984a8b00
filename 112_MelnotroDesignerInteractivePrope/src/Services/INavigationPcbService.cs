/*
 * Declares navigation requests over PCB data objects. Each method takes a sequence of objects to
 * navigate from and returns nothing. The two parameter variants also take a property name, passed
 * as a plain string.
 */
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;

public interface INavigationPcbService
{
    void NavigateToParameterParent(IEnumerable<IPcbPrimitiveDataObject> navigableObjects);
    void NavigateToComponentParameter(IEnumerable<PcbComponentDataObject> navigableObjects, string propertyName);
    void NavigateToNet(IEnumerable<INetItemDataObject> dataObjects);
    void NavigateToPrimitiveParameter(IEnumerable<IPcbPrimitiveWithParameters> navigableObjects, string propertyName);
    void NavigateToSourceOfGroup(IEnumerable<IPcbPrimitiveDataObject> navigableObjects);
}
