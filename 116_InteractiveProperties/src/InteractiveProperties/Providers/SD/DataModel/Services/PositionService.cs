/*
 * Formats and copies positions. The description shows X and Y only when Autoposition is false.
 * GetChangedPosition builds a new Position that takes each supplied value and keeps the original
 * value for any omitted one.
 */
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Services;

public static class PositionService
{
    public static string GetPositionDescription(Position position)
    {
        return position.Autoposition is false ? $"X:{position.X} Y:{position.Y}" : "Autoposition";
    }

    public static Position GetChangedPosition(Position position, double? positionX = null, double? positionY = null,
        bool? autoposition = null)
    {
        return new Position
        {
            X = positionX ?? position.X,
            Y = positionY ?? position.Y,
            Autoposition = autoposition ?? position.Autoposition
        };
    }
}
