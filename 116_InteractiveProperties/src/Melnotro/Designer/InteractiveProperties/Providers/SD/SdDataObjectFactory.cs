/*
 * Wraps a selected system-design object, or the document itself, in the panel data object for its
 * kind. Each arm tests one interface, and every data object gets the same helper. Composition
 * builds the factory and supplies that helper, which is the factory's only state. Processes are
 * never wrapped, so the second method always gives null.
 */
using System.ComponentModel.Composition;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.Contracts;

using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD
{
    /// <summary>
    /// Wraps each drawing primitive, and the document shown when nothing is selected, in the data
    /// object of its kind; an object of no known kind gives null.
    /// </summary>
    [Export(ContractNames.DataObjectFactoryName, typeof(ISdDataObjectFactory))]
    public class SdDataObjectFactory : ISdDataObjectFactory
    {
        /// <summary>
        /// Handed unchanged to every data object this factory creates, so all of them share one
        /// helper instance.
        /// </summary>
        private readonly IDataObjectHelper dataObjectHelper;

        public SdDataObjectFactory(IDataObjectHelper dataObjectHelper)
        {
            this.dataObjectHelper = dataObjectHelper;
        }

        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            // The arms are tested from top to bottom, and the first interface that matches wins.
            // An object that implements two of these interfaces gets the data object of the
            // earlier arm, so moving an arm can change the result. A null object, or one matching
            // no arm, falls through to the discard and gives null.
            return externalObject switch
            {
                IDrawingObjectLine line => new SdLineDataObject(line, dataObjectHelper),
                IDrawingObjectCircle circle => new SdCircleDataObject(circle, dataObjectHelper),
                IDrawingObjectArc arc => new SdArcDataObject(arc, dataObjectHelper),
                IDrawingObjectPicture picture => new SdPictureDataObject(picture, dataObjectHelper),
                IDrawingObjectRectangle rectangle => new SdRectangleDataObject(rectangle, dataObjectHelper),
                IDrawingObjectText text => new SdTextDataObject(text, dataObjectHelper),
                IDrawingObjectNote note => new SdNoteDataObject(note, dataObjectHelper),
                IDrawingObjectRegion region => new SdRegionDataObject(region, dataObjectHelper),
                IConnectionDrawingObject connection => new SdConnectionDataObject(connection, dataObjectHelper),
                IModuleEntryDrawingObject moduleEntry => new SdModuleEntryDataObject(moduleEntry, dataObjectHelper),
                IConnectionEntryDrawingObject connectionEntry => new SdConnectionEntryDataObject(connectionEntry, dataObjectHelper),
                IVirtualModuleDrawingObject virtualModule => new SdVirtualModuleDataObject(virtualModule, dataObjectHelper),
                IModuleDrawingObject module => new SdModuleDataObject(module, dataObjectHelper),
                IPlaceableComponentDrawingObject component => new SdPlaceableComponentDataObject(component, dataObjectHelper),
                IDrawingDocument document => new SdDocumentDataObject(document, dataObjectHelper),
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
