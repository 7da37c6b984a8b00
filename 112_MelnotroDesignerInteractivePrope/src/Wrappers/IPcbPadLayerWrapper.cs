using System.Collections.Generic ;
using System.Collections.ObjectModel ;
using Melnotro.Designer.InteractiveProperties.Contracts ;
using Melnotro.Designer.InteractiveProperties.DataModel ;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// Represent the PCB Pad Layer field
    /// </summary>
    public interface IPcbPadLayerWrapper : IPcbLayerWrapper, IWrapperDefinedValue, IBaseWrapper
    {
        /// <summary>
        /// Get the Layer kind.
        /// Layer kind indicates if this is a copper pad layer (signal), paste or mask pad layer.
        /// </summary>
        LayerKind LayerKind { get ; }

        /// <summary>
        /// Current pad shape
        /// </summary>
        int Shape { get ; set ; }

        /// <summary>
        /// List of available shapes
        /// </summary>
        ObservableCollection<KeyValuePair<int, string>> AvailableShapes { get ; }

        /// <inheritDoc />
        bool IsDefinedValueShape { get ; }
    }
}
