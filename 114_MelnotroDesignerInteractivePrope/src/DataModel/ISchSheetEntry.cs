/*
 * Declares a schematic sheet entry wrapper's editable name, port direction, arrow kind and two
 * uint colours, with group and font editing inherited.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public interface ISchSheetEntry : IWrapperGroupEdit<ISchSheetEntry>, IFontWrapperEditor
{
	string EntryName { get; set; }

	TPortIO PortIO { get; set; }

	string PortIODescription { get; }

	bool IsDefinedValue { get; }

	TArrowKind ArrowKind { get; set; }

	uint Color { get; set; }

	uint AreaColor { get; set; }
}
