/*
 * Saves one component into a new single-component library file at a given address. When the
 * component is the one currently open in its owner library's editor, its primitives are moved back
 * from the editor first and returned there afterward, even if saving throws. Some library settings
 * and identifiers are copied from the owner library. The file is written to a local cached path in
 * the V6 binary format and then copied over the target.
 */
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using RT_SchDataModel;
using SCHInterfaces;
using System.IO;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class SchLibQuickWriter
	{
		public static void SaveComponentToLibrary(ISchComponent component, string vfsAddress)
		{
			// Does nothing if the factory cannot create a library object.
			if (ObjectsFactory.Instance.CreateObjectById(TObjectId.eSchLib) is not SchLib schLib)
			{
				return;
			}
			bool primitivesTransferred = false;
			ISchLib? ownerSchLib = component.GetOwnerDocumentExt() as ISchLib;
			// Primitives are pulled back from the editor and the folder, lifecycle,
			// revision-naming and vault GUIDs are copied only for the component currently being
			// edited.
			if (ownerSchLib != null && component == ownerSchLib.GetState_CurrentSchComponent())
			{
				ownerSchLib.TransferComponentsPrimitivesBackFromEditor();
				schLib.SetState_FolderGUID(ownerSchLib.GetState_FolderGUID());
				schLib.SetState_LifeCycleDefinitionGUID(ownerSchLib.GetState_LifeCycleDefinitionGUID());
				schLib.SetState_RevisionNamingSchemeGUID(ownerSchLib.GetState_RevisionNamingSchemeGUID());
				schLib.SetState_ReleaseVaultGUID(ownerSchLib.GetState_ReleaseVaultGUID());
				primitivesTransferred = true;
			}
			// Display settings for showing hidden pins and AlwaysShowCD are copied from any owning
			// library.
			if (ownerSchLib != null)
			{
				schLib.SetState_AlwaysShowCD(ownerSchLib.GetState_AlwaysShowCD());
				schLib.SetState_ShowHiddenPins(ownerSchLib.GetState_ShowHiddenPins());
			}
			// The new library receives the object returned by I_Replicate_SetOriginal, not the
			// caller's component instance.
			ISchComponent schComponent = component.I_Replicate_SetOriginal() as ISchComponent;
			schLib.AddComponent(schComponent);
			string cachedFilename = string.Empty;
			// Fills cachedFilename with the local path that the save writes to before the copy to
			// vfsAddress.
			SchDataModel.Instance.Helper.FileCache_CacheDDBLibraryDocument(vfsAddress, ref cachedFilename);
			try
			{
				SaveLoadUtilsBase.SaveLibraryFile(schLib, cachedFilename, TSerializerType.eBinaryIndexSerializer, TFileFormatVersion.eV6);
			}
			finally
			{
				// Returns primitives to the editor whether or not the save succeeded; if the save
				// throws, the copy below is skipped.
				if (primitivesTransferred)
				{
					ownerSchLib!.TransferComponentsPrimitivesToEditor();
				}
			}
			// File.Copy with overwrite replaces any file already at vfsAddress.
			File.Copy(cachedFilename, vfsAddress, true);
		}
	}
}
