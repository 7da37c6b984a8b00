/*
 * Routes one object to the read or write routine for its kind in a concrete file format version.
 * ExportToFile and ImportFromFile test the object against the same interfaces in the same order
 * and stop at the first match, so a kind is read back by the Import routine paired with the Export
 * routine that wrote it. A subclass supplies every abstract routine, and each one works only at
 * the serializer's current position, so the caller decides where in the stream the object's record
 * goes. Null objects are skipped in both directions.
 */
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.FileFormats
{
    /// <summary>
    /// Writes one object's fields to the serializer's current record, or reads them back, for one
    /// file format version. The documents and the harness kinds have their own entry; every other
    /// object goes through ExportObject and ImportObject. Harness kinds are tried before the kinds
    /// they extend.
    /// </summary>
    public abstract class FileFormatBase
    {
        public void ExportToFile(ISchDataSerializer serializer, ISchDataObject dataObject)
        {
            switch (dataObject)
            {
                // A null object writes nothing, so no record is produced and the stream is left as
                // it was.
                case null:
                    return;
                // Cases are tested top to bottom, so an object matching several interfaces goes to
                // the first; moving a broader case such as ISchDataSheet above a case it also
                // matches would send those objects to the wrong routine.
                case ISchDataHarnessWiringDiagram _:
                    ExportHarnessWiringDiagram(serializer, dataObject);
                    return;
                case ISchDataHarnessLayoutDrawing _:
                    ExportHarnessLayoutDrawing(serializer, dataObject);
                    return;
                case ISchDataSheet _:
                    ExportSheet(serializer, dataObject);
                    return;
                case ISchDataHarnessComponent _:
                    ExportHarnessComponent(serializer, dataObject);
                    return;
                case ISchDataHarnessBundle _:
                    ExportHarnessBundle(serializer, dataObject);
                    return;
                case ISchDataHarnessWire _:
                    ExportHarnessWire(serializer, dataObject);
                    return;
                case ISchDataHarnessLayoutLabel _:
                    ExportHarnessLayoutLabel(serializer, dataObject);
                    return;
                case ISchDataHarnessLayoutConnectionPoint _:
                    ExportHarnessLayoutConnectionPoint(serializer, dataObject);
                    return;
                case ISchDataHarnessLogicalSignal _:
                    ExportHarnessLogicalSignal(serializer, dataObject);
                    return;
                case ISchDataHarnessPin _:
                    ExportHarnessPin(serializer, dataObject);
                    return;
                // Everything not listed, plain components and primitives included, falls to
                // ExportObject, so a new kind that needs its own layout must get a case here and
                // the same case in ImportFromFile.
                default:
                    ExportObject(serializer, dataObject);
                    return;
            }
        }

        public void ImportFromFile(ISchDataSerializer serializer, ISchDataObject dataObject)
        {
            // Must mirror the export switch case for case; if the orders differ, an object can be
            // read by a routine other than the one that wrote it, and its fields come out shifted.
            switch (dataObject)
            {
                // A null target reads nothing, leaving the serializer where it was, so the rest of
                // the record stays unread.
                case null:
                    return;
                case ISchDataHarnessWiringDiagram _:
                    ImportHarnessWiringDiagram(serializer, dataObject);
                    return;
                case ISchDataHarnessLayoutDrawing _:
                    ImportHarnessLayoutDrawing(serializer, dataObject);
                    return;
                case ISchDataSheet _:
                    ImportSheet(serializer, dataObject);
                    return;
                case ISchDataHarnessComponent _:
                    ImportHarnessComponent(serializer, dataObject);
                    return;
                case ISchDataHarnessBundle _:
                    ImportHarnessBundle(serializer, dataObject);
                    return;
                case ISchDataHarnessWire _:
                    ImportHarnessWire(serializer, dataObject);
                    return;
                case ISchDataHarnessLayoutLabel _:
                    ImportHarnessLayoutLabel(serializer, dataObject);
                    return;
                case ISchDataHarnessLayoutConnectionPoint _:
                    ImportHarnessLayoutConnectionPoint(serializer, dataObject);
                    return;
                case ISchDataHarnessLogicalSignal _:
                    ImportHarnessLogicalSignal(serializer, dataObject);
                    return;
                case ISchDataHarnessPin _:
                    ImportHarnessPin(serializer, dataObject);
                    return;
                default:
                    ImportObject(serializer, dataObject);
                    return;
            }
        }

        /// <summary>
        /// Each Import routine must read exactly the fields, in the same order and with the same
        /// types, that its Export partner writes; the V5 importer calls it after reading the record
        /// code and creating the object.
        /// </summary>
        protected abstract void ExportObject(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportObject(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportSheet(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportSheet(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessWiringDiagram(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessWiringDiagram(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessLayoutDrawing(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessLayoutDrawing(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessComponent(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessComponent(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessWire(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessWire(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessLayoutLabel(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessLayoutLabel(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessLayoutConnectionPoint(ISchDataSerializer serializer, ISchDataObject objectInstance);
        protected abstract void ImportHarnessLayoutConnectionPoint(ISchDataSerializer serializer, ISchDataObject objectInstance);
        protected abstract void ExportHarnessBundle(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessBundle(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ExportHarnessLogicalSignal(ISchDataSerializer serializer, ISchDataObject objectInstance);
        protected abstract void ImportHarnessLogicalSignal(ISchDataSerializer serializer, ISchDataObject objectInstance);
        /// <summary>
        /// The pin pair is tested last of the harness kinds, so a type matching both a pin
        /// interface and an earlier one takes the earlier route.
        /// </summary>
        protected abstract void ExportHarnessPin(ISchDataSerializer argSerializer, ISchDataObject argObject);
        protected abstract void ImportHarnessPin(ISchDataSerializer argSerializer, ISchDataObject argObject);
    }
}
