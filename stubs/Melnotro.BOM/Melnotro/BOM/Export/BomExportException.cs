// Stand-in for the host BOM engine's Melnotro.BOM.Export.BomExportException.
using System;

namespace Melnotro.BOM.Export
{
    public class BomExportException : Exception
    {
        public BomExportException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
