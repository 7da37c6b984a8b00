/*
 * Holds one BOM property; ToString gives, for example, "Color[p1,Text]=Red" for Name Color, Id p1,
 * Type Text and Value Red.
 */
namespace SelsaRix.Updater
{
    public class BOMProperty
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public EBOMPropertyType Type { get; set; }

        public override string ToString()
        {
            return $"{Name}[{Id},{Type}]={Value}";
        }
    }
}
