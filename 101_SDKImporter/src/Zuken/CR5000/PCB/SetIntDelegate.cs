/*
 * Defines an internal callback that receives one integer and returns nothing.
 */
namespace SDKImporter.Zuken.CR5000.PCB
{
    internal delegate void SetIntDelegate(int value);
}
