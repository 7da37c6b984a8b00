/*
 * Exercises the PCB health check manager against stubbed boards. A factory bound to a board yields
 * a manager, whose CheckObjects walks the board's primitives through iterators filtered by object
 * kind. Each observer hears start, done or cancelled events and gets one record per issue. The
 * tests also cover the fallback for a board that is not live, the monitor switched off, stored
 * settings round-tripping through their serialised form, issue descriptions that follow whether
 * their primitive is still on the board, and cancellation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DXP;
using Host;
using Interop;
using Melnotro.HealthChecker;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using Melnotro.HealthChecker.Records;
using PCBInterfaces;
using RT_AnalyticsMonitorInterface;
using RT_PCB;
using RT_ProductFeatures.Types;
using Xunit;

// Each test sets up its own host, and the host is global to the plug-ins.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pcb.Tests
{
    public class HealthCheckTests
    {
        /// <summary>
        /// Collects what the manager reports: records in arrival order, and lifecycle events as
        /// text such as "done eHC_ZeroAreaShapes", which the tests search for in that exact form.
        /// </summary>
        private sealed class Observer : IPCB_HealthCheckManagerObserver
        {
            public readonly List<IPCB_HealthCheckRecord> Records = new List<IPCB_HealthCheckRecord>();
            public readonly List<string> Events = new List<string>();
            public void OnStart(THealthCheckId argHealthCheckId) => Events.Add("start " + argHealthCheckId);
            public void OnDone(THealthCheckId argHealthCheckId) => Events.Add("done " + argHealthCheckId);
            public void OnCancelled(THealthCheckId argHealthCheckId) => Events.Add("cancelled " + argHealthCheckId);
            public void OnAddRecord(IPCB_HealthCheckRecord argHealthCheckRecord) => Records.Add(argHealthCheckRecord);
            public void OnReportProgress(THealthCheckId argHealthCheckId, int argCurrentCount, int argTotalCount) { }
        }

        /// <summary>The host with the health check monitor in the given mode.</summary>
        private static PluginHost Host(THealthCheckMonitor_Mode mode)
        {
            var host = new PluginHost();
            // The PCB feature set answers its health check monitor mode with the given value; with
            // the none mode a manager raises no events at all.
            HostObject.Answer(host.Client.GetProductFeatures().GetPCBFeatures(), "HealthCheckMonitor", mode);
            HostObject.Answer(host.Client.GetClientAPI(), "GetAnalyticsMonitor", HostObject.Create<IAnalyticsMonitor2>());
            return host;
        }

        private static T Primitive<T>(TObjectId kind) where T : class
        {
            // The stub also implements IAgileObject besides T, just as the board stub below also
            // implements IPCB_Primitive.
            var primitive = HostObject.Create<T>(typeof(IAgileObject));
            HostObject.Answer(primitive, "GetState_ObjectID", kind);
            return primitive;
        }

        private static IPCB_Component Component(string designator)
        {
            var component = Primitive<IPCB_Component>(TObjectId.eComponentObject);
            // The designator is read as the text of the component's name object, which is what
            // makes two components duplicates.
            HostObject.Answer(component.GetState_Name(), "GetState_Text", designator);
            return component;
        }

        /// <summary>A live board whose iterators walk the given primitives through the iterator's object filter.</summary>
        private static IPCB_Board2 Board(params IPCB_Primitive[] primitives)
        {
            // The board stub also implements IPCB_Primitive, because the factory takes the board
            // through that interface.
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive));
            // A non-zero object address marks the board as live; a board without one makes the
            // factory return HealthCheckManagerOnFailStub, as the second test checks.
            HostObject.Answer(board, "I_ObjectAddress", new IntPtr(1));
            HostObject.Answer(board, "BoardIterator_Create", args =>
            {
                // Every BoardIterator_Create call makes a fresh iterator with its own queue, so
                // several checks can each walk the board without draining one another.
                var iterator = HostObject.Create<IPCB_BoardIterator>();
                var found = new Queue<IPCB_Primitive>();
                HostObject.Answer(iterator, "AddFilter_ObjectSet", a =>
                {
                    // Only primitives whose object id is in the filter's set are queued, in the
                    // order given to Board; for example a region filter over (R1, R1, R2, region,
                    // roomy) queues region, then roomy.
                    foreach (var primitive in primitives.Where(p => ((TObjectSet)a[0]).ObjectIds.Contains(p.GetState_ObjectID())))
                        found.Enqueue(primitive);
                    return null;
                });
                HostObject.Answer(iterator, "FirstPCBObject", a => found.Count > 0 ? found.Dequeue() : null);
                HostObject.Answer(iterator, "NextPCBObject", a => found.Count > 0 ? found.Dequeue() : null);
                return iterator;
            });
            return board;
        }

        private static IPCB_HealthCheckManager Manager(IPCB_Board2 board)
        {
            var factory = new HealthCheckManagerFactory();
            factory.SetBoard((IPCB_Primitive)board);
            return factory.GetHealthCheckManager();
        }

        [Fact]
        public void ManualChecksFindTheDuplicatedDesignatorAndTheZeroAreaRegionAndFixTheDesignatorsOnce()
        {
            var host = Host(THealthCheckMonitor_Mode.eHealthCheckMonitor_Mature);
            // Kept so the test can check which R1 is reported: the second one on the board, not
            // the first.
            var second = Component("R1");
            var region = Primitive<IPCB_Region2>(TObjectId.eRegionObject);
            // A region with no polygon and no area answer is the zero area case, while roomy has
            // an area of 25 and so is not reported.
            HostObject.Answer(region, "GetState_Polygon", (object)null);
            var roomy = Primitive<IPCB_Region2>(TObjectId.eRegionObject);
            HostObject.Answer(roomy, "GetState_Polygon", (object)null);
            HostObject.Answer(roomy, "GetState_Area", 25L);
            var manager = Manager(Board(Component("R1"), second, Component("R2"), region, roomy));
            var observer = new Observer();
            ((IPCB_HealthCheckManagerObservable)manager).AddObserver(observer);

            manager.CheckObjects(THealthCheckScope.ManualChecks, null);

            Assert.IsType<HealthCheckManager>(manager);
            // Two records: one for the repeated R1 and one for the zero area region, with R2 and
            // roomy passing.
            Assert.Equal(2, observer.Records.Count);
            var duplicate = Assert.IsType<DuplicatedComponentDesignatorsRecord>(observer.Records.Single(r => r.GetCheckId() == THealthCheckId.eHC_DuplicatedComponentDesignators));
            Assert.Same(second, duplicate.GetPrimitive());
            var zeroArea = Assert.IsType<HealthCheckZeroAreaRegionRecord>(observer.Records.Single(r => r.GetCheckId() == THealthCheckId.eHC_ZeroAreaShapes));
            Assert.Same(region, zeroArea.GetPrimitive());
            Assert.Contains("done eHC_ZeroAreaShapes", observer.Events);

            // Fixed as the panel's board health check fixes an issue: through its data object.
            var issue = new HealthCheckIssueDataObject(duplicate, 0, null, null);
            Assert.True(issue.Fix());
            // Both fixes report success, yet only one reannotate command reaches the host, so the
            // second fix sends nothing more.
            Assert.True(issue.Fix());
            Assert.Equal(new[] { "PCB:Reannotate(Method=AX-AY)" }, host.Sent);
        }

        [Fact]
        public void WithoutALiveBoardOrWithTheMonitorOffNothingIsChecked()
        {
            Host(THealthCheckMonitor_Mode.eHealthCheckMonitor_Mature);
            Assert.IsType<HealthCheckManagerOnFailStub>(Manager(HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive))));

            // A new host replaces the previous one, here with the monitor off; a zero area region
            // is then present, yet not even a start event is raised.
            Host(THealthCheckMonitor_Mode.admHEALTHCHECKMONITOR_NONE);
            var region = Primitive<IPCB_Region2>(TObjectId.eRegionObject);
            HostObject.Answer(region, "GetState_Polygon", (object)null);
            var manager = Manager(Board(region));
            var observer = new Observer();
            ((IPCB_HealthCheckManagerObservable)manager).AddObserver(observer);
            manager.CheckObjects(THealthCheckScope.ManualChecks, null);
            Assert.Empty(observer.Events);
        }

        [Fact]
        public void EnabledChecksSurviveTheirJsonSettings()
        {
            Host(THealthCheckMonitor_Mode.eHealthCheckMonitor_Mature);
            // Each manager gets its own storage, which starts in its default state.
            var saved = Manager(Board()).GetHealthChecksStorage();
            Assert.True(saved.IsDefault());
            saved.SetHealthCheckEnabled(THealthCheckId.eHC_ZeroAreaShapes, false);

            var loaded = Manager(Board()).GetHealthChecksStorage();
            // The second storage is filled only from the first one's serialised text, so the
            // disabled zero area check and the still enabled designator check both survive, and
            // the storage no longer counts as default.
            loaded.Deserialize(saved.Serialize());

            Assert.False(loaded.IsDefault());
            Assert.False(loaded.GetHealthCheckEnabled(THealthCheckId.eHC_ZeroAreaShapes));
            Assert.True(loaded.GetHealthCheckEnabled(THealthCheckId.eHC_DuplicatedComponentDesignators));
        }

        [Fact]
        public void IssuesAreDescribedUntilTheirPrimitiveLeavesTheBoard()
        {
            Host(THealthCheckMonitor_Mode.eHealthCheckMonitor_Mature);
            var region = Primitive<IPCB_Region2>(TObjectId.eRegionObject);
            HostObject.Answer(region, "GetState_Polygon", (object)null);
            // The region gets an address, an in-board flag, a descriptor and a bounding rectangle,
            // which together feed its issue description.
            HostObject.Answer(region, "I_ObjectAddress", new IntPtr(2));
            HostObject.Answer(region, "GetState_InBoard", true);
            HostObject.Answer(region, "GetState_DescriptorString", "Region (Top Layer)");
            HostObject.Answer(region, "BoundingRectangle", new Basic.TCoordRect { Left = 20000, Right = 40000, Bottom = 30000, Top = 50000 });
            var board = Board(region);
            board.SetState_DisplayUnit(TUnit.eImperial);
            var manager = Manager(board);
            var observer = new Observer();
            ((IPCB_HealthCheckManagerObservable)manager).AddObserver(observer);
            manager.CheckObjects(THealthCheckScope.ManualChecks, null);

            var trait = manager.GetHealthCheckTypeTrait(THealthCheckId.eHC_ZeroAreaShapes);
            var issue = trait.GetHealthCheckRecordRepresentation(Assert.Single(observer.Records));
            Assert.Equal("Regions with zero area", trait.GetHealthCheckDescription());
            // The location is the centre of the bounding rectangle: x = (20000 + 40000) / 2 =
            // 30000 and y = (30000 + 50000) / 2 = 40000, shown in the imperial display unit as
            // 3mil and 4mil.
            Assert.Equal("Regions with zero area: Region (Top Layer) | In component = False (3mil,4mil)", issue.GetViolationDescription(0));

            // The description is rebuilt on every call, so once the region reports it is off the
            // board the text changes without a new check run.
            HostObject.Answer(region, "GetState_InBoard", false);
            Assert.Equal("The object is no longer on the board", issue.GetViolationDescription(0));

            // An issue without a primitive is described as off the board too.
            var withoutPrimitive = trait.GetHealthCheckRecordRepresentation(new HealthCheckZeroAreaRegionRecord(THealthCheckId.eHC_ZeroAreaShapes, 1, null));
            Assert.Equal("The object is no longer on the board", withoutPrimitive.GetViolationDescription(0));
        }

        [Fact]
        public void ARunOfQuicklyCheckedObjectsIsCancelled()
        {
            Host(THealthCheckMonitor_Mode.eHealthCheckMonitor_Mature);
            // Forty regions of about 20 ms each make a run of roughly 800 ms, long enough for the
            // canceler to be read at least once.
            var regions = Enumerable.Range(0, 40).Select(_ =>
            {
                var region = Primitive<IPCB_Region2>(TObjectId.eRegionObject);
                // Each region takes about 20 ms of processor time to check, well under the 300 ms between two reads of the canceler.
                HostObject.Answer(region, "GetState_Polygon", a => { var clock = Stopwatch.StartNew(); while (clock.ElapsedMilliseconds < 20) { } return null; });
                return (IPCB_Primitive)region;
            }).ToArray();
            var manager = Manager(Board(regions));
            var observer = new Observer();
            ((IPCB_HealthCheckManagerObservable)manager).AddObserver(observer);
            var canceler = HostObject.Create<IPCB_Canceler>();
            // The canceler always answers true, so the first read stops the run.
            HostObject.Answer(canceler, "IsCancelled", true);

            manager.CheckObjects(THealthCheckScope.ManualChecks, canceler);

            // Cancellation reaches observers as a cancelled event for the zero area check, and
            // fewer than all 40 regions get a record.
            Assert.Contains("cancelled eHC_ZeroAreaShapes", observer.Events);
            Assert.True(observer.Records.Count < regions.Length);
        }
    }
}
