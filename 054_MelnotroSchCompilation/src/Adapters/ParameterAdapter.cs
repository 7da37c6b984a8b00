using System;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A compiled parameter of a part, net, document or directive, as the DDM sees it. The owner is
    /// the object the parameter is reported on; the original owner is the object it was placed on
    /// (for example the parameter set whose parameters a net takes).
    /// </summary>
    public class ParameterAdapter : BaseAdapter, IParameter
    {
        public ParameterAdapter(Layer3Id id, ParameterInfo parameter, BaseAdapter ownerObject)
            : this(id, parameter, ownerObject, null)
        {
        }

        public ParameterAdapter(Layer3Id id, ParameterInfo parameter, BaseAdapter ownerObject, BaseAdapter originalOwnerObject)
            : base(id)
        {
            Parameter = parameter;
            OwnerObject = ownerObject;
            OriginalOwnerObject = originalOwnerObject ?? ownerObject;
        }

        public ParameterInfo Parameter { get; }

        protected BaseAdapter OwnerObject { get; }

        public BaseAdapter OriginalOwnerObject { get; }

        /// <summary>
        /// Orders parameters by name (alphanumerically, ignoring case), then by value.
        /// </summary>
        public static int Compare(ParameterAdapter parameter1, ParameterAdapter parameter2)
        {
            var result = BaseAdapter.Compare(parameter1, parameter2);
            if (result != 0 || parameter1 == null)
            {
                return result;
            }

            result = AlphaNumericComparatorFast.Instance.Compare(parameter1.DM_Name(), parameter2.DM_Name());
            return result != 0 ? result : string.CompareOrdinal(parameter1.DM_Value(), parameter2.DM_Value());
        }

        /// <summary>Same name (ignoring case) and same value.</summary>
        public bool AreSameByNameValue(string name, string value)
        {
            return string.Equals(DM_Name(), name, StringComparison.OrdinalIgnoreCase) && string.Equals(DM_Value(), value, StringComparison.Ordinal);
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eParameter;

        public override string DM_LongDescriptorString()
        {
            return "Parameter " + DM_Name() + "=" + DM_Value();
        }

        public override IDocument DM_OwnerDocument() => OwnerObject?.DM_OwnerDocument();

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eWorkspace_Parameter;

        public string DM_Name() => Parameter.Name;

        public string DM_Value() => Parameter.Value;

        /// <summary>The owner's name and the parameter's, e.g. "R1.Value".</summary>
        public string DM_FullName()
        {
            var ownerName = OwnerObject?.DM_ShortDescriptorString();
            return string.IsNullOrEmpty(ownerName) ? DM_Name() : ownerName + "." + DM_Name();
        }

        public bool DM_IsSystemParameter() => Parameter.IsSystemParameter();

        public string DM_UniqueId() => Parameter.UniqueId;

        public string DM_Description() => Parameter.Description;

        public bool DM_Visible() => Parameter.IsVisible;

        public void DM_SetValue(string value)
        {
            Parameter.SetValue(value);
        }

        /// <summary>The owner the parameter was placed on.</summary>
        public IDMObject DM_OriginalOwner() => OriginalOwnerObject;

        public override bool DM_IsInferredObject() => Parameter.IsVirtual;

        public virtual int DM_VariedValueItemCount() => 0;

        public virtual IVariedValueItem DM_VariedValueItems(int index)
        {
            throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_VariedValueItems), this);
        }

        /// <summary>A parameter without varied values equals another that has none either.</summary>
        public virtual bool DM_AreVariedValuesEqual(IParameter other)
        {
            return other.DM_VariedValueItemCount() == 0;
        }
    }
}
