/*
 * Reports harness-typed ports, sheet entries and harness connector outputs that connect to a wire
 * net. It does this by fixing the base check's connection type to eNet and labelling the violation
 * "wire".
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class HarnessItemOnWireNetCheck : HarnessItemOnNetCheck
  {
    public HarnessItemOnWireNetCheck() : base(new[] { TErrorKind.HarnessItemOnWireNet }, ConnectionType.eNet)
    {
    }

    protected override BaseViolation CreateViolation(CoreObject obj)
    {
      return new HarnessItemOnWireOrBusNet(TErrorKind.HarnessItemOnWireNet, obj, "wire");
    }
  }
}
