// Stand-in for the host's Melnotro.BasicTypes helpers: colour names as the project files write them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro
{
    public static class BasicTypes
    {
        // The four directions of a step on the grid.
        public static readonly Rt_Schematic.TLeftRightSide[] AllDirections =
        {
            Rt_Schematic.TLeftRightSide.eLeft, Rt_Schematic.TLeftRightSide.eRight,
            Rt_Schematic.TLeftRightSide.eTop, Rt_Schematic.TLeftRightSide.eBottom
        };

        // The standard named colours, as BGR values.
        private static readonly Dictionary<string, uint> Colors = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "clBlack", 0x000000 }, { "clMaroon", 0x000080 }, { "clGreen", 0x008000 }, { "clOlive", 0x008080 },
            { "clNavy", 0x800000 }, { "clPurple", 0x800080 }, { "clTeal", 0x808000 }, { "clGray", 0x808080 },
            { "clSilver", 0xC0C0C0 }, { "clRed", 0x0000FF }, { "clLime", 0x00FF00 }, { "clYellow", 0x00FFFF },
            { "clBlue", 0xFF0000 }, { "clFuchsia", 0xFF00FF }, { "clAqua", 0xFFFF00 }, { "clWhite", 0xFFFFFF }
        };

        // The kind's name as the project files write it: the member name without its prefix.
        public static string GetWorkspaceObjectIdEnumAsString(RT_Workspace.TWorkspaceObjectId workspaceObjectId)
        {
            string name = workspaceObjectId.ToString();
            const string prefix = "cTWorkspaceObject_";
            return name.StartsWith(prefix) ? name.Substring(prefix.Length) : name;
        }

        // A connection code from the name a no-ERC marker writes for it: the member name after its last
        // '_' ("PinIn" for eConn_PinIn), or the code's number.
        public static bool TryGetConnectionCode(string name, out RT_Workspace.TConnectionCode code)
        {
            name = name?.Trim() ?? string.Empty;
            code = default(RT_Workspace.TConnectionCode);
            if (int.TryParse(name, out int number))
            {
                code = (RT_Workspace.TConnectionCode)number;
                return Enum.IsDefined(typeof(RT_Workspace.TConnectionCode), number);
            }

            string member = Enum.GetNames(typeof(RT_Workspace.TConnectionCode)).FirstOrDefault(n =>
                name.Length != 0 && string.Equals(n.Substring(n.LastIndexOf('_') + 1), name, StringComparison.OrdinalIgnoreCase));
            if (member == null)
                return false;
            code = (RT_Workspace.TConnectionCode)Enum.Parse(typeof(RT_Workspace.TConnectionCode), member);
            return true;
        }

        // The host's image list for the project panel is not here: no kind has an image (-1).
        public static int GetImageIndicesForObjects(RT_Workspace.TWorkspaceObjectId workspaceObjectId) => -1;

        public static bool TryGetColor(string name, out uint color)
        {
            return Colors.TryGetValue(name, out color);
        }

        public static bool TryGetColorString(uint color, out string name)
        {
            name = Colors.FirstOrDefault(pair => pair.Value == color).Key;
            return name != null;
        }
    }
}
