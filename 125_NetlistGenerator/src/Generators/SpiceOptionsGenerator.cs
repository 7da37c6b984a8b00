/*
 * Writes one .OPTIONS line listing every option that differs from its configured default, followed
 * by an integration-method setting. Nothing is written when all options are default and the method
 * is Trapezoidal.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Config;

namespace NetlistGenerator.Generators
{
    public class SpiceOptionsGenerator : GeneratorBase
    {
        private readonly List<SpiceOption> spiceOptions;
        private readonly IntegrationMethodType methodType;

        public SpiceOptionsGenerator(List<SpiceOption> spiceOptions, IntegrationMethodType methodType)
        {
            this.spiceOptions = spiceOptions;
            this.methodType = methodType;
        }

        protected override void Generate()
        {
            if (AllOptionsAreDefault())
                return;
            GenerateSpiceOptions();
        }

        private void GenerateSpiceOptions()
        {
            var options = ".OPTIONS";
            foreach (var opt in spiceOptions)
            {
                if (SpiceOptionsConfig.OptionIsDefault(opt))
                    continue;
                // A true flag is written as the bare name and false as "NAME=0"; other values as
                // "NAME=value", e.g. " ITL1=200".
                if (opt.Value is bool)
                {
                    var boolValue = (bool)opt.Value;
                    var valueSuffix = boolValue ? string.Empty : "=0";
                    options += $" {opt.Info.Name}{valueSuffix}";
                }
                else
                {
                    options += $" {opt.Info.Name}={opt.Value}";
                }
            }
            options += GetMethodString();
            AddSpiceLine(options, ".OPTIONS");
        }

        private string GetMethodString()
        {
            // The enum's default value adds nothing; any other value adds METHOD=GEAR, plus MAXORD
            // for Gear2 to Gear6.
            if (methodType == default(IntegrationMethodType))
                return string.Empty;
            var method = " METHOD=GEAR";
            switch (methodType)
            {
                case IntegrationMethodType.Gear2:
                    method += " MAXORD=2";
                    break;
                case IntegrationMethodType.Gear3:
                    method += " MAXORD=3";
                    break;
                case IntegrationMethodType.Gear4:
                    method += " MAXORD=4";
                    break;
                case IntegrationMethodType.Gear5:
                    method += " MAXORD=5";
                    break;
                case IntegrationMethodType.Gear6:
                    method += " MAXORD=6";
                    break;
            }
            return method;
        }

        private bool AllOptionsAreDefault()
        {
            // Both the option list and the method must be at their defaults for the line to be
            // skipped.
            return spiceOptions.All(SpiceOptionsConfig.OptionIsDefault)
                   && methodType == IntegrationMethodType.Trapezoidal;
        }
    }
}
