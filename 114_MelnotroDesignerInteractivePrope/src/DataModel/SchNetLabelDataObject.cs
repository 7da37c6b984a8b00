/*
 * Wraps a schematic net label and, in each constructor, builds a SchNetLabelNetNames helper for
 * it, which this object owns and disposes.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchNetLabelDataObject : SchLabelDataObject
{
    #region Overriden methods

    protected override void Dispose(bool disposing)
    {
        // NetNames is disposed and the reference cleared before the base dispose, so a second call
        // finds null and skips it.
        if (NetNames != null)
        {
            NetNames.Dispose();
            NetNames = null;
        }
        base.Dispose(disposing);
    }

    #endregion

    public SchNetLabelNetNames NetNames { get; private set; } = null!;

    public SchNetLabelDataObject()
    {
        OnCreating();
    }

    public SchNetLabelDataObject(ISch_NetLabel parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    {
        OnCreating();
    }

    protected new ISch_NetLabel ParentObject => base.ParentObject as ISch_NetLabel;

    public override int ObjectId => 24;

    void OnCreating()
    {
        // The type test also fails on a null parent, so a null parent or one that does not
        // implement ISchNetLabel gets a helper built from an empty string.
        if (ParentObject is ISchNetLabel net)
        {
            NetNames = new SchNetLabelNetNames(net);
        }
        else
        {
            NetNames = new SchNetLabelNetNames(string.Empty);
        }
    }
}
