/*
 * Maps each lab feature constant to a GUID string in braces. One value uses lower-case hex and the
 * others upper case, so an exact, case-sensitive text comparison would miss a differently cased
 * copy.
 */
namespace RT_Labs
{
    public class Consts
    {
        public const string cLabFeature_Advanced_C_To_Hardware_Id               = "{90ED77A2-FBE1-4E56-9A7A-9C8A0031800C}";
        public const string cLabFeature_Interactive_Autoroute                   = "{FCA70C4D-2EDF-4693-9D69-ADE740D9C73B}";
        public const string cLabFeature_3D_Body_Generic_Conversion              = "{8B7CF971-2357-4A5E-AC92-0BF2FC886759}";
        public const string cLabFeature_AGUI_Builder                            = "{7361ABE1-7DAB-44B5-9F54-6505449BD731}";
        public const string cLabFeature_MentorExpeditionImporter                = "{50e17516-3459-426d-8f91-bc26d559a223}";
    }
}
