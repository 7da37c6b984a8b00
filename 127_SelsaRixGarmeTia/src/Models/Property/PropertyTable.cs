/*
 * Plain record holding an id and a name as strings.
 */
namespace SelsaRix.GarmeTia.Models.Property
{
    public class PropertyTable
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
