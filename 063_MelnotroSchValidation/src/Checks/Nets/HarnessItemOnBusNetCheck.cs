/*
 * Reports harness-typed ports, sheet entries and harness connector outputs that connect to a bus.
 * It does this by fixing the base check's connection type to eBus and labelling the violation
 * "bus".
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class HarnessItemOnBusNetCheck : HarnessItemOnNetCheck
  {
    public HarnessItemOnBusNetCheck() : base(new[] { TErrorKind.HarnessItemOnBusNet }, ConnectionType.eBus)
    {
    }

    protected override BaseViolation CreateViolation(CoreObject obj)
    {
      return new HarnessItemOnWireOrBusNet(TErrorKind.HarnessItemOnBusNet, obj, "bus");
    }
  }
}
