/*
 * Declares an empty Consts class for the ReleasedItemForm interfaces namespace.
 */
namespace VaultExplorer.ReleasedItemForm.Interfaces
{
    public class Consts
    {
    }
}
