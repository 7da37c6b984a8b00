/*
 * Entry in a rule-kind list: a null RuleKind is the "[All Rules]" entry, and any other kind is
 * named through RuleKindDescription; Data holds an untyped payload.
 */
using Melnotro.PCB.DocumentViews.Converters;
using Melnotro.Pcb.Common.Helpers;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Models
{
    public class RuleClass
    {
        public TRuleKind? RuleKind { get; set; }

        [ReportColumn("Name", 35)]
        public string Name
        {
            get
            {
                if (RuleKind == null)
                {
                    return "[All Rules]";
                }

                return RuleKindDescription.GetDescription(RuleKind.Value);
            }
        }

        public object Data { get; set; }
    }
}
