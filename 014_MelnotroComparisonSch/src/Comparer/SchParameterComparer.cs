/*
 * Compares parameters with the complex-text properties plus name, name visibility, read-only
 * value, parameter type and the database and library synchronization flags. It replaces matching
 * rather than extending it: parameters are paired by handle and by name.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Matching;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchParameterComparer<TObj> : SchComplexTextComparer<TObj> where TObj : ISch_Parameter
    {
        public SchParameterComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Name", obj => obj.GetState_Name());
            RegisterProperty("ShowName", obj => obj.GetState_ShowName());
            RegisterProperty("ValueIsReadOnly", obj => obj.GetState_ValueIsReadOnly());
            RegisterProperty("ParamType", obj => obj.GetState_ParamType());
            RegisterProperty("AllowDatabaseSynchronize", obj => obj.GetState_AllowDatabaseSynchronize());
            RegisterProperty("AllowLibrarySynchronize", obj => obj.GetState_AllowLibrarySynchronize());
        }

        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            // Builds a fresh array instead of concatenating with base.GetMatchingMethods(), as the
            // label comparer does. Any matching keys from the complex-text comparer are therefore
            // not used for parameters.
            return new MatchingMethodsProvider<TObj>.MatchingMethod[]
                   {
                       new MatchingMethodsProvider<TObj>.MatchingMethod(obj => obj.GetState_Handle()),
                       new MatchingMethodsProvider<TObj>.MatchingMethod(obj => obj.GetState_Name())
                   };
        }
    }
}
