/*
 * View model for the design document itself rather than for a drawn shape. It takes the first
 * SdDocumentDataObject among its data objects and reports Imperial only when that document's
 * measurement system is mil. It reports Metric otherwise, including when no document object is
 * present. ObjectCount is fixed at 0.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    public class SdBaseDocumentViewModel : SdBaseViewModel
    {
        [ViewGeneratorIgnore]
        public SdDocumentDataObject FirstItem
        {
            get
            {
                var dataObjects = DataObjects;
                return dataObjects?.OfType<SdDocumentDataObject>().FirstOrDefault();
            }
        }

        public override MeasurementSystem MeasurementSystem
        {
            get
            {
                var firstItem = FirstItem;
                // With no document object, firstItem is null, and the comparison null != mil is
                // true, so the result is Metric.
                if (firstItem?.MeasurementSystem != Rt_SystemDesign.MeasurementSystem.mil)
                {
                    return MeasurementSystem.Metric;
                }

                return MeasurementSystem.Imperial;
            }
        }

        [ViewGeneratorIgnore]
        public override int ObjectCount => 0;
    }
}
