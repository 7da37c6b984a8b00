/*
 * Connection and naming checks. The first tests whether a connection touches a blanket through a
 * net label or a pin junction. The second splits a designator into its letter prefix and trailing
 * digit index. The third tests whether two bus prefixes differ only by trailing digits.
 */
using System;
using Melnotro.Sch.Base;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Utils
{
  public static class ConnectionUtils
  {
    #region Public Methods

    /// <summary>
    /// Returns true at the first net label inside the blanket, then at the first junction with a
    /// pin inside it. Ids the provider maps to something other than a NetLabel, or to null, are
    /// skipped.
    /// </summary>
    public static bool IsConnectionPartOfBlanket(Connection connection, Blanket blanket, Func<Layer2Id, CoreObject> dataProvider)
    {
      foreach (Layer2Id netLabelId in connection.GetNetLabelsIds())
      {
        var netLabel = dataProvider(netLabelId) as NetLabel;
        if (netLabel != null && blanket.IsPointPartOfBlanket(netLabel.Location))
        {
          return true;
        }
      }

      foreach (var junction in connection.GetJunctions())
      {
        if (junction.HasPin() && blanket.IsPointPartOfBlanket(junction.Location))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Scans back over digits from before the suffix. For example, "R12" gives ["R", "12"], and
    /// "U3A" with suffixLength 1 gives ["U", "3"]. An all-digit "123" gives ["", "123"], and null
    /// or empty gives two empty strings.
    /// </summary>
    public static string[] GetDesignatorPrefixAndIndex(string designator, int suffixLength = 0)
    {
      if (string.IsNullOrEmpty(designator))
      {
        return new[] { string.Empty, string.Empty };
      }

      int splitter = designator.Length - suffixLength;
      while (splitter > 0 && char.IsDigit(designator[splitter - 1]))
      {
        splitter--;
      }

      return new[] { designator.Substring(0, splitter), designator.Substring(splitter, designator.Length - suffixLength - splitter) };
    }

    public static bool AreBusPrefixesCompatible(string srcBusPrefix, string dstBusPrefix)
    {
      // prefixA must be the longer string here. Only its characters beyond prefixB's length are
      // checked, and they must all be digits.
      bool CheckPrefixes(string prefixA, string prefixB)
      {
        for (int i = prefixB.Length; i < prefixA.Length; i++)
        {
          if (!char.IsDigit(prefixA[i]))
          {
            return false;
          }
        }

        return true;
      }

      if (srcBusPrefix.Equals(dstBusPrefix, StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      // Checked in both directions, ignoring case. For example, "DATA" and "data12" are
      // compatible, but "DATA" and "DATAX" are not.
      if (srcBusPrefix.StartsWith(dstBusPrefix, StringComparison.OrdinalIgnoreCase))
      {
        return CheckPrefixes(srcBusPrefix, dstBusPrefix);
      }

      return dstBusPrefix.StartsWith(srcBusPrefix, StringComparison.OrdinalIgnoreCase) && CheckPrefixes(dstBusPrefix, srcBusPrefix);
    }

    #endregion
  }
}
