/*
 * Lists three hugging styles with explicit values 0 to 2, so stored numbers stay fixed.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public enum HuggingStyle
    {
        Mixed = 0,
        Rounded = 1,
        Degree45 = 2,
    }
}
