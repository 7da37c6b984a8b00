/*
 * Measures nested document operations and reports each one's elapsed time under the scope
 * DocumentSch. The feature name is built from the scopes of all open contexts, outermost first.
 * Contexts are kept on a stack. A begin with the same scope as the top context only raises that
 * context's counter, and the context is timed and popped when the counter falls back to zero. A
 * top-level eDocument begin on an empty stack is ignored, and a context opened with eNone can
 * later be given a scope through SetScope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using NLog;
using RT_AnalyticsSch;

namespace Melnotro.Sch.Core.Performance
{
    public class DocumentTracker : IDocumentTracker
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private class TrackerContext
        {
            private const string ScopeName = "DocumentSch";

            /// <summary>
            /// The owning tracker's shared stack, read by GetFeature to name the whole chain of
            /// open contexts.
            /// </summary>
            private readonly Stack<TrackerContext> contexts;
            private readonly Stopwatch stopwatch;
            private TDocumentTrackScope scope;
            private int progressCount;

            public TrackerContext(TDocumentTrackScope scope, Stack<TrackerContext> contexts)
            {
                this.scope = scope;
                this.contexts = contexts;
                stopwatch = Stopwatch.StartNew();
                // Starts at one for the begin that created the context; Begin adds one for each
                // repeat of the same scope.
                progressCount = 1;
            }

            public bool Begin(TDocumentTrackScope scope)
            {
                if (this.scope != scope)
                {
                    return false;
                }

                progressCount += 1;
                return true;
            }

            private string GetFeature()
            {
                StringBuilder feature = new StringBuilder();
                // Stack enumeration yields the top first, so Reverse puts the outermost scope
                // first; eNone contexts are skipped, e.g. an outer eDocument context with an eNone
                // context above it yields just Document.
                foreach (var ctx in contexts.Reverse())
                {
                    if (ctx.scope != TDocumentTrackScope.eNone)
                    {
                        // Drops the one-letter prefix of the enum name, so eDocument becomes
                        // Document.
                        feature.Append(ctx.scope.ToString().Substring(1));
                        feature.Append('.');
                    }
                }

                if (feature.Length > 0)
                {
                    // Drops the trailing dot.
                    feature.Length--;
                }

                return feature.ToString();
            }

            public bool End()
            {
                if (--progressCount != 0)
                {
                    return false;
                }

                // An eNone context still counts begins and ends but reports nothing.
                if (scope != TDocumentTrackScope.eNone)
                {
                    AnalyticsUtils.TrackTime(ScopeName, GetFeature(), stopwatch.Elapsed);
                }
                return true;
            }

            public bool SetScope(TDocumentTrackScope scope)
            {
                if (this.scope != TDocumentTrackScope.eNone)
                {
                    return false;
                }

                this.scope = scope;
                return true;
            }
        }

        private readonly Stack<TrackerContext> contexts = new Stack<TrackerContext>();

        private TrackerContext Peek()
        {
            if (contexts.Count <= 0)
            {
                return null;
            }

            return contexts.Peek();
        }
        
        public void TrackBegin(TDocumentTrackScope argScope)
        {
            // A null top (empty stack) or a different scope falls through to pushing a new
            // context.
            if (!Peek()?.Begin(argScope) ?? true)
            {
                // On an empty stack an eDocument begin pushes nothing, so its matching TrackEnd
                // finds no context and does nothing.
                if (contexts.Count > 0 || argScope != TDocumentTrackScope.eDocument)
                {
                    contexts.Push(new TrackerContext(argScope, contexts));
                }
            }
        }

        public void TrackEnd()
        {
            if (Peek()?.End() == true)
            {
                contexts.Pop();
            }
        }

        public void SetScope(TDocumentTrackScope argScope)
        {
            // Walks from the top and fills only the innermost eNone context; if there is none, the
            // call has no effect.
            foreach (var ctx in contexts)
            {
                if (ctx.SetScope(argScope))
                {
                    return;
                }
            }
        }
    }
}
