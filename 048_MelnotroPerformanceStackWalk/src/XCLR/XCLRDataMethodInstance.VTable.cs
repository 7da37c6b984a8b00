/*
 * Reads the vtable pointer held in _vtable as an IXCLRDataMethodInstanceVtable reference.
 */
namespace Melnotro.Performance.StackWalk.XCLR
{
    internal sealed partial class XCLRDataMethodInstance
    {
        private unsafe ref readonly IXCLRDataMethodInstanceVtable VTable => ref *(IXCLRDataMethodInstanceVtable*)_vtable;
    }
}
