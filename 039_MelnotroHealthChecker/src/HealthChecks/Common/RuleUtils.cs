/*
 * Helpers for reading rule scope expressions and board classes. Argument collection scans an
 * expression for calls written as Name('arg'), for each target function name, and gathers the
 * quoted arguments. The rule-level variant runs this on both scope expressions and adds the
 * results to the caller's set, which drops duplicates. GetClassObjects walks the board's class
 * objects and gathers the member names of chosen classes of one member kind.
 */
using RT_PCB;
using System.Collections.Generic;
using ClassUtils = RT_PCB.ClassUtils;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public static class RuleUtils
    {
        public static void CollectArgumentsFromScriptCallsInRule(ISet<string> arguments, RT_PCB.IPCB_Rule rule, IList<string> targetFunctions)
        {
            CollectArgumentsFromExpression(arguments, rule.GetState_Scope1Expression(), targetFunctions);
            CollectArgumentsFromExpression(arguments, rule.GetState_Scope2Expression(), targetFunctions);
        }

        public static bool IsRuleContainsTag(RT_PCB.IPCB_Rule rule, string tag)
        {
            // A plain substring test on both scopes, so the tag also matches when it appears
            // inside a longer word.
            return rule.GetState_Scope1Expression().Contains(tag) || rule.GetState_Scope2Expression().Contains(tag);
        }

        public static void CollectArgumentsFromExpression(ISet<string> arguments, string expression, IList<string> targetFunctions)
        {
            foreach (string argument in GetArgumentsFromFunctions(expression, targetFunctions))
            {
                arguments.Add(argument);
            }
        }

        public static IList<string> GetArgumentsFromFunctions(string expression, IList<string> targetFunctions)
        {
            var result = new List<string>();

            // Results are grouped in the order of targetFunctions and may contain duplicates; the
            // set-based callers remove them.
            foreach (string targetFunction in targetFunctions)
            {
                GetArgumentsForFunctionName(expression, result, targetFunction);
            }

            return result;
        }

        public static void GetArgumentsForFunctionName(string expression, IList<string> result, string targetFunctions)
        {
            int startOfRuleName = 0;
            // Only the exact form, with the parenthesis directly followed by a single quote, is
            // found. Spaces in between or double quotes do not match.
            targetFunctions += "('";
            for (int endOfRuleName = 0; endOfRuleName < expression.Length; endOfRuleName++)
            {
                endOfRuleName = expression.IndexOf(targetFunctions, endOfRuleName);

                if (endOfRuleName < 0)
                {
                    break;
                }

                // Example: for "InNetClass('Power') or InNetClass('Gnd')", the pattern is found at
                // 0. Moving past its 12 characters reaches 12, the closing quote is at 17, and
                // "Power" is added. The loop increment then moves to 18, and the next search adds
                // "Gnd".
                endOfRuleName += targetFunctions.Length;
                startOfRuleName = endOfRuleName;
                endOfRuleName = expression.IndexOf('\'', endOfRuleName);
                // A pattern with no closing quote ends the scan, and that partial argument is not
                // added.
                if (endOfRuleName < 0)
                {
                    break;
                }

                result.Add(expression.Substring(startOfRuleName, endOfRuleName - startOfRuleName));
            }
        }

        public static ISet<string> GetClassObjects(RT_PCB.IPCB_Board argBoard, ISet<string> classesToCheck, TClassMemberKind classType)
        {
            var classesMembers = new HashSet<string>();
            IPCB_BoardIterator itr = argBoard.BoardIterator_Create();

            try
            {
                var objectSet = new RT_PCB.TObjectSet();
                objectSet.Set(TObjectId.eClassObject);
                itr.AddFilter_ObjectSet(objectSet);
                IPCB_Primitive prim = itr.FirstPCBObject();

                while (prim != null)
                {
                    var currClass = prim as RT_PCB.IPCB_ObjectClass2;

                    // Classes of another member kind are skipped. For a matching kind, every
                    // member name is added only when the class name is in classesToCheck, and
                    // members shared across classes collapse in the set.
                    if (currClass.GetState_MemberKind() == classType)
                    {
                        int members = currClass.GetState_MembersCount();

                        for (int memberIndex = 0; memberIndex < members; memberIndex++)
                        {
                            if (classesToCheck.Contains(currClass.GetState_Name()))
                            {
                                string member = currClass.GetState_MemberName(memberIndex);
                                classesMembers.Add(member);
                            }
                        }
                    }

                    prim = itr.NextPCBObject();
                }
            }
            finally
            {
                // Placed in finally so the iterator is destroyed even if reading a class throws.
                argBoard.BoardIterator_Destroy(ref itr);
            }

            return classesMembers;
        }
    }
}
