/*
 * Compares PCB parameters purely by name. The name serves as unique id, handle and name, and as
 * the suffix of the display text, and matching uses that id. Because it derives from
 * ObjectComparer directly, it lacks the Net and Layer properties and the PCB converters, and
 * compares only Value, as a raw value.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Pcb.Converters;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal class PcbParameterComparer<TObj> : ObjectComparer<TObj> where TObj : RT_PCB.IPCB_Parameter
    {
        public PcbParameterComparer(PcbComparer pcbComparer) 
            : base(pcbComparer)
        {
        }

        protected override string GetUniqueId(TObj obj) => obj.GetName();
        protected override string GetHandle(TObj obj) => obj.GetName();
        /// <summary>
        /// A parameter named "Rev" displays as "Parameter Rev".
        /// </summary>
        protected override string GetDisplayText(TObj obj) => "Parameter " + obj.GetName();

        protected override string GetName(TObj obj) => obj.GetName();

        protected override string GetKind(TObj obj) => "Parameter";

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Value", obj => obj.GetValue());
        }
        
        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            return new MatchingMethodsProvider<TObj>.MatchingMethod[]
            {
                obj => GetUniqueId(obj)
            };
        }
    }
}
