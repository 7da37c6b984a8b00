using System;

namespace Melnotro.Comparison.Pcb
{
    /// <summary>
    /// Flags: a layer may combine a category with a side and a role, for example Top | Solder.
    /// </summary>
    [Flags]
    public enum LayerKind
    {
        None        = 0x0000,
        
        /// <summary>
        /// Signal layer
        /// </summary>
        Signal      = 0x0001,
        /// <summary>
        /// Plane layer
        /// </summary>
        Plane       = 0x0002,
        /// <summary>
        /// Mechanical layer
        /// </summary>
        Mechanical  = 0x0004,
        /// <summary>
        /// System layer (Top/Bottom Overlay, Solder/Paste mask)
        /// </summary>
        System      = 0x0008,
        /// <summary>
        /// Dielectric layer
        /// </summary>
        Dielectric  = 0x0010,
        /// <summary>
        /// Other layer
        /// </summary>
        Other       = 0x0020,
        
        /// <summary>
        /// Layer pair (Top and Bottom layers)
        /// </summary>
        LayerPair   = 0x0040,
        
        /// <summary>
        /// Side and role bits are separate from the category bits so they can be combined with
        /// them.
        /// </summary>
        Top         = 0x0080,
        Bottom      = 0x0100,
        
        Solder      = 0x0200,
        Overlay     = 0x0400,
        Paste       = 0x0800,
    }
}
