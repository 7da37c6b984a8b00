/*
 * Finds components that share a designator on one board. Get builds a fresh DynamicContext for
 * each board, holding the sets of names and source-id stems seen so far. GetViolationsCount feeds
 * each component to that context, so the result depends on visiting order, and the first holder of
 * a name is never flagged. Each record keeps the context, and its Fix runs the board-wide
 * reannotation command at most once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.Records;
using DXP;
using GraphicalInterface;
using PCB;
using PCBInterfaces;
using RT_ClientServerInterface;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// Проверка нарушения уникальности проектных ссылочных обозначений компонентов.
    /// Проверка уникальная для текущего состояния платы, для каждой платы создаётся свой общий контекст (<see cref="DynamicContext"/>).
    /// Проверка также учитывает критерии DXP-75386 на множество компонентов-альтернатив.
    /// </summary>
	public class DuplicatedComponentDesignatorsCheck : HealthCheckPrimitiveBase, IDynamicContextGetter
    {
        /// <summary>
        /// Per-board state shared by every call in one pass; its sets only grow, so reusing it for
        /// a second pass would flag components that were already seen.
        /// </summary>
        public class DynamicContext : IHealthCheckCommonContext
        {
            /// <summary>
            /// Chosen once from the designator display mode; in the name mode it tests the
            /// designator text against names.
            /// </summary>
            private readonly Func<IPCB_Component, bool> hasUniqueDesignator;
            private readonly Action fixerImpl;
            private HashSet<string> names = new HashSet<string>();
            private HashSet<string> strictSourceUniqueIds = new HashSet<string>();
            private bool processed = false;

            public DynamicContext(TDesignatorDisplayMode argDesignatorDisplayMode, Action argFixerImpl)
            {
                switch (argDesignatorDisplayMode)
                {
                    case TDesignatorDisplayMode.eDesignatorDisplayName:
                    {
                        // Returns false the second time a text is added: for R1, C1, R1 the first
                        // two components pass and the third is a violation.
                        hasUniqueDesignator = (IPCB_Component component) =>
                        {
                            string name = component.GetState_Name().GetState_Text();
                            return names.Add(name);
                        };
                        break;
                    }
                    case TDesignatorDisplayMode.eDesignatorDisplaySourceDesignator:
                    {
                        hasUniqueDesignator = (IPCB_Component component) =>
                        {
                            //Note: Пока просто закрыли глаза...
                            return true;
                        };
                        break;
                    }
                    default:
                        hasUniqueDesignator = (IPCB_Component component) =>
                        {
                            //Note: Пока просто закрыли глаза...
                            return true;
                        };
                        break;
                }

                // The fixer is required; a null action makes construction throw.
                fixerImpl = argFixerImpl;
                if (fixerImpl == null)
                {
                    throw new ArgumentNullException("fixerImpl");
                }
            }

            /// <summary>
            /// Returns true when the component may keep its designator. A component whose source-id
            /// stem was already seen returns true before its name is tested or recorded, so
            /// alternates that share a stem are not reported against each other.
            /// </summary>
            public bool Check(IPCB_Component component)
            {
                string strictSourceUniqueId = GetStrictSourceUniqueId(component);
                // Components without a source id skip the stem set and go straight to the
                // designator test.
                if (!string.IsNullOrEmpty(strictSourceUniqueId))
                {
                    if (!strictSourceUniqueIds.Add(strictSourceUniqueId))
                    {
                        return true;
                    }
                }
                return hasUniqueDesignator(component);
            }

            /// <summary>
            /// Runs the fixer at most once per context; the flag is set only after the action
            /// returns, so if the action throws, the next Fix call tries again.
            /// </summary>
            public void Fix()
            {
                if (processed)
                {
                    return;
                }
                fixerImpl();
                processed = true;
            }

            /// <summary>
            /// Drops everything from the last '@' on: "U5@2" becomes "U5", an id without '@' stays
            /// whole, and null or empty is returned as is.
            /// </summary>
            private string GetStrictSourceUniqueId(IPCB_Component component)
            {
                string sourceUniqueId = component.GetState_SourceUniqueId();
                if (string.IsNullOrEmpty(sourceUniqueId))
                {
                    return sourceUniqueId;
                }

                int positionSourceUniqueId = sourceUniqueId.LastIndexOf('@');
                if (positionSourceUniqueId >= 0)
                {
                    sourceUniqueId = sourceUniqueId.Remove(positionSourceUniqueId);
                }
                return sourceUniqueId;
            }
        }

        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_DuplicatedComponentDesignators;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Components.DuplicatedDesignators";
        }

        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            var mCount = GetViolationsCount(argPrimitive, argContext, null);
            if (mCount <= 0)
            {
                return null;
            }

            // The context passed in is stored in the record, so fixing from any record goes
            // through the same once-only Fix.
            return new DuplicatedComponentDesignatorsRecord(
                HealthCheckId(),
                mCount,
                argPrimitive as IPCB_Component,
                argContext as DynamicContext);
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return (argPrimitive as IPCB_Component) != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            var component = argPrimitive as IPCB_Component;
            // Requires a DynamicContext; null or any other context type throws ArgumentException,
            // and that includes the default null of Check.
            if (!(argContext is DynamicContext))
            {
                throw new ArgumentException("argContext");
            }
            var dynamicContext = (argContext as DynamicContext);

            if (!dynamicContext.Check(component))
            { //Нарушен критерий уникальности
                return 1;
            }

            return 0;
        }

        IHealthCheckCommonContext IDynamicContextGetter.Get(IPCB_Board2 argBoard)
        {
            if (argBoard == null)
            {
                throw new ArgumentNullException("argBoard");
            }
            // The fixer sends the PCB:Reannotate process with Method=AX-AY to the current document
            // view; if the client is not an IProcessLauncher, nothing is sent.
            return new DynamicContext(argBoard.GetState_DesignatorDisplayMode(),
                () => {
					IServerDocumentView documentView = GlobalVars.Client.GetCurrentView();
					(GlobalVars.Client as IProcessLauncher)
						?.SendMessage(new StringBuilder("PCB:Reannotate"), new StringBuilder("Method=AX-AY"), 0, documentView);
				});
        }
	}
}
