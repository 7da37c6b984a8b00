/*
 * Change-notifying region segment with a fixed index and point and angle values edited as strings.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdRegionSegment : INotifyObject
{
    public int Index { get; }

    public string PointX { get; set; }

    public string PointY { get; set; }

    public string Angle { get; set; }
}
