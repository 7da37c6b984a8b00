/*
 * Refreshes a placed schematic component from a library reference component, either fully or only
 * its symbol graphics. Both public update paths save the part's location, orientation and
 * mirroring, move it to an unrotated, unmirrored origin, copy from the reference, then reapply the
 * saved transform in reverse order. The full path also saves which model implementation is current
 * for each model type and restores that choice afterwards. Both paths save and restore custom pin
 * function names when that feature is on. Parameter handling follows an optional options object
 * built from ItemManager.dll by CreateUpdateParameterOptions, or else a smart-update rule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Basic;
using DXP;
using SCHInterfaces;
using Rt_Schematic;
using RT_SchDataModel;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using RT_ProductFeatureInterfaces;
using RT_Workspace;
using TLocation = rt_basic.TLocation;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class ComponentUtils
	{
		/// <summary>
		/// Read once when the type is initialised, so later changes to the feature setting are not
		/// seen by this class.
		/// </summary>
		private static readonly bool EnableCustomPinNames = IoCProvider.Resolve<ISchematicFeatures>().CustomNamesForMultifunctionalPins();

		/// <summary>
		/// Returns false without touching anything when either part is null, otherwise true. The
		/// steps run in a fixed order. Model choices and pin names are captured before any copy.
		/// Graphics and implementations are copied next, then identity and display fields, then the
		/// comment text. Pins are rerouted if a command manager is given. Only after PostProcess
		/// are model choices and pin names put back, so the copies do not overwrite them.
		/// </summary>
		public static bool UpdatePartFromReference_Full(SchComponent partToChange, SchComponent referencePart, IUpdateParameterOptions updateParameterOptions, SchComponent.UpdateComment updateComment, ISchCommandManagerExt commandManager)
		{
			if ((partToChange == null) || (referencePart == null))
			{
				return false;
			}
			// Keyed by model type, ignoring case, and holding the name of the model that was
			// current before the update.
			Dictionary<string, string> modelInfoDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			ComponentUtils.SaveModelInformation(modelInfoDict, partToChange);
			PinFunctionsState customPinNames = null;
			if (EnableCustomPinNames)
			{
				customPinNames = new PinFunctionsState(partToChange);
			}
			partToChange.UpdatePart_PreProcess();
			ComponentUtils.UpdatePart_GraphicalElements(partToChange, referencePart, updateParameterOptions);
			// Kind, description, library and table names, identifiers and colour settings are
			// taken from the reference as they are, replacing the part's values.
			partToChange.DataObject.SetComponentKind(referencePart.DataObject.GetComponentKind());
			partToChange.DataObject.SetComponentDescription(referencePart.DataObject.GetComponentDescription());
			partToChange.DataObject.SetSourceLibraryName(referencePart.DataObject.GetSourceLibraryName());
			partToChange.DataObject.SetDatabaseTableName(referencePart.DataObject.GetDatabaseTableName());
			partToChange.DataObject.SetUseLibraryName(referencePart.DataObject.GetUseLibraryName());
			partToChange.DataObject.SetUseDBTableName(referencePart.DataObject.GetUseDBTableName());
			partToChange.DataObject.SetDesignItemId(referencePart.DataObject.GetDesignItemId());
			partToChange.DataObject.SetLibReference(referencePart.DataObject.GetLibReference());
			partToChange.DataObject.SetSymbolVaultGUID(referencePart.DataObject.GetSymbolVaultGUID());
			partToChange.DataObject.SetSymbolItemGUID(referencePart.DataObject.GetSymbolItemGUID());
			partToChange.DataObject.SetSymbolRevisionGUID(referencePart.DataObject.GetSymbolRevisionGUID());
			partToChange.DataObject.SetOverideColors(referencePart.DataObject.GetOverideColors());
			partToChange.DataObject.SetPinColor(referencePart.DataObject.GetPinColor());
			partToChange.DataObject.SetVaultGUID(referencePart.DataObject.GetVaultGUID());
			partToChange.DataObject.SetItemGUID(referencePart.DataObject.GetItemGUID());
			partToChange.DataObject.SetRevisionGUID(referencePart.DataObject.GetRevisionGUID());
			partToChange.SetState_Color(referencePart.GetState_Color());
			partToChange.SetState_AreaColor(referencePart.GetState_AreaColor());
			partToChange.SetState_ShowHiddenPins(referencePart.DataObject.GetShowHiddenPins());
			partToChange.SetState_DesignatorLocked(referencePart.DataObject.GetDesignatorLocked());
			partToChange.SetState_PartIdLocked(referencePart.DataObject.GetPartIdLocked());
			partToChange.SetState_PinsMoveable(referencePart.DataObject.GetPinsMoveable());
			// Any other value leaves the comment text as it was. CopyLibraryReference reads the
			// lib reference copied just above, so it must run after that setter.
			switch (updateComment)
			{
			case SchComponent.UpdateComment.CopyNewComment:
				partToChange.GetState_Comment().SetState_Text(referencePart.GetState_Comment().GetState_Text());
				break;
			case SchComponent.UpdateComment.CopyLibraryReference:
				partToChange.GetState_Comment().SetState_Text(partToChange.DataObject.GetLibReference());
				break;
			}
			// Without a command manager, pins are not re-synchronised or rerouted, but the rest of
			// the update still happens.
			if (commandManager != null)
			{
				commandManager.SetObject(partToChange);
				commandManager.UpdatePinsAndReroute();
			}
			partToChange.UpdatePart_PostProcess();
			// Runs after implementations have been copied from the reference in
			// UpdatePart_GraphicalElements, so the earlier model choice is applied to the new
			// implementation list.
			ComponentUtils.RestoreModelInformation(modelInfoDict, partToChange);
            customPinNames?.RestoreStateAfterUpdateFromLibrary(partToChange);
			return true;
		}

		/// <summary>
		/// Copies only the reference's primitives, its lib reference and, when asked, its component
		/// kind; parameters and implementations are not copied. Comment and designator display
		/// attributes come from the reference unless preferences say placed values override the
		/// library. When parameter locations are preserved, their orientation is kept.
		/// </summary>
		public static bool UpdatePartFromReference_Symbol(SchComponent partToUpdate, SchComponent referencePart, bool updateComponentKind, IUpdateParameterOptions updateParameterOptions)
		{
			if ((partToUpdate == null) || (referencePart == null))
			{
				return false;
			}
			PinFunctionsState customPinNames = null;
			if (EnableCustomPinNames)
			{
				customPinNames = new PinFunctionsState(partToUpdate);
			}
			partToUpdate.UpdatePart_PreProcess();
			TLocation sLocation = partToUpdate.GetState_Location();
			TRotationBy90 sOrientation = partToUpdate.GetState_Orientation();
			bool sMirroredState = partToUpdate.GetState_IsMirrored();
			// Moving to the origin and then undoing mirror and rotation puts the part in the same
			// unrotated frame as the reference, so the copied primitives land at the right
			// relative positions.
			partToUpdate.SetState_xSizeySize();
			partToUpdate.MoveToXY(0, 0);
			if (partToUpdate.GetState_IsMirrored())
			{
				partToUpdate.Mirror(partToUpdate.GetState_Location());
			}
			if (partToUpdate.GetState_Orientation() != TRotationBy90.r0)
			{
				// Treats the orientation as a count of quarter turns: an orientation of 1 rotates
				// by 3 more, completing a full turn back to r0.
				partToUpdate.RotateBy90(partToUpdate.GetState_Location(), (TRotationBy90)(4 - (int)partToUpdate.GetState_Orientation()));
			}
			referencePart.CopyTo_PrimitivesOnly(partToUpdate);
			// The saved transform is reapplied in the reverse order of its removal: rotate, then
			// mirror, then move back to the saved location.
			if (sOrientation != TRotationBy90.r0)
			{
				partToUpdate.RotateBy90(partToUpdate.GetState_Location(), sOrientation);
			}
			if (sMirroredState)
			{
				partToUpdate.Mirror(partToUpdate.GetState_Location());
			}
			partToUpdate.MoveToXY(sLocation.X, sLocation.Y);
			partToUpdate.SetState_xSizeySize();
			partToUpdate.SetState_LibReference(referencePart.GetState_LibReference());
			if (updateComponentKind)
			{
				partToUpdate.SetState_ComponentKind(referencePart.GetState_ComponentKind());
			}
			// A null options object means locations are not preserved.
			bool preserveParameterSizes = updateParameterOptions?.GetPreserveParameterLocations() ?? false;
			if (!Preferences.SchDataPreferences.Instance.GetDefaultPrimOverridesLibraryComment())
			{
				ISchParameter comment = partToUpdate.GetState_Comment();
				TRotationBy90 sOrientation2 = comment.GetState_Orientation();
				referencePart.GetState_Comment().CopyTo_DisplayAttributes(comment);
				if (preserveParameterSizes)
				{
					comment.SetState_Orientation(sOrientation2);
				}
			}
			if (!Preferences.SchDataPreferences.Instance.GetDefaultPrimOverridesLibraryDesignator())
			{
				IDesignator designator = partToUpdate.GetState_Designator();
				TRotationBy90 sOrientation3 = designator.GetState_Orientation();
				referencePart.GetState_Designator().CopyTo_DisplayAttributes(designator);
				if (preserveParameterSizes)
				{
					designator.SetState_Orientation(sOrientation3);
				}
			}
			partToUpdate.UpdatePart_PostProcess();
			customPinNames?.RestoreStateAfterUpdateFromLibrary(partToUpdate);
			return true;
		}

		/// <summary>
		/// Records only the first current implementation of each model type; later current ones of
		/// the same type, compared ignoring case, are skipped. Example: current SIM models "A" then
		/// "B" store SIM → "A".
		/// </summary>
		private static void SaveModelInformation(Dictionary<string, string> modelInfoDict, SchComponent partToChange)
		{
			modelInfoDict.Clear();
			foreach (IImplementation iImplementation in SchIterator.GetObjects<IImplementation>(partToChange.DataObject, TLookupDepth.eLookupFirstLevel, TObjectId.eImplementation))
			{
				if (iImplementation.GetState_IsCurrent() && !modelInfoDict.ContainsKey(iImplementation.GetState_ModelType()))
				{
					modelInfoDict.Add(iImplementation.GetState_ModelType(), iImplementation.GetState_ModelName());
				}
			}
		}

		/// <summary>
		/// For each saved type with no current implementation after the update, the model whose
		/// name matches the saved name becomes current and every other model of that type is
		/// cleared. Example: saved SIM → "R1", and new SIM models "A" and "R1" with none current,
		/// so "R1" becomes current. If no name matches, all models of that type end up not current.
		/// Types that already have a current model are left alone.
		/// </summary>
		private static void RestoreModelInformation(Dictionary<string, string> modelInfoDict, SchComponent partToChange)
		{
			Dictionary<string, List<IImplementation>> modelDict = new Dictionary<string, List<IImplementation>>(StringComparer.OrdinalIgnoreCase);
			HashSet<string> currentAlreadySetDict = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (IImplementation iImplementation in SchIterator.GetObjects<IImplementation>(partToChange.DataObject, TLookupDepth.eLookupFirstLevel, TObjectId.eImplementation))
			{
				string sModelType = iImplementation.GetState_ModelType();
				if (!modelDict.TryGetValue(sModelType, out List<IImplementation> modelArr))
				{
					modelArr = new List<IImplementation>();
					modelDict.Add(sModelType, modelArr);
				}
				modelArr.Add(iImplementation);
				if (iImplementation.GetState_IsCurrent())
				{
					currentAlreadySetDict.Add(sModelType);
				}
			}
			foreach (KeyValuePair<string, string> item in modelInfoDict)
			{
				string key = item.Key;
				if (!currentAlreadySetDict.Contains(key) && modelDict.TryGetValue(key, out List<IImplementation> modelArr))
				{
					foreach (IImplementation model in modelArr)
					{
						model.SetState_IsCurrent(string.Equals(model.GetState_ModelName(), item.Value, StringComparison.OrdinalIgnoreCase));
					}
				}
			}
		}

		/// <summary>
		/// Moves the part to the origin without moving auto-positioned parameters, then copies
		/// primitives, parameters and implementations from the reference. It then settles comment
		/// and designator display, reapplies the saved transform, offsets parameters as the rules
		/// below decide and takes the reference's component kind.
		/// </summary>
		private static void UpdatePart_GraphicalElements(SchComponent partToUpdate, SchComponent referencePart, IUpdateParameterOptions updateParameterOptions)
		{
			TLocation sLocation = partToUpdate.GetState_Location();
			TRotationBy90 sOrientation = partToUpdate.GetState_Orientation();
			bool sMirroredState = partToUpdate.GetState_IsMirrored();
			// Fonts and colours are captured before the copy so they can be put back when placed
			// values override library ones.
			int designatorFontId = partToUpdate.GetState_Designator().GetState_FontId();
			uint designatorColor = partToUpdate.GetState_Designator().GetState_Color();
			int commentFontId = partToUpdate.GetState_Comment().GetState_FontId();
			uint commentColor = partToUpdate.GetState_Comment().GetState_Color();
			partToUpdate.SetState_xSizeySize();
			partToUpdate.MoveToXY(0, 0);
			if (partToUpdate.GetState_IsMirrored())
			{
				partToUpdate.MirrorDontMoveAutoposParams(partToUpdate.GetState_Location());
			}
			if (partToUpdate.GetState_Orientation() != TRotationBy90.r0)
			{
				partToUpdate.RotateBy90DontMoveAutoposParams(partToUpdate.GetState_Location(), (TRotationBy90)(4 - (int)partToUpdate.GetState_Orientation()));
			}
			// Decided before copying, from the part's own flag or from matching saved vault and
			// item identifiers.
			bool smartUpdateParams = partToUpdate.GetState_SmartUpdateParams() || ComponentUtils.IsSmartUpdateParams(partToUpdate, referencePart);
			bool originalRefSmartUpdateParams = referencePart.GetState_SmartUpdateParams();
			// The finally sets the reference's smart-update flag back to the value read above even
			// if a copy call throws, so the reference keeps the flag it came in with.
			try
			{
				referencePart.CopyTo_PrimitivesOnly(partToUpdate);
				referencePart.CopyTo_ParametersOnlyForLibUpdate(partToUpdate, updateParameterOptions);
				referencePart.LockImplementationsIfIntegrated();
				referencePart.CopyTo_ImplementationsOnly(partToUpdate);
			}
			finally
			{
				referencePart.SetState_SmartUpdateParams(originalRefSmartUpdateParams);
			}
			// When placed values override the library, only font and colour are restored; other
			// display attributes stay as the copy left them.
			if (Preferences.SchDataPreferences.Instance.GetDefaultPrimOverridesLibraryComment())
			{
				partToUpdate.GetState_Comment().SetState_FontId(commentFontId);
				partToUpdate.GetState_Comment().SetState_Color(commentColor);
			}
			else
			{
				ComponentUtils.CopyParamDisplayAttributes(partToUpdate.GetState_Comment(), referencePart.GetState_Comment(), partToUpdate, smartUpdateParams, updateParameterOptions);
			}
			if (Preferences.SchDataPreferences.Instance.GetDefaultPrimOverridesLibraryDesignator())
			{
				partToUpdate.GetState_Designator().SetState_FontId(designatorFontId);
				partToUpdate.GetState_Designator().SetState_Color(designatorColor);
			}
			else
			{
				ComponentUtils.CopyParamDisplayAttributes(partToUpdate.GetState_Designator(), referencePart.GetState_Designator(), partToUpdate, smartUpdateParams, updateParameterOptions);
			}
			if (sOrientation != TRotationBy90.r0)
			{
				partToUpdate.RotateBy90DontMoveAutoposParams(partToUpdate.GetState_Location(), sOrientation);
			}
			if (sMirroredState)
			{
				partToUpdate.MirrorDontMoveAutoposParams(partToUpdate.GetState_Location());
			}
			partToUpdate.MoveToXY(sLocation.X, sLocation.Y);
			partToUpdate.SetState_xSizeySize();
			// Options take precedence. With options, parameters move to default offsets unless
			// locations are preserved. Without options, they move only when this is not a smart
			// update.
			if (updateParameterOptions != null)
			{
				if (!updateParameterOptions.GetPreserveParameterLocations())
				{
					partToUpdate.OffsetParameters_Default();
				}
			}
			else if (!smartUpdateParams)
			{
				partToUpdate.OffsetParameters_Default();
			}
			partToUpdate.SetState_ComponentKind(referencePart.GetState_ComponentKind());
		}

		/// <summary>
		/// Copies every display attribute from the library parameter, then restores some of the
		/// part's saved values. When options are given they decide hidden state and orientation
		/// separately, and if locations are not preserved the location follows the reference.
		/// Without options, a smart update restores both hidden state and orientation, and
		/// otherwise the copied attributes stand.
		/// </summary>
		private static void CopyParamDisplayAttributes(ISchParameter partParam, ISchParameter refParam, SchComponent part, bool smartUpdate, IUpdateParameterOptions updateParameterOptions)
		{
			TRotationBy90 sOrientation = partParam.GetState_Orientation();
			bool sHidden = partParam.GetState_IsHidden();
			refParam.CopyTo_DisplayAttributes(partParam);
			if (updateParameterOptions != null)
			{
				if (updateParameterOptions.GetPreserveParameterVisibility())
				{
					partParam.SetState_IsHidden(sHidden);
				}
				if (updateParameterOptions.GetPreserveParameterLocations())
				{
					partParam.SetState_Orientation(sOrientation);
					partParam.UpDateFontFromOrientation();
				}
				else
				{
					partParam.SetState_Location(refParam.GetState_Location());
				}
			}
			else if (smartUpdate)
			{
				partParam.SetState_IsHidden(sHidden);
				partParam.SetState_Orientation(sOrientation);
				partParam.UpDateFontFromOrientation();
			}
		}

		/// <summary>
		/// True only when the part has non-empty saved vault and item identifiers and both equal
		/// the reference's, ignoring case. An empty value on the part always gives false.
		/// </summary>
		private static bool IsSmartUpdateParams(SchComponent partToUpdate, SchComponent referencePart)
		{
			return (!string.IsNullOrEmpty(partToUpdate.GetState_SaveVaultGUID()) && !string.IsNullOrEmpty(partToUpdate.GetState_SaveItemGUID()) && string.Equals(partToUpdate.GetState_SaveVaultGUID(), referencePart.GetState_SaveVaultGUID(), StringComparison.OrdinalIgnoreCase) && string.Equals(partToUpdate.GetState_SaveItemGUID(), referencePart.GetState_SaveItemGUID(), StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Loads ItemManager.dll from the directory of the executing assembly and keeps the handle
		/// for later calls. Returns null when the library cannot be loaded or the export cannot be
		/// resolved. A failed load leaves the handle at zero, so the next call tries again.
		/// </summary>
		public static IUpdateParameterOptions CreateUpdateParameterOptions()
		{
			if (itemManagerLibraryHandle == IntPtr.Zero)
			{
				itemManagerLibraryHandle = WindowsAPI.LoadLibrary(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ItemManager.dll"));
				if (itemManagerLibraryHandle == IntPtr.Zero)
				{
					return null;
				}
			}
			IUpdateParameterOptions updateParameterOptions = null;
			((CreateUpdateParameterOptionsFunc)WindowsAPI.GetFunctionAddress(itemManagerLibraryHandle, "CreateUpdateParameterOptions", typeof(CreateUpdateParameterOptionsFunc)))?.Invoke(out updateParameterOptions);
			return updateParameterOptions;
		}

		/// <summary>
		/// Stays zero until the first successful load and is not freed in this class.
		/// </summary>
		private static IntPtr itemManagerLibraryHandle = IntPtr.Zero;

		/// <summary>
		/// Signature of the native export: stdcall, handing back the options as a COM interface
		/// through an out parameter.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		private delegate int CreateUpdateParameterOptionsFunc([MarshalAs(UnmanagedType.Interface)] out IUpdateParameterOptions updateParameterOptions);
	}
}
