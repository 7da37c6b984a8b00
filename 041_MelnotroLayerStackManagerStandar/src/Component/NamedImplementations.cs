/*
 * Declares two public string constants, each holding the same text as its own field name.
 */
namespace Melnotro.LayerStackManager.StandardStackup.Component
{
    class NamedImplementations
    {
        public const string StandardLayerSchemaProvider = "StandardLayerSchemaProvider";
        public const string StandardLayerSchemaExtensionProvider = "StandardLayerSchemaExtensionProvider";
    }
}
