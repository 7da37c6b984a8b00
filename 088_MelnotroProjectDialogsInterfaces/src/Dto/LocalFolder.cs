/*
 * LocalFolder adds no members to LocalEntity and is the base of LocalDrive.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class LocalFolder : LocalEntity
    {
    }
}
