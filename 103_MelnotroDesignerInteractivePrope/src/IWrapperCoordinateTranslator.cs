/*
 * Contract that maps integer X and Y coordinates separately for set and for get.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IWrapperCoordinateTranslator
    {
        int TranslateXCoordForSet(int value);

        int TranslateXCoordForGet(int value);

        int TranslateYCoordForSet(int value);

        int TranslateYCoordForGet(int value);
    }
}
