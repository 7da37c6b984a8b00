/*
 * Turns a $Property node into a name/value pair: the name comes from data row 2 and the value from
 * data row 4, each row's tokens joined with no separator, and either stays null when its row is
 * absent.
 */
using CT5=Melnotro.SDK.Interfaces.CurveTypes;
using DXP=Melnotro.SDK.Interfaces.SchDoc;
using WSO=Melnotro.SDK.Interfaces.WorkspaceObjects;

namespace SDKImporter.SMB
{
    /// <summary>
    /// $Property 
    /// { 
    ///   PartReference 
    ///   U1 
    /// }
    /// </summary>

    class PropertySMB : SMBBase
    {
        public PropertySMB(SMBNode node)
            :base(node)
        {
            if (DataCount > 2)
            {
                Name = string.Join("", Data[2]);
            }

            if (DataCount > 4)
            {
                Value = string.Join("", Data[4]);
            }
        }

        public string Name { get; }
        public string Value { get; }
        public BoxSMB Box { get; set; }

    }
}
