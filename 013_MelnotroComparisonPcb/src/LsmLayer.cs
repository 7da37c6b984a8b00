/*
 * Holds string constants for layer-stack work: property names in LsmLayerProperty and layer type
 * ids in LsmLayerTypeId. Each property constant equals its own identifier. Each type id is a GUID
 * string wrapped in braces, grouped first into top-level types and then into physical subtypes.
 */
namespace Melnotro.Comparison.Pcb
{
    /// <summary>
    /// Values are case-sensitive under ordinary string equality, so callers must compare using the
    /// exact spelling given here.
    /// </summary>
    public static class LsmLayerProperty
    {
        public const string Thickness              = "Thickness";
        public const string Material               = "Material";
        public const string Process                = "Process";
        public const string Weight                 = "Weight";
        public const string CopperOrientation      = "CopperOrientation";
        public const string PullbackDistance       = "PullbackDistance";
        public const string ComponentPlacement     = "ComponentPlacement";
        public const string DielectricConstant     = "DielectricConstant";
        public const string LossTangent            = "LossTangent";

    }
    
    /// <summary>
    /// Ids are upper-case and braced, so a lookup with ordinal equality misses the same GUID
    /// written in lower case or without braces.
    /// </summary>
    public static class LsmLayerTypeId
    {
        public const string Physical         = "{DAA9ECCC-0064-462D-854E-0B9E829EF563}";
        public const string Dielectric       = "{56EB1CA5-014A-4387-A43E-1485F44F081E}";
        public const string Overlay          = "{C7EF040E-8D00-490B-B00C-A7E7823FF174}";
        public const string SolderMask       = "{7B384237-13D8-4318-8BCB-ACCD8D9A51E7}";
        public const string BikiniCoverlay   = "{8DE65238-89ED-47C5-BBF8-0F6F02D1899C}";
        /// <summary>
        /// Unlike their neighbours, these two names end in TypeId, but their values follow the same
        /// braced format.
        /// </summary>
        public const string PasteMaskTypeId  = "{E6A36257-B90F-45E5-9F8D-A213ECDB687C}";
        public const string MechanicalTypeId = "{7A47E6B3-B591-41F7-A27B-8C6B0477E458}";

        // Physical Layers
        public const string Foil                 = "{31E48829-E750-4C28-95E0-1A8313F0158E}";
        /// <summary>
        /// The subtype ids for physical layers that follow are distinct strings from the top-level
        /// Physical id above.
        /// </summary>
        public const string Plane                = "{F59FAB94-C5ED-467D-94CD-F60A323C5D5B}";
        public const string Signal               = "{F4ECCD87-2CFB-4F37-BE50-4F3A272B4D01}";
        public const string CopperPlating        = "{B0827674-798C-4CF8-807C-8E6C2A11C145}";

        // Physical Layers Suplemental                        
        public const string Isolation            = "{92B02D5E-8D69-48A8-880E-AC4B77DB099D}";
        public const string Core                 = "{136C62EF-1FA6-4897-AE71-7E797B632B92}";
        public const string Prepreg              = "{1A79611A-039D-4D40-A204-53C26C50F8B5}";

        // Physical Layers Embedded Capacitance     
        public const string PE                   = "{8053A284-8886-43E8-BAA0-5AA1D8DE97D1}";
        /// <summary>
        /// Conductive, non-conductive, isolation, core and prepreg variants each have their own id
        /// within the PE group.
        /// </summary>
        public const string PEConductive         = "{C558FE3F-D914-4761-9D82-A12591CEB133}";
        public const string PENonConductive      = "{18BE3C27-BFEB-4BBA-8E9A-DF4CAEEE1731}";
        public const string PEIsolation          = "{8590CC63-42D8-48CB-8307-72991910BCC9}";
        public const string PECore               = "{E9A93AD8-17EE-438C-A1B6-92A3995DFDA8}";
        public const string PEPrepreg            = "{743DE2F9-2902-4E35-B39C-BACD385F87DD}";

        

    }
}
