/*
 * Looks up a primitive's dominant unary rule and creates clearance rules on a board.
 */
using RT_PCB;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public class RuleHelper
    {
        /// <summary>
        /// Returns null for a null primitive, for a from-to object, or when the primitive has no
        /// board. Otherwise the board picks the dominant rule of the given kind.
        /// </summary>
        public static IPCB_Rule GetUnaryRuleForPrimitive(IPCB_Primitive primitive, TRuleKind ruleKind)
        {
            if (primitive == null)
            {
                return null;
            }

            var board = primitive.GetState_Board();
            if (primitive.GetState_ObjectID() == TObjectId.ePcbFromToObject || board == null)
            {
                return null;
            }

            return board.FindDominantRuleForObject(primitive, ruleKind);
        }

        /// <summary>
        /// The rule gets a name, two scope expressions and the any-net scope. It is registered with
        /// the board's primary warehouse before being returned.
        /// </summary>
        public static IPCB_ClearanceConstraint CreateClearanceRule(IPCB_Board2 board, string name, string scope1Expression, string scope2Expression)
        {
            var rule = board.CreateRuleObject(TRuleKind.eRule_Clearance) as IPCB_ClearanceConstraint;
            rule.SetState_Name(name);
            rule.SetState_Scope1Expression(scope1Expression);
            rule.SetState_Scope2Expression(scope2Expression);
            rule.SetState_NetScope(TNetScope.eNetScope_AnyNet);
            board.RegisterWithPrimaryWarehouse(rule);

            return rule;
        }
    }
}
