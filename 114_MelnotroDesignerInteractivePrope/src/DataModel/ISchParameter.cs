/*
 * Declares a schematic parameter wrapper: name and value, placement, rotation, visibility and lock
 * state, with group editing over ISchParameter and font editing inherited. Members with only
 * getters, such as IsDefinedValue and CanBeDeleted, cannot be changed through this contract.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public interface ISchParameter : IWrapperGroupEdit<ISchParameter>, IFontWrapperEditor
{
	string TypeName { get; }

	string Name { get; set; }

	string Value { get; set; }

	bool IsDefinedValue { get; }

	bool IsOverriden { get; }

	bool VisibleValue { get; set; }

	bool Locked { get; set; }

	bool AllowSynchronize { get; set; }

	bool CanBeDeleted { get; }

	SmartNumericValue<int> X { get; set; }

	SmartNumericValue<int> Y { get; set; }

	TRotationBy90 Rotation { get; set; }
	
	MeasurementSystem MeasurementSystem { get; }
	
	bool Autoposition { get; set; }

	string PositionDisplayText { get; }

	bool ShowVisible { get; }

	bool ShowName { get; }

	bool ShowLocked { get; }

	bool ShowLibrarySynchronize { get; }

	bool VisibleName { get; set; }

	int SelectionKey { get; }

	/// <summary>
	/// Self can be both read and set, and it has the same interface type as the wrapper that
	/// exposes it.
	/// </summary>
	ISchParameter Self { get; set; }

	ISch_BasicContainer Container { get; }

	void RecalculateValue();
}
