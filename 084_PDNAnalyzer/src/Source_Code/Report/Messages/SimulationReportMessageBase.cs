/*
 * Base for report messages. Subclasses override the caption, body and text renderers, and release
 * their data in Dispose(bool). The public Dispose calls that method once with true, and the
 * finalizer calls it with false.
 */
using System;

namespace PDNAnalyzer.Source_Code.Report.Messages
{
    public class SimulationReportMessageBase : IDisposable
    {
        #region IDisposable

        private bool disposed = false;

        public bool IsDisposed { get { return disposed; } }

        ~SimulationReportMessageBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // The flag is set only after Dispose(true) returns, so later calls do nothing and
            // finalization stays suppressed.
            if (!disposed)
            {
                Dispose(true);

                GC.SuppressFinalize(this);

                disposed = true;
            }
        }

        #endregion// IDisposable

        #region funcs

        public virtual string GetMsgCaption()
        {
            return "";
        }

        public virtual string GetMsgBody()
        {
            return "";
        }

        virtual protected void Dispose(bool disposing)
        {
        }

        #endregion// funcs

        public override string ToString()
        {
            return base.ToString();
        }

        public virtual string ToHTMLString()
        {
            return ToString();
        }

    }
}
