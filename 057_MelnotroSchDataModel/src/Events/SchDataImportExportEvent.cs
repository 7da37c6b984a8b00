/*
 * Holds the file format version for an import or export step. The assembly-internal Update
 * replaces the version, so one instance can be reused.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataImportExportEvent : SchDataEvent, ISchDataImportExportEvent
{
    public SchDataImportExportEvent(TFileFormatVersion version)
    {
        this.version = version;
    }

    public TFileFormatVersion GetVersion()
    {
        return version;
    }

    internal void Update(TFileFormatVersion version)
    {
        this.version = version;
    }

    private TFileFormatVersion version;
}
