/*
 * Byte enum numbered implicitly from 0, so eRuleScopeBoard is 0 and eRuleScopeComponentClass is
 * 10; inserting a member shifts every later value.
 */
using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Scope of the PCB rule.
/// </summary>
[PublicAPI]
public enum TRuleScope : byte
{
    eRuleScopeBoard,
    eRuleScopeLayer,
    eRuleScopeFromTo,
    eRuleScopeFromToClass,
    eRuleScopeNet,
    eRuleScopeNetClass,
    eRuleScopeObjectKind,
    eRuleScopeRegion,
    eRuleScopePad,
    eRuleScopeComponent,
    eRuleScopeComponentClass,
}
