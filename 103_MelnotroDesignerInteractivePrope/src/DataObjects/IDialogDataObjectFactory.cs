/*
 * Contract for editing through a copy: it builds an IDataObject from a copy of an external object,
 * then applies or cancels changes between the original and new objects, each with an optional
 * Action callback.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

public interface IDialogDataObjectFactory
{
    IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject);

    void ApplyChangesFromDataObject(object originalObject, object newObject, Action action = null);

    void CancelChangesFromDataObject(object originalObject, object newObject, Action action = null);
}
