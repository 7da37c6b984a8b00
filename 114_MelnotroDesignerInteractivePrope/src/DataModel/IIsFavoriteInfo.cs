/*
 * Exposes a settable favorite flag together with a change event for that flag.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public interface IIsFavoriteInfo
    {
        event EventHandler IsFavoriteChanged;
        bool IsFavorite { get; set; }
    }
}
