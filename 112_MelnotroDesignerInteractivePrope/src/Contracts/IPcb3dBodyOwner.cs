/*
 * Reads and writes the opacity of an object's 3D body as a float.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcb3dBodyOwner : IDataObject
{
    float GetBody3dOpacity();

    void SetBody3dOpacity(float opacity);
}
