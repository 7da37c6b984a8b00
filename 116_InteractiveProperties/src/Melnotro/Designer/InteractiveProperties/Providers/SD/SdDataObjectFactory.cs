using System.ComponentModel.Composition;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.Contracts;

using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD
{
    /// <summary>
    /// Wraps each drawing primitive in the data object of its kind; a primitive of no known kind
    /// gives null.
    /// </summary>
    [Export(ContractNames.DataObjectFactoryName, typeof(ISdDataObjectFactory))]
    public class SdDataObjectFactory : ISdDataObjectFactory
    {
        private readonly IDataObjectHelper dataObjectHelper;

        public SdDataObjectFactory(IDataObjectHelper dataObjectHelper)
        {
            this.dataObjectHelper = dataObjectHelper;
        }

        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            return externalObject switch
            {
                IDrawingObjectLine line => new SdLineDataObject(line, dataObjectHelper),
                IDrawingObjectCircle circle => new SdCircleDataObject(circle, dataObjectHelper),
                IDrawingObjectArc arc => new SdArcDataObject(arc, dataObjectHelper),
                IDrawingObjectPicture picture => new SdPictureDataObject(picture, dataObjectHelper),
                _ => null
            };
        }

        /// <summary>
        /// System-design documents have no interactive processes on the panel.
        /// </summary>
        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return null;
        }
    }
}
