/*
 * Abstract base data object whose GetDomain reports LocalFile, unless a derived class overrides it
 * again.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.ActiveBOM.DataModel;

public abstract class BaseActiveBomDataObject : BaseDataObject
{
    public override DataObjectDomain GetDomain() => DataObjectDomain.LocalFile;

    /// <summary>
    /// Empty constructor; callable only from derived classes.
    /// </summary>
    protected BaseActiveBomDataObject()
    {
    }
}
