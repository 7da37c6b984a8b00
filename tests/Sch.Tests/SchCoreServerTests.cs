/*
 * Tests for the schematic data model's sheet cache, its loading locks, reading project options
 * from a host project, and repairs applied to an imported sheet. Cache tests export a one-wire
 * sheet to a temporary binary file and import it back through the model. They then compare the
 * instances the cache hands out by path and project file.
 */
using System;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.Sch.Core;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.Objects;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;
using Xunit;

namespace Sch.Tests
{
    public class SchCoreServerTests
    {
        /// <summary>
        /// All test files sit in the system temp folder under one shared prefix.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "sch-core-tests-" + name);

        private static SchDataModel2 CreateDataModel() => (SchDataModel2)new SchDataModelFactory().CreateDataModel();

        /// <summary>
        /// Builds a sheet holding one wire from (10,20) to (90,20) and writes it in binary V5
        /// format. The export error text serves as the assert message, and the path is returned for
        /// importing.
        /// </summary>
        private static string ExportSheet(SchDataModel2 model, string name)
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.GetVertices().Add(new TLocation { X = 10, Y = 20 });
            wire.GetVertices().Add(new TLocation { X = 90, Y = 20 });
            sheet.Add(wire);
            string path = TempFile(name);
            Assert.True(model.ExportObject(sheet, path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, out string error), error);
            return path;
        }

        [Fact]
        public void ModelFromTheFactoryImportsASheetOnceThenHandsOutTheCachedOne()
        {
            SchDataModel2 model = CreateDataModel();
            string path = ExportSheet(model, "cached.SchDoc");
            var ids = new IdGenerator { ProjectFilePath = TempFile("Cached.PrjPcb") };

            Assert.True(model.ImportSheet(path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, true, ids, string.Empty, out SchDataSheet first, out _));
            Assert.Single(first.GetObjects<SchDataWire>());
            // A second import of the same path returns the very instance from the first. The cache
            // entry for that path records the generator's project file path.
            Assert.True(model.ImportSheet(path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, true, ids, string.Empty, out SchDataSheet second, out _));
            Assert.Same(first, second);
            Assert.Equal(ids.ProjectFilePath, model.GetSheetsCacheCopy()[path].Single().ProjectFilePath);

            // Once the entry is removed, importing again builds a new sheet object.
            model.RemoveSheetFromCache(path, ids.ProjectFilePath);
            Assert.True(model.ImportSheet(path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, true, ids, string.Empty, out SchDataSheet third, out _));
            Assert.NotSame(first, third);
        }

        [Fact]
        public void CachedSheetFollowsItsFileAndProjectRenames()
        {
            SchDataModel2 model = CreateDataModel();
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            string oldPath = TempFile("old.SchDoc"), newPath = TempFile("new.SchDoc");
            string oldProject = TempFile("Old.PrjPcb"), newProject = TempFile("New.PrjPcb");

            model.AddOrUpdateSheetInCache(oldPath, oldProject, sheet);
            // The path is renamed before the project because the project rename looks the sheet up
            // by the new path, which exists only after the first call.
            model.RenameSheetInCache(oldPath, newPath, oldProject);
            model.RenameProjectOfSheetsInCache(new[] { newPath }, oldProject, newProject);

            var cache = model.GetSheetsCacheCopy();
            Assert.False(cache.Contains(oldPath));
            // No entry is left for the old path. The new path holds exactly the original sheet
            // under the new project.
            Assert.Equal((newProject, sheet), cache[newPath].Select(e => (e.ProjectFilePath, e.SheetInfo.Sheet)).Single());
            model.RemoveSheetFromCache(newPath, newProject);
        }

        [Fact]
        public void ReleasingALoadingLockThatWasNotTakenFails()
        {
            SchDataModel2 model = CreateDataModel();
            string path = TempFile("locked.SchDoc"), project = TempFile("Locked.PrjPcb");

            // The lock taken for the path is released once without error. A second release of a
            // lock no longer held throws SheetsCacheException.
            model.GetProjectSheetsLoadingLocks(new[] { path }, project);
            model.ReleaseProjectSheetLoadingLock(path, project);

            Assert.Throws<SheetsCacheException>(() => model.ReleaseProjectSheetLoadingLock(path, project));
        }

        [Fact]
        public void ProjectOptionsAreReadFromTheHostProject()
        {
            // The host project implements both IProject and IProjectProperties and answers only
            // the members set up below. An option it does not answer comes out false, as
            // AllowSheetEntriesToNameNets shows.
            var project = (IProject)HostObject.Create(typeof(IProject), typeof(IProjectProperties));
            HostObject.Answer(project, "DM_GetAllowPortNetNames", true);
            HostObject.Answer(project, "DM_GetPinSwapBy_Netlabel", true);
            HostObject.Answer(project, "DM_ChannelDesignatorFormat", "$Component_$RoomName");
            // The connection matrix is read by asking for an error level per pair of connection
            // codes. Here only pin-out against pin-out reports an error; every other pair gives
            // NoReport.
            HostObject.Answer(project, "DM_ErrorLevelsForConnections", args =>
                (TConnectionCode)args[0] == TConnectionCode.eConn_PinOut && (TConnectionCode)args[1] == TConnectionCode.eConn_PinOut
                    ? TErrorLevel.eErrorLevel_Error
                    : TErrorLevel.eErrorLevel_NoReport);

            ProjectOptions options = ApplicationUtils.GetProjectOptions(project, new ProjectOptions());

            Assert.True(options.AllowPortsToNameNets);
            Assert.False(options.AllowSheetEntriesToNameNets);
            Assert.True(options.PinSwapByNetLabel);
            Assert.Equal("$Component_$RoomName", options.ChannelDesignatorFormat);
            Assert.Equal(TErrorLevel.eErrorLevel_Error, options.ERCConnectionMatrix.ErrorLevel(TConnectionCode.eConn_PinOut, TConnectionCode.eConn_PinOut));
            Assert.Equal(TErrorLevel.eErrorLevel_NoReport, options.ERCConnectionMatrix.ErrorLevel(TConnectionCode.eConn_PinOut, TConnectionCode.eConn_PinIn));
        }
    
        [Fact]
        public void ImportedSheetGetsItsParametersHiddenAndItsPortArrowsInTheEditorsStyles()
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            var parameter = new SchDataParameter(null, TObjectId.eParameter);
            var port = new SchDataPort(null, TObjectId.ePort);
            port.SetStyle((TPortArrowStyle)99);
            var verticalPort = new SchDataPort(null, TObjectId.ePort);
            verticalPort.SetStyle(TPortArrowStyle.eBottom);
            sheet.Add(parameter);
            sheet.Add(port);
            sheet.Add(verticalPort);

            var repairer = new PostImportModelRepairer(sheet);
            repairer.HideParametersOnSheet();
            // FixStyleOfPorts turns the style cast from 99 into eNoArrow but leaves eBottom as
            // set. HideParametersOnSheet marks the sheet's parameter hidden.
            repairer.FixStyleOfPorts();

            Assert.True(parameter.GetIsHidden());
            Assert.Equal(TPortArrowStyle.eNoArrow, port.GetStyle());
            Assert.Equal(TPortArrowStyle.eBottom, verticalPort.GetStyle());
        }
    }
}
