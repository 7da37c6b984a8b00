/*
 * Stores a parameter's name, type, visibility, read-only state, synchronisation flags, rule and
 * configurable flags, and description on top of the fields of the text class it derives from.
 * UpdateOwner hands a loose Comment parameter to its component instead of leaving it to the base
 * owner handling. CopyFieldsTo and SetDefault both run the base step first and then deal with the
 * parameter's own fields.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A named value shown as text: a component's or a sheet's parameter.
	/// </summary>
	public class SchDataParameter : SchDataComplexText, ISchDataParameter
	{
		public SchDataParameter(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A component's comment is stored as a parameter named Comment that names the component as
		/// owner: read back, it is the component's comment again, not one of its children.
		/// </summary>
		public override void UpdateOwner(ISchDataObjectList argList)
		{
			// All four conditions must hold: the parameter has no owner container yet, its object
			// id is exactly eParameter, its name equals Comment ignoring case, and the owner found
			// in the list is a SchDataComponent. In any other case base.UpdateOwner runs as usual.
			if (GetOwnerContainer() == null && GetObjectID() == TObjectId.eParameter && string.Equals(name, "Comment", System.StringComparison.OrdinalIgnoreCase) &&
				GetOwnerFromList(argList) is SchDataComponent component)
			{
				component.SetSchComment(this);
				// SetSchComment runs before SetOwnerContainerForFieldObjects, and the return keeps
				// base.UpdateOwner from also running for this parameter.
				component.SetOwnerContainerForFieldObjects();
				return;
			}
			base.UpdateOwner(argList);
		}

		public TParameterType GetParamType() => paramType;

		public void SetParamType(TParameterType argValue) => paramType = argValue;

		public string GetName() => name;

		/// <summary>
		/// Null becomes an empty string here and in SetDescription, so neither getter returns null.
		/// </summary>
		public void SetName(string value) => name = value ?? string.Empty;

		public bool GetShowName() => showName;

		public void SetShowName(bool value) => showName = value;

		public TParameter_ReadOnlyState GetReadOnlyState() => readOnlyState;

		public void SetReadOnlyState(TParameter_ReadOnlyState value) => readOnlyState = value;

		public bool GetAllowLibrarySynchronize() => allowLibrarySynchronize;

		public void SetAllowLibrarySynchronize(bool value) => allowLibrarySynchronize = value;

		public bool GetAllowDatabaseSynchronize() => allowDatabaseSynchronize;

		public void SetAllowDatabaseSynchronize(bool value) => allowDatabaseSynchronize = value;

		public string GetDescription() => description;

		public void SetDescription(string value) => description = value ?? string.Empty;

		public bool GetIsConfigurable() => isConfigurable;

		public void SetIsConfigurable(bool value) => isConfigurable = value;

		public bool GetIsRule() => isRule;

		public void SetIsRule(bool value) => isRule = value;

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// A target of another type receives only the base fields.
			if (argDataObject is not SchDataParameter target)
			{
				return;
			}
			target.paramType = paramType;
			target.name = name;
			target.showName = showName;
			target.readOnlyState = readOnlyState;
			target.allowLibrarySynchronize = allowLibrarySynchronize;
			target.allowDatabaseSynchronize = allowDatabaseSynchronize;
			target.isRule = isRule;
			target.description = description;
			target.isConfigurable = isConfigurable;
		}

		/// <summary>
		/// A new parameter is a visible, unnamed string that follows library and database updates.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			// Description and isConfigurable are not reset here, so they keep whatever values they
			// held before the call.
			base.SetDefault(argUnit);
			paramType = TParameterType.eParameterType_String;
			name = string.Empty;
			showName = false;
			readOnlyState = TParameter_ReadOnlyState.eParameter_ReadOnlyState_Normal;
			allowLibrarySynchronize = true;
			allowDatabaseSynchronize = true;
			isRule = false;
		}

		private TParameterType paramType;

		private string name = string.Empty;

		private bool showName;

		private TParameter_ReadOnlyState readOnlyState;

		/// <summary>
		/// Both synchronisation flags start true, which matches SetDefault, so a parameter created
		/// without SetDefault still has them set.
		/// </summary>
		private bool allowLibrarySynchronize = true;

		private bool allowDatabaseSynchronize = true;

		private bool isRule;

		private string description = string.Empty;

		private bool isConfigurable;
	}
}
