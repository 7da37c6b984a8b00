using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

/// <summary>
/// Represents a wrapper for each segment of the region. Provides properties to manage the segment's geometry and
/// attributes.
/// </summary>
public class SdRegionSegmentWrapper : BaseWrapper, ISdRegionSegment
{
    private const string ZeroValue = "0";

    /// <summary>
    /// Constructor with an object to wrap.
    /// </summary>
    public SdRegionSegmentWrapper(object wrappedObject)
        : base(wrappedObject)
    {
    }

    /// <summary>
    /// Creates a wrapper with no segment behind it, so every getter falls back to its default value
    /// and every setter only raises change notifications.
    /// </summary>
    public SdRegionSegmentWrapper(string emptyValue)
        : base(emptyValue)
    {
    }

    /// <summary>
    /// Gets the original region segment object associated with this instance.
    /// </summary>
    protected IDrawingObjectRegionSegment? ParentObject => WrappedObject as IDrawingObjectRegionSegment;

    /// <summary>
    /// The zero-based individual index of the segment.
    /// </summary>
    public int Index => this.ParentObject?.GetIndex() ?? 0;

    /// <summary>
    /// The X position of the segment's point. The location of the segment's point.
    /// </summary>
    public string PointX
    {
        // With no segment behind the wrapper, the panel shows "0" for X and Y, but Angle shows an
        // empty string.
        get => this.ParentObject?.GetPointX() ?? "0";
        set
        {
            // The notification below is raised even when there is no segment and nothing was
            // stored.
            this.ParentObject?.SetPointX(value);
            this.NotifyPropertyChanged(nameof(this.PointX));
        }
    }

    /// <summary>
    /// The Y position of the segment's point. The location of the segment's point.
    /// </summary>
    public string PointY
    {
        get => this.ParentObject?.GetPointY() ?? ZeroValue;
        set
        {
            this.ParentObject?.SetPointY(value);
            this.NotifyPropertyChanged(nameof(this.PointY));
        }
    }

    /// <summary>
    /// The angle of the segment (in case of a straight line it is equal to 0.0).
    /// </summary>
    public string Angle
    {
        get => this.ParentObject?.GetAngle() ?? string.Empty;
        set
        {
            this.ParentObject?.SetAngle(value);
            this.NotifyPropertyChanged(nameof(this.Angle));
        }
    }

    /// <summary>
    /// This raises nothing, because each setter already notifies its own property.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
    }
}
