/*
 * Base for schematic container view models. It reports whether its data objects sit in a schematic
 * library, a harness layout drawing or a harness library. It also drops data objects tied to a
 * given document hash or no longer valid. The cleanup splits the current objects into kept and
 * removed lists, swaps DataObjects to the kept list while disposing is suppressed, and only then
 * disposes the removed ones.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public abstract class SchBasicContainerViewModel : BaseSchViewModel
    {
        /// <summary>
        /// All three flags return false when no data objects are held; otherwise each returns the
        /// value read by its property name.
        /// </summary>
        [ViewGeneratorIgnore]
        public bool IsInSchLibrary => GetIsInSchLibrary();

        private bool GetIsInSchLibrary()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(IsInSchLibrary));
            return (bool)value;
        }

        [ViewGeneratorIgnore]
        public bool IsInHarnessLayoutDrawing => GetIsInHarnessLayoutDrawing();

        private bool GetIsInHarnessLayoutDrawing()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(IsInHarnessLayoutDrawing));
            return (bool)value;
        }

        [ViewGeneratorIgnore]
        public bool IsInHarnessLibrary => GetIsInHarnessLibrary();

        private bool GetIsInHarnessLibrary()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(IsInHarnessLibrary));
            return (bool)value;
        }

        public override void CleanupDataObjectsForDocument(long documentHashCode)
        {
            if (DataObjects != null)
            {
                var dataObjectsToUse = new List<IDataObject>();
                var dataObjectsToDispose = new List<IDataObject>();
                var detectedInvalid = false;

                // OfType skips objects that are not SchBasicContainerDataObject. Such objects are
                // neither disposed nor copied into dataObjectsToUse, so they drop out of
                // DataObjects whenever a replacement happens.
                foreach (var dataObject in DataObjects.OfType<SchBasicContainerDataObject>())
                {
                    // Example: with three objects, one of which has a DocumentHash equal to
                    // documentHashCode, that one is disposed and DataObjects becomes the other
                    // two. If all three match, DataObjects becomes null.
                    if (dataObject.DocumentHash == documentHashCode || !dataObject.IsValidObject())
                    {
                        dataObjectsToDispose.Add(dataObject);
                        detectedInvalid = true;
                    }
                    else
                    {
                        dataObjectsToUse.Add(dataObject);
                    }
                }

                if (detectedInvalid)
                {
                    // Let's suppress releasing references while confuguring new data objects;
                    try
                    {
                        BeginSuppressDisposing();
                        // Uses null rather than an empty list when nothing survives.
                        DataObjects = dataObjectsToUse.Any() ? dataObjectsToUse : null;
                    }
                    finally
                    {
                        EndSuppressDisposing();
                    }
                }

                if (dataObjectsToDispose.Any())
                {
                    // Disposal runs after the reassignment, so DataObjects no longer lists the
                    // objects being disposed.
                    DisposeDataObject(dataObjectsToDispose);
                }
            }
        }
    }
}
