/*
 * Supplies the layer stack UI's localized strings by key from the embedded Resources table. Every
 * property read does a fresh lookup. Culture chooses the language; while it is null, the
 * ResourceManager uses the current UI culture. Lookups fall back to the neutral resources when the
 * chosen culture lacks a key.
 */
using System.Globalization;
using System.Resources;

namespace Melnotro.LayerStackManager.UI.Properties
{
  /// <summary>
  /// The strings of Resources.resx.
  /// </summary>
  internal static class Resources
  {
    /// <summary>
    /// The base name must match the embedded resource's full name; otherwise every lookup throws
    /// MissingManifestResourceException.
    /// </summary>
    private static readonly ResourceManager resourceManager =
      new ResourceManager("Melnotro.LayerStackManager.UI.Properties.Resources", typeof(Resources).Assembly);

    internal static CultureInfo Culture { get; set; }

    /// <summary>
    /// GetString returns null for a key missing from every culture searched.
    /// </summary>
    internal static string UIBoardRender_InsertBeforeCommand => resourceManager.GetString("UIBoardRender_InsertBeforeCommand", Culture);
    internal static string UIBoardRender_InsertAfterCommand => resourceManager.GetString("UIBoardRender_InsertAfterCommand", Culture);
    internal static string UIBoardRender_InsertIntoCommand => resourceManager.GetString("UIBoardRender_InsertIntoCommand", Culture);
    internal static string UIAction_Copy => resourceManager.GetString("UIAction_Copy", Culture);
    internal static string UIAction_Paste => resourceManager.GetString("UIAction_Paste", Culture);
    internal static string UIAction_RemoveBoardSubstack => resourceManager.GetString("UIAction_RemoveBoardSubstack", Culture);
    internal static string UIBoard_Substacks => resourceManager.GetString("UIBoard_Substacks", Culture);
    internal static string UIBoard_LayerCount => resourceManager.GetString("UIBoard_LayerCount", Culture);
    internal static string UIBoard_ViaStructure => resourceManager.GetString("UIBoard_ViaStructure", Culture);
    internal static string UIBoard_SurfaceFinish => resourceManager.GetString("UIBoard_SurfaceFinish", Culture);
    internal static string UIBoard_TotalThickness => resourceManager.GetString("UIBoard_TotalThickness", Culture);
  }
}
