// Stand-in for the host BOM engine's progress bar: counts the steps of the current stage, shows nothing.
using System;

namespace Melnotro.BOM.Export
{
    public class BomExportProgress : IProgressCallback
    {
        public string Stage { get; private set; }

        public int Steps { get; private set; }

        public IDisposable BeginEnd(string message, int total)
        {
            Stage = message;
            Steps = 0;
            return new StageScope();
        }

        public void Update(int steps) => Steps += steps;

        private sealed class StageScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
