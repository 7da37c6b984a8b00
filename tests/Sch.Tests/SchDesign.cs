using System.Linq;
using Autofac;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.Interfaces.Objects;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;

namespace Sch.Tests
{
    /// <summary>
    /// Small designs for the signal creator and ERC tests: the data model's container, and placed
    /// objects with unique ids, as the editor gives each placed object.
    /// </summary>
    internal static class SchDesign
    {
        public static readonly IContainer Container;

        static SchDesign()
        {
            DXP.GlobalVars.Client ??= HostObject.Create<IClient>();
            var builder = new ContainerBuilder();
            ModelContext.Init(builder);
            // The painter measures text with WPF, which does not run here: each character is 1 unit wide.
            var stringSizeCalculator = HostObject.Create<IStringSizeCalculator>();
            HostObject.Answer(stringSizeCalculator, "GetStringBounds", args =>
            {
                var location = (TLocation)args[0];
                return new TCoordRect { Left = location.X, Bottom = location.Y, Right = location.X + ((string)args[1]).Length * 100000, Top = location.Y + 100000 };
            });
            builder.RegisterInstance(stringSizeCalculator).As<IStringSizeCalculator>();
            Container = builder.Build();
            var helper = HostObject.Create<RT_SchDataModel.ISchDataModelHelper>();
            HostObject.Answer(helper, "Document_CreateViewNotifier", HostObject.Create<IViewNotifier>());
            SchDataModel.Instance.SetHelper(helper);
        }

        private static int lastUniqueId;

        public static T Create<T>(TObjectId objectId) where T : class
        {
            var schObject = ObjectsFactory.Instance.CreateObjectById(objectId);
            ((IDataObjectOwner)schObject).GetDataObject().SetUniqueId("ID" + ++lastUniqueId);
            return schObject as T;
        }

        public static TLocation At(int x, int y) => new TLocation { X = x, Y = y };

        /// <summary>A component whose passive pins (designator, start) point right with length 100, so each ends at start + (100, 0).</summary>
        public static SchComponent Component(string designator, params (string Designator, int X, int Y)[] pins)
        {
            var component = Create<SchComponent>(TObjectId.eComponent);
            component.GetState_Designator().SetState_Text(designator);
            foreach (var (pinDesignator, x, y) in pins)
            {
                var pin = Create<SchPin>(TObjectId.ePin);
                pin.SetState_Designator(pinDesignator);
                pin.SetState_Name("A" + pinDesignator);
                pin.SetState_Location(At(x, y));
                pin.SetState_PinLength(100);
                pin.SetState_Orientation(TRotationBy90.eRotate0);
                pin.SetState_Electrical(TPinElectrical.eElectricPassive);
                component.AddSchObject(pin);
            }

            return component;
        }

        /// <summary>
        /// R1 (comment 1k) and R2, library reference RES, with pins 1 and 2 each (length 100 mil,
        /// pointing right); R1-1 is wired to R2-1 and labelled MID, R2-2 is wired to the output port
        /// OUT; R1-2 hangs free. Coordinates in mils, 10000 units each.
        /// </summary>
        public static SchSheet TwoResistorSheet()
        {
            const int mil = 10000;
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            var r1 = Component("R1", ("1", 0, 0), ("2", 0, 1000 * mil));
            var r2 = Component("R2", ("1", 1000 * mil, 0), ("2", 1000 * mil, 1000 * mil));
            r1.SetState_LibReference("RES");
            r2.SetState_LibReference("RES");
            r1.GetState_Comment().SetState_Text("1k");
            foreach (var pin in new SchIterator(r1, RT_SchDataModel.TLookupDepth.eSingleLevel, TObjectId.ePin).Concat(new SchIterator(r2, RT_SchDataModel.TLookupDepth.eSingleLevel, TObjectId.ePin)))
            {
                ((SchPin)pin).SetState_PinLength(100 * mil);
            }
            var label = Create<SchNetLabel>(TObjectId.eNetLabel);
            label.SetState_Text("MID");
            label.SetState_Location(At(500 * mil, 0));
            var port = Create<SchPort>(TObjectId.ePort);
            port.SetState_Name("OUT");
            port.SetState_IOType(TPortIO.ePortOutput);
            port.SetState_Width(300 * mil);
            port.SetState_Location(At(1500 * mil, 1000 * mil));
            foreach (var schObject in new ISch_BasicContainer[] { r1, r2, Wire(At(100 * mil, 0), At(1100 * mil, 0)), Wire(At(1100 * mil, 1000 * mil), At(1500 * mil, 1000 * mil)), label, port })
            {
                sheet.AddSchObject(schObject);
            }

            return sheet;
        }

        public static SchWire Wire(TLocation from, TLocation to)
        {
            var wire = Create<SchWire>(TObjectId.eWire);
            wire.SetState_VerticesCount(2);
            wire.SetState_Vertex(1, from);
            wire.SetState_Vertex(2, to);
            return wire;
        }
    }
}
