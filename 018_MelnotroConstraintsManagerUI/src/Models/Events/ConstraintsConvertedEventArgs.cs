using System;
using System.Collections.Generic;
using Melnotro.ConstraintsManager.Abstractions;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>Rules moved between the basic and the advanced rules: the constraints whose rows are to be selected.</summary>
    public class ConstraintsConvertedEventArgs : EventArgs
    {
        public ConstraintsConvertedEventArgs(IReadOnlyList<IConstraintData> convertedConstraints)
        {
            ConvertedConstraints = convertedConstraints;
        }

        public IReadOnlyList<IConstraintData> ConvertedConstraints { get; }
    }
}
