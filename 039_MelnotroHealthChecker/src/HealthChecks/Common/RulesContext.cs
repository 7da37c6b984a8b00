/*
 * Shared context for rule-usage checks, built once per board. The constructor scans every rule and
 * collects the arguments of the given script functions into a set of used names, seeded with any
 * extra names passed in. When allTag is given and some rule's scope contains it, every name counts
 * as used and the scan stops early. IsUsedName answers from this state, and SetIsAllUsed lets a
 * caller override the flag afterwards.
 */
using System.Collections.Generic;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class RulesContext : IHealthCheckCommonContext
    {
        private readonly ISet<string> usedNames;
        private readonly RT_PCB.IPCB_Board board;
        private bool isAllUsed;

        public RulesContext(RT_PCB.IPCB_Board argBoard, IList<string> functions, string allTag = null, ISet<string> additionalUsed = null)
        {
            this.board = argBoard;
            this.isAllUsed = false;
            this.usedNames = new HashSet<string>();

            if (additionalUsed != null)
            {
                this.usedNames.UnionWith(additionalUsed);
            }

            IPCB_BoardIterator itr = argBoard.BoardIterator_Create();
            try
            {
                var objectSet = new RT_PCB.TObjectSet();
                objectSet.Set(TObjectId.eRuleObject);
                itr.AddFilter_ObjectSet(objectSet);
                IPCB_Primitive prim = itr.FirstPCBObject();

                while (prim != null)
                {
                    var rule = prim as RT_PCB.IPCB_Rule;

                    // The flag is rewritten for each rule, but the loop returns as soon as it
                    // turns true, so it stays false unless a tagged rule exists. After that early
                    // return, the used-name set holds only names from rules seen before the tagged
                    // one. The finally block still destroys the iterator.
                    if (allTag != null)
                    {
                        this.isAllUsed = RuleUtils.IsRuleContainsTag(rule, allTag);
                        if (this.isAllUsed)
                        {
                            return;
                        }
                    }
                    RuleUtils.CollectArgumentsFromScriptCallsInRule(this.usedNames, rule, functions);

                    prim = itr.NextPCBObject();
                }
            }
            finally
            {
                argBoard.BoardIterator_Destroy(ref itr);
            }
        }

        public bool IsUsedName(string name)
        {
            // An all-used context answers true for any name, including names that were never
            // collected.
            if (isAllUsed)
            {
                return true;
            }

            return this.usedNames.Contains(name);
        }

        public ISet<string> GetUsedNames()
        {
            // Returns the live set rather than a copy, so a caller's changes affect later
            // IsUsedName answers.
            return this.usedNames;
        }

        public bool IsAllUsed()
        {
            return isAllUsed;
        }

        public void SetIsAllUsed(bool value)
        {
            this.isAllUsed = value;
        }

        public RT_PCB.IPCB_Board GetBoard()
        {
            return this.board;
        }
    }
}
