/*
 * Wraps one footprint of a PCB library together with the library's data object, exposing the
 * footprint's properties and its library-level parameters. Every read goes through
 * TryGetFootprintObject, which returns null once the reference is cleared or the object address is
 * zero, so reads then fall back to null or defaults. Setters run through InvokeMethod, which
 * invokes the change via the library's domain method and then refreshes the views. Parameter edits
 * export the footprint's library-appurtenance parameter list, change it, and import it back. The
 * Parameters snapshot is built in the constructor and rebuilt by ReloadParameters, and Dispose
 * cleans it up and drops both references.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Rt_EDesignData;

using RT_PCB;
using RT_Workspace;
using Basic;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models
{
    public class LibraryFootprintDataModel : IVaultItemRevision
    {
        private PcbLibraryDataObject libraryObject;
        private IPCB_LibComponent footprintObject;
        private PcbParameterWrapperCollection parameters;

        public LibraryFootprintDataModel(PcbLibraryDataObject sourceLibrary, IPCB_LibComponent footprintComponent)
        {
            libraryObject = sourceLibrary;
            footprintObject = footprintComponent;
            // The snapshot is read straight from the constructor argument under library
            // appurtenance, without the address check TryGetFootprintObject applies.
            parameters = new PcbParameterWrapperCollection(new[] { sourceLibrary }, PcbHelper.GetParameters(footprintComponent, sourceLibrary, TParameterAppurtenance.eAppurtenance_Library));
        }

        #region IFootprintItem

        /// <summary>
        /// Lists the pattern of every component in the library, not only this footprint.
        /// </summary>
        public List<string> LibraryComponents
        {
            get { return GetLibraryComponents(); }
        }

        #endregion IFootprintItem

        #region Graphical/Mechanical models

        public PcbParameterWrapperCollection Parameters
        {
            get { return parameters; }
        }

        #endregion Graphical/Mechanical models

        #region IParameterization

        public IEnumerable<IPCB_Parameter> EnumerateParameters()
        {
            return PcbHelper.EnumerateParameters(footprintObject, TParameterAppurtenance.eAppurtenance_Library);
        }

        #endregion IParameterization

        #region Footprint properties

        public IEDesignData_ReleaseManager ReleaseManager
        {
            // Returns null when DXP has no EDesignData instance.
            get { return DXP.GlobalVars.EDesignData?.GetState_ReleaseManager(); }
        }

        public string Pattern
        {
            get { return TryGetFootprintObject()?.GetState_Pattern(); }
            // The write happens inside the domain method, and the views are refreshed afterwards;
            // nothing runs once libraryObject is null.
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_Pattern(value)); }
        }

        public string Description
        {
            get { return TryGetFootprintObject()?.GetState_Description(); }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_Description(value)); }
        }

        public int Height
        {
            // Reads as 0 when the footprint is unavailable; Area and ComponentKind fall back the
            // same way to 0 and eComponentKind_Component.
            get { return TryGetFootprintObject()?.GetState_Height() ?? 0; }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_Height(value)); }
        }

        public double Area
        {
            get { return TryGetFootprintObject()?.GetState_Area() ?? 0; }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_Area(value)); }
        }

        public TComponentKind ComponentKind
        {
            get { return TryGetFootprintObject()?.GetState_ComponentKind() ?? TComponentKind.eComponentKind_Component; }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_ComponentKind(value)); }
        }

        public string ItemRevisionGUID
        {
            get { return TryGetFootprintObject()?.GetState_ItemRevisionGUID(); }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_ItemRevisionGUID(value)); }
        }

        public string VaultGUID
        {
            get { return TryGetFootprintObject()?.GetState_VaultGUID(); }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_VaultGUID(value)); }
        }

        /// <summary>
        /// A read-only alias of ItemRevisionGUID.
        /// </summary>
        public string RevisionGUID
        {
            get { return ItemRevisionGUID; }
        }

        public string ItemGUID
        {
            get { return TryGetFootprintObject()?.GetState_ItemGUID(); }
            set { InvokeMethod(() => TryGetFootprintObject()?.SetState_ItemGUID(value)); }
        }

        #endregion Footprint properties

        #region Private members

        private List<string> GetLibraryComponents()
        {
            var components = new List<string>();
            // The library is reached through the current board's server window; if that is missing
            // or not an IPCB_Library, an empty list is returned.
            var board = libraryObject.CurrentBoard?.GetState_ServerWindow() as IPCB_Library;

            if (board == null) return components;
            var count = board.ComponentCount();
            // Patterns are added in component index order, from 0 up to ComponentCount minus one.
            for (var i = 0; i < count; i++)
            {
                var component = board.GetComponent(i);
                components.Add(component.GetState_Pattern());
            }

            return components;
        }

        #endregion Private members
        
        #region Utility

        public void InvokeMethod(Action method)
        {
            libraryObject?.InvokeDomainMethod(method);
            libraryObject?.CurrentBoard?.ViewManager_UpdateViews();
        }

        /// <summary>
        /// Tries "Parameter 1", "Parameter 2" and so on, and returns the first name that no entry
        /// in the list matches case-insensitively. For example, with "Parameter 1" and "parameter
        /// 2" present, 1 and 2 are taken and "Parameter 3" is returned. Each fetched parameter is
        /// held in a ComObjectReleaser scope while its name is compared, and the count is read once
        /// before the search.
        /// </summary>
        public string GenerateParamName(IPCB_ParameterList paramList)
        {int paramCounter = 1;
            int count = paramList.GetCount();
            while (true)
            {
                string paramName = $"Parameter {paramCounter}";
                bool nameTaken = false;
                for (int index = 0; index < count; ++index)
                {
                    IPCB_Parameter paramByIndex = paramList.GetByIndex(index);
                    using (ComObjectReleaser releaser = new ComObjectReleaser((object)paramByIndex))
                    {
                        if (string.Equals(paramByIndex.GetName(), paramName, System.StringComparison.OrdinalIgnoreCase))
                        {
                            nameTaken = true;
                            break;
                        }
                    }
                }
                if (!nameTaken)
                    return paramName;
                ++paramCounter;
            }
        }

        /// <summary>
        /// Wraps the parameter created by AddParameter2 with library appurtenance and the current
        /// footprint.
        /// </summary>
        public PcbParameterInterfaceWrapper AddParameter()
        {
            var parameter = AddParameter2();
            return new PcbParameterInterfaceWrapper(parameter, libraryObject, TParameterAppurtenance.eAppurtenance_Library, TryGetFootprintObject());
        }


        /// <summary>
        /// Returns the new parameter, or null when libraryObject is null or the footprint is
        /// unavailable before the parameter is created.
        /// </summary>
        public IPCB_Parameter AddParameter2()
        {
            IPCB_Parameter par = null;
            libraryObject?.InvokeDomainMethod(() =>
            {
                IPCB_ParametersFactory pParametersFactory = BasePcbDataObject.PcbIntf.GetParametersFactory();
                using (ComObjectReleaser releaser = new ComObjectReleaser(pParametersFactory))
                {
                    var primitiveParams = TryGetFootprintObject() as IPCB_PrimitiveParameters;

                    if (primitiveParams == null) return;
                    // Switching to library appurtenance before ExportToList makes the exported
                    // list hold the library-level parameters.
                    primitiveParams.SwitchAppurtenance(TParameterAppurtenance.eAppurtenance_Library);
                    IPCB_ParameterList pParameters = primitiveParams.ExportToList();
                    using (ComObjectReleaser releaser2 = new ComObjectReleaser(pParameters))
                    {
                        // The name is generated against the exported list before the new entry is
                        // added, so it cannot collide with an existing name.
                        par = pParametersFactory.CreateParameter(GenerateParamName(pParameters), "", /*isList*/ false);
                        pParameters.Add(par);
                        // The footprint is fetched again before the import; if it has become
                        // unavailable, the import is skipped but par is still returned.
                        primitiveParams = TryGetFootprintObject() as IPCB_PrimitiveParameters;
                        if (primitiveParams == null) return;
                        primitiveParams.ImportFromList(pParameters);
                    }
                }
            });
            return par;
        }

        /// <summary>
        /// Removes the parameter at index in the exported library-appurtenance list, then writes
        /// the list back with the same export, change and import sequence as AddParameter2.
        /// </summary>
        public void DeleteParameter(int index)
        {
            libraryObject?.InvokeDomainMethod(() =>
            {
                var primitiveParams = TryGetFootprintObject() as IPCB_PrimitiveParameters;
                if (primitiveParams == null) return;
                primitiveParams.SwitchAppurtenance(TParameterAppurtenance.eAppurtenance_Library);
                var parameterList = primitiveParams.ExportToList();
                using (ComObjectReleaser releaser = new ComObjectReleaser(parameterList))
                {
                    parameterList.RemoveByIndex(index);
                    primitiveParams = TryGetFootprintObject() as IPCB_PrimitiveParameters;
                    if (primitiveParams == null) return;
                    primitiveParams.ImportFromList(parameterList);
                }
            });
        }
        
        public void ReloadParameters()
        {
            // Replaces the snapshot with one read from the current footprint, so later changes to
            // the footprint's parameters become visible through Parameters.
            parameters = new PcbParameterWrapperCollection(new[] { libraryObject }, PcbHelper.GetParameters(TryGetFootprintObject(), libraryObject, TParameterAppurtenance.eAppurtenance_Library));
        }

        
        public void ShowInVaultExplorer()
        {
            ReleaseManager?.ShowInVaultExplorer(VaultGUID, string.Empty, ItemGUID, RevisionGUID);
        }

        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
        }


        #endregion Utility

        #region IDisposable

        private IPCB_LibComponent TryGetFootprintObject()
        {
            // A zero object address is taken to mean the underlying footprint no longer exists,
            // and the footprint is then treated as unavailable.
            if (footprintObject == null) return null;

            var address = footprintObject.I_ObjectAddress();
            return address != IntPtr.Zero ? footprintObject : null;
        }

        #endregion IDisposable
        
        /// <summary>
        /// Cleanup internal objects.
        /// </summary>
        public void Dispose()
        {
            // After this, reads return their defaults and InvokeMethod and the domain-method edits
            // do nothing.
            parameters?.Cleanup();
            libraryObject = null;
            footprintObject = null;
        }
        /// <summary>
        /// Switches to the default variant and then to library appurtenance before removing by
        /// name, so the removal targets the library-level default parameters; this uses
        /// footprintObject directly, without the address check.
        /// </summary>
        public void RemoveParameterFromSourcePrimitive(IPCB_Parameter parameter)
        {
            IPCB_PrimitiveParameters primitiveParameters = (IPCB_PrimitiveParameters)this.footprintObject;
            primitiveParameters.SwitchToDefaultVariant();
            primitiveParameters.SwitchAppurtenance(TParameterAppurtenance.eAppurtenance_Library);
            primitiveParameters.RemoveByName(parameter.GetName());
        }

        /// <summary>
        /// Uses the same variant and appurtenance switch as RemoveParameterFromSourcePrimitive
        /// before adding the parameter or updating the existing one.
        /// </summary>
        public void AddOrSetParameterToSourcePrimitive(IPCB_Parameter parameter)
        {
            IPCB_PrimitiveParameters primitiveParameters = (IPCB_PrimitiveParameters)this.footprintObject;
            primitiveParameters.SwitchToDefaultVariant();
            primitiveParameters.SwitchAppurtenance(TParameterAppurtenance.eAppurtenance_Library);
            primitiveParameters.AddOrSetParameter(parameter);
        }

    }
}
