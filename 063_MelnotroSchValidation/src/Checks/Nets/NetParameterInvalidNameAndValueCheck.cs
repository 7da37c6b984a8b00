/*
 * Checks the parameters held by differential pair directives and parameter sets. It adds at most
 * one invalid-name violation and one invalid-value violation for each set. Both Visit overloads
 * route into Check, which walks the set's parameters and stops evaluating each kind of problem
 * once it has been reported.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class NetParameterInvalidNameAndValueCheck : SchematicViolationCheck
  {
    public NetParameterInvalidNameAndValueCheck() : base(new[] { TErrorKind.InvalidNetParameterName, TErrorKind.InvalidNetParameterValue })
    {
    }

    public override void Visit(DifferentialPair diffPair)
    {
      this.Check(diffPair);
    }

    public override void Visit(ParameterSet parameterSet)
    {
      this.Check(parameterSet);
    }

    private void Check(ParameterSetBase parameterSetBase)
    {
      // Each flag turns true once its kind of violation has been added, and that test is then
      // skipped for later parameters. For the parameters ("", "5") and ("", ""), the first gives
      // the name violation, the second gives the value violation, and neither is repeated.
      var nameResult = false;
      var valueResult = false;
      foreach (var parameter in parameterSetBase.Parameters)
      {
        if (!nameResult)
        {
          nameResult = this.CheckInvalidName(parameter.SchData, parameterSetBase);
        }

        if (!valueResult)
        {
          valueResult = this.CheckInvalidValue(parameter.SchData, parameterSetBase);
        }
      }
    }

    private bool CheckInvalidName(ISchDataParameter parameterData, ParameterSetBase parameterSetBase)
    {
      // A name counts as invalid only when it is null or empty.
      if (!string.IsNullOrEmpty(parameterData.GetName()))
      {
        return false;
      }

      this.AddViolation(new NetParameterInvalidNameAndValue(TErrorKind.InvalidNetParameterName, parameterSetBase),
        Suppression.GetNoErcsCollectiveInfo(parameterSetBase));
      return true;

    }

    private bool CheckInvalidValue(ISchDataParameter parameterData, ParameterSetBase parameterSetBase)
    {
      var text = parameterData.GetText();
      // A value is invalid when it is null, empty, or an asterisk as tested by IsAsterisk.
      if (string.IsNullOrEmpty(text) || text.IsAsterisk())
      {
        this.AddViolation(new NetParameterInvalidNameAndValue(TErrorKind.InvalidNetParameterValue, parameterSetBase),
          Suppression.GetNoErcsCollectiveInfo(parameterSetBase));
        return true;
      }

      return false;
    }
  }
}
