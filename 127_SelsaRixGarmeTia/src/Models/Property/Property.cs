/*
 * Plain record holding an id, a name and a type as strings.
 */
namespace SelsaRix.GarmeTia.Models.Property
{
    public class Property
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }
    }
}
