/*
 * Serves as the base for checks that inspect the compiled project rather than single sheets.
 * Checker calls Visit(project, compiledData) first, then the signal, wide-signal, harness-signal,
 * differential-pair and part hooks for each item, then Finish. The first Visit stores the
 * schematics collection and compiled data that the harness and no-ERC helpers read, so derived
 * overrides must call the base. The other hooks do nothing by default, so a check overrides only
 * what it needs.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using Workspace = RT_Workspace;
using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.SignalCreator.Signals;
using SignalDataModel = Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Validation.CheckEngine
{
    public abstract class ProjectViolationCheck : ViolationCheck
    {
        protected ISchematicsCollection Schematics { get; private set; }
        protected CompiledData CompiledData { get; private set; }

        /// <summary>
        /// These error kinds decide whether Checker runs the check at all.
        /// </summary>
        protected ProjectViolationCheck(params Workspace.TErrorKind[] errorKinds)
            : base(errorKinds)
        {
        }

        /// <summary>
        /// Skips objects masked on the schematic of their local signal, matching the masking used for
        /// sheet-level checks.
        /// </summary>
        public static IEnumerable<T> GetObjects<T>(IReadOnlyList<ObjectInfo> signalObjects)
            where T : CoreObject
        {
            // Objects with no local signal or no schematic skip the mask test and are yielded if
            // they are of type T; results are produced lazily.
            foreach (var info in signalObjects)
            {
                var schematic = info.LocalSignal?.SchematicData;
                if (schematic != null && schematic.IsMasked(info.Value)) continue;
                if (info.Value is T) yield return (T)info.Value;
            }
        }

        /// <summary>
        /// Chooses the label by context type: a sub-signal gives "Element[index]: name", a wide
        /// signal gives "Bus Slice name", and anything else gives "Wire name".
        /// </summary>
        protected string GetNetName(SignalInfo signal)
        {
            SignalContext context = signal.Context;

            if (context is SubSignalContext subSignalContext)
                return $"Element[{subSignalContext.Index}]: {signal.FullNameInfo.FullName}";
            if (context is WideSignalContext)
                return $"Bus Slice {signal.FullNameInfo.FullName}";

            return $"Wire {signal.FullNameInfo.FullName}";
        }

        protected bool IsConnectedToHarness(Port port)
        {
            // Reads Schematics, which is null until Visit(project, compiledData) has run.
            SchematicData schematic = port.GetSchematic(Schematics);
            return ConnectionSignalUtils.IsAnyConnectedToHarness(port.GetPinsBase(false), schematic);
        }

        protected bool IsConnectedToHarness(SheetEntry sheetEntry)
        {
            SchematicData schematic = sheetEntry.GetSchematic(Schematics);
            return ConnectionSignalUtils.IsConnectedToHarness(sheetEntry, schematic);
        }

        /// <summary>
        /// Get the No Erc info of CoreObject
        /// </summary>
        /// <param name="coreObject">CoreObject</param>
        /// <returns>No Erc info</returns>
        protected NoErcsCollectiveInfo GetNoErcInfo(CoreObject coreObject)
        {
            // Must be called after Visit(project, compiledData), since that method sets
            // CompiledData.
            return GetNoErcInfo(coreObject, CompiledData.Project);
        }

        /// <summary>
        /// Get the No Erc info of CoreObject
        /// </summary>
        /// <param name="coreObjects">CoreObjects</param>
        /// <returns>No Erc info</returns>
        protected NoErcsCollectiveInfo GetNoErcInfoAll(IEnumerable<CoreObject> coreObjects)
        {
            return GetNoErcInfoAll(coreObjects, CompiledData.Project);
        }

        #region Overrides

        public virtual void Visit(ProjectData project, CompiledData compiledData)
        {
            // Schematics is taken from compiledData.Project, not from the project argument.
            Schematics = compiledData.Project.Schematics;
            CompiledData = compiledData;
        }

        public virtual void VisitSignal(SignalInfo signal)
        {
        }

        public virtual void VisitWideSignal(SignalInfo signal)
        {
        }

        public virtual void VisitHarnessSignal(SignalInfo signal)
        {
        }

        public virtual void Visit(DifferentialPairInfo differentialPair)
        {
        }

        public virtual void Visit(SignalDataModel.IPartInfo partInfo)
        {
        }

        /// <summary>
        /// Called once after all visits and before Checker collects and clears this check's
        /// violations.
        /// </summary>
        public virtual void Finish()
        {
        }

        #endregion
    }
}
