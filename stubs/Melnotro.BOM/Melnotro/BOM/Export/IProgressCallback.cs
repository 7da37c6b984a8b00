// Stand-in for the host BOM engine's Melnotro.BOM.Export.IProgressCallback: the progress bar of an export.
using System;

namespace Melnotro.BOM.Export
{
    public interface IProgressCallback
    {
        IDisposable BeginEnd(string message, int total);

        void Update(int steps);
    }
}
