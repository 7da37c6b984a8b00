/*
 * Checks the schematic data model: image ids hashed from picture bytes, the identifying string
 * recorded for a graphical object and read back as JSON, default values and copying of power and
 * rectangle objects, and the iterator's walk over nested containers with object-id, depth and
 * custom filters. Objects are built directly with null containers. Host interfaces come from
 * HostObject.Create, and their members return whatever HostObject.Answer registered under their
 * names.
 */
using System.Text;
using Basic;
using Interop;
using Melnotro.Sch.DataModel.ImageCache;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils.RecordReplayTool;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using System.Linq;
using Xunit;

namespace Sch.Tests
{
    public class DataModelTests
    {
        [Fact]
        public void ImageIdsAreTheSeededMurmur3HashOfThePictureBytes()
        {
            // 637755329 is MurmurHash3 x86 32-bit of "Schematic" with seed 135: two blocks and a
            // one-byte tail.
            var id = new ImageId(Encoding.ASCII.GetBytes("Schematic"));

            // Equals accepts the bare int hash, and two ids built from the same bytes compare
            // equal.
            Assert.True(id.Equals(637755329));
            Assert.Equal(id, new ImageId(Encoding.ASCII.GetBytes("Schematic")));
            // One extra trailing zero byte changes the id, so every byte counts, including the
            // tail.
            Assert.NotEqual(id, new ImageId(Encoding.ASCII.GetBytes("Schematic\0")));
            // An empty byte array prints as EmptyId rather than as a number.
            Assert.Equal("EmptyId", new ImageId(new byte[0]).ToString());
        }

        [Fact]
        public void RecordedIdentifiersNormalizeTheBoxAndReplayFromJson()
        {
            var graphicalObject = HostObject.Create<IGraphicalObject>();
            // The box is given with Left greater than Right and Bottom greater than Top. The
            // replayed values below show it is stored as low corner (10, 20) and high corner (50,
            // 40), the smaller and larger value on each axis.
            HostObject.Answer(graphicalObject, "GetState_OwnBoundingRectangle", new TCoordRect { Left = 50, Bottom = 40, Right = 10, Top = 20 });
            HostObject.Answer(graphicalObject, "GetState_ObjectId", TObjectId.eRectangle);
            HostObject.Answer(graphicalObject, "GetState_UniqueId", "ABCDEFGH");

            string recorded = RecordReplayToolUtils.GetIdentifyingStringForGraphicalObject(graphicalObject);
            JsonDataObject replayed = JsonDataObject.FromString(recorded);

            // The object id is recorded as its integer value.
            Assert.Equal((int)TObjectId.eRectangle, replayed.Type);
            Assert.Equal("ABCDEFGH", replayed.UniqueId);
            Assert.Equal((10, 20, 50, 40), (replayed.LowX, replayed.LowY, replayed.HighX, replayed.HighY));
            // Serialising the replayed object gives back the recorded text exactly, so a recorded
            // string survives a round trip unchanged.
            Assert.Equal(recorded, replayed.ToString());
            // A null object is recorded as the literal NIL.
            Assert.Equal("NIL", RecordReplayToolUtils.GetIdentifyingStringForGraphicalObject(null));
        }

        [Fact]
        public void ObjectsTakeTheirDefaultsAndCopiesKeepTheirFields()
        {
            var power = new SchDataPower((ISch_BasicContainer)null, TObjectId.ePower);
            // Imperial defaults choose the bar style and turn the net name on.
            power.SetDefault(TUnitSystem.eImperial);
            Assert.Equal(TPowerObjectStyle.ePowerBar, power.GetStyle());
            Assert.True(power.GetShowNetName());

            power.SetStyle(TPowerObjectStyle.ePowerGND);
            power.SetLocation(new TLocation { X = 5, Y = 6 });
            // The copy constructor carries over the style and location set after the defaults.
            var copy = new SchDataPower(power);
            Assert.Equal(TPowerObjectStyle.ePowerGND, copy.GetStyle());
            Assert.Equal(5, copy.GetLocation().X);

            var rectangle = new SchDataRectangle(null, TObjectId.eRectangle);
            rectangle.SetCorner(new TLocation { X = 100, Y = 50 });
            // Replicate gives an independent object. Moving the replica by (10, 20) takes its
            // location from the origin to (10, 20) and its corner from (100, 50) to (110, 70),
            // while the original's corner stays at 100.
            var replica = (SchDataRectangle)rectangle.Replicate();
            replica.MoveByXY(10, 20);
            Assert.Equal((110, 70), (replica.GetCorner().X, replica.GetCorner().Y));
            Assert.Equal((10, 20), (replica.GetLocation().X, replica.GetLocation().Y));
            Assert.Equal(100, rectangle.GetCorner().X);
        }
    
        [Fact]
        public void IteratorWalksNestedContainersByDepthAndFilters()
        {
            var sheet = new SchDataParameterSet(null, TObjectId.eParameterSet);
            var component = new SchDataComponent(null, TObjectId.eComponent);
            var arcInComponent = new SchDataArc(null, TObjectId.eArc);
            var arcOnSheet = new SchDataArc(null, TObjectId.eArc);
            arcOnSheet.SetUniqueId("SHEETARC");
            sheet.Add(component);
            sheet.Add(arcOnSheet);
            sheet.Add(new SchDataLabel(null, TObjectId.eLabel));
            component.Add(arcInComponent);

            var iterator = new SchDataIterator(sheet);
            iterator.AddObjectIdFilter(new TObjectSet(TObjectId.eArc));
            // Default depth descends into the component. Its arc comes first because the component
            // was added before the sheet arc, and the label is dropped by the object-id filter.
            Assert.Equal(new ISchDataObject[] { arcInComponent, arcOnSheet }, iterator.ToArray());

            // Single level keeps only the sheet's direct children.
            iterator.SetDepth(TLookupDepth.eSingleLevel);
            Assert.Equal(new ISchDataObject[] { arcOnSheet }, iterator.ToArray());

            var byId = HostObject.Create<ISchDataIteratorFilter>();
            // Passes only the object whose unique id is SHEETARC, so the arc inside the component,
            // whose id was never set, is rejected along with the label and the component.
            HostObject.Answer(byId, "ObjectPassFilter", args => ((ISchDataObject)args[0]).GetUniqueId() == "SHEETARC");
            var custom = new SchDataIterator(sheet);
            custom.SetCustomFilter(byId);
            Assert.Equal(new ISchDataObject[] { arcOnSheet }, custom.ToArray());
        }
    }
}
