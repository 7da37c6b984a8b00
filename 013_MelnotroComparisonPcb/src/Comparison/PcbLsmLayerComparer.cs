/*
 * Compares layers from the layer stack manager; these derive from ObjectComparer directly rather
 * than from the PCB primitive base. A layer's unique id is its parent stack name plus its own
 * name. That id is also its display text and its only matching method, while the handle is the
 * layer's Id. Thickness, material, dielectric constant and loss tangent are read by name through
 * Helper.
 */
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Matching;
using Rt_LayerStackManager.Interfaces;

namespace Melnotro.Comparison.Pcb.Comparison
{
    class PcbLsmLayerComparer<TObj> :
        ObjectComparer<TObj>
        where TObj : ILsmSdkLayer
    {
        public PcbLsmLayerComparer(PcbComparer pcbComparer)
            : base(pcbComparer)
        {
        }

        protected override string GetUniqueId(TObj obj)
        {
            var stack = obj.GetState_ParentStack();
            // With a parent stack S and layer L1 the id is "S-L1"; a layer with no parent stack
            // uses just "L1".
            return stack != null ? stack.GetState_Name() + "-" + obj.GetState_Name() : obj.GetState_Name();
        }

        protected override string GetHandle(TObj obj)
        {
            return obj.GetState_Id();
        }

        protected override string GetDisplayText(TObj obj)
        {
            return GetUniqueId(obj);
        }

        protected override string GetName(TObj obj)
        {
            return obj.GetState_Name();
        }

        protected override string GetKind(TObj obj)
        {
            return "LsmLayer";
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Thickness", obj => Helper.GetPropertyByName(obj, "Thickness"));
            RegisterProperty("Material", obj => Helper.GetPropertyByName(obj, "Material"));
            RegisterProperty("DielectricConstant", obj => Helper.GetPropertyByName(obj, "DielectricConstant"));
            RegisterProperty("LossTangent", obj => Helper.GetPropertyByName(obj, "LossTangent"));
        }

        protected override System.Collections.Generic.IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            // Pairs are decided by the stack-qualified name alone, so same-named layers in
            // different stacks do not match each other.
            return new MatchingMethodsProvider<TObj>.MatchingMethod[] { obj => GetUniqueId(obj) };
        }
    }
}
