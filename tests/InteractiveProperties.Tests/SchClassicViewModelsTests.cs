/*
 * Checks that the classic schematic view models send property edits to the host objects behind
 * their data objects, honour schematic-block objects, and drop data objects when a document
 * closes. The shared DataObject helper builds each host object with HostObject.Create and primes
 * its getters with HostObject.Answer. It then lets SchPropertyProvider wrap that host and
 * initializes the result. Each test sets IViewModel.DataObjects first, because a view model only
 * reads or writes through the objects it was last given. Later test files reuse this helper for
 * their own view models.
 */
using System.Linq;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchClassicViewModelsTests
    {
        /// <summary>
        /// Builds a host object of type T that also implements IGraphicalObject and
        /// IBasicContainer, plus any extra interfaces passed in also. Its object id,
        /// schematic-block flag and an editable flag of true are answered before the provider sees
        /// it. The provider's data object is returned and the host is handed back through
        /// hostObject so tests can read the state the view model wrote.
        /// </summary>
        internal static IDataObject DataObject<T>(TObjectId objectId, bool inSchematicBlock, out T hostObject, params System.Type[] also) where T : class
        {
            var provider = new SchPropertyProvider(SchParameterTests.Factory(), HostObject.Create<ISchViewProvider>(), null);
            hostObject = HostObject.Create<T>(also.Concat(new[] { typeof(IGraphicalObject), typeof(IBasicContainer) }).ToArray());
            HostObject.Answer(hostObject, "GetState_ObjectId", objectId);
            HostObject.Answer(hostObject, "GetState_IsSchematicBlockObject", inSchematicBlock);
            HostObject.Answer(hostObject, "GetState_IsEditable", true);
            // Initialize must run before the data object goes to a view model, so every caller
            // receives it already initialized.
            var dataObject = provider.CreateDataObjectFromExternalObject(hostObject);
            ((BaseDataObject)dataObject).Initialize();
            return dataObject;
        }

        [Fact]
        public void AnEditGoesToEverySelectedObjectUnlessOneSitsInASchematicBlock()
        {
            var free = DataObject<ISch_Rectangle>(TObjectId.eRectangle, false, out var freeRectangle);
            var other = DataObject<ISch_Rectangle>(TObjectId.eRectangle, false, out var otherRectangle);
            IViewModel viewModel = new SchRectangleViewModel();
            viewModel.DataObjects = new[] { free, other };
            var rectangles = (SchRectangleViewModel)viewModel;
            // One assignment on the view model reaches both hosts, which shows an edit fans out to
            // every selected data object.
            rectangles.IsSolid = true;
            Assert.True(freeRectangle.GetState_IsSolid() && otherRectangle.GetState_IsSolid());

            // The third argument is true here, so this rectangle answers
            // GetState_IsSchematicBlockObject with true.
            var locked = DataObject<ISch_Rectangle>(TObjectId.eRectangle, true, out var lockedRectangle);
            viewModel.DataObjects = new[] { free, locked };
            // With one free and one block rectangle selected, clearing IsSolid changes neither
            // host: the free rectangle keeps the true it got above, and the block rectangle stays
            // unset.
            rectangles.IsSolid = false;
            Assert.True(freeRectangle.GetState_IsSolid());
            Assert.False(lockedRectangle.GetState_IsSolid());
        }

        [Fact]
        public void ADesignatorInASchematicBlockStillTakesANewText()
        {
            // Starts the shared SchHost before a data object is built by hand rather than through
            // the provider.
            SchHost.Start();
            var hostDesignator = HostObject.Create<ISch_Designator>(typeof(IGraphicalObject), typeof(IBasicContainer));
            HostObject.Answer(hostDesignator, "GetState_IsSchematicBlockObject", true);
            HostObject.Answer(hostDesignator, "GetState_IsEditable", true);
            var designator = new SchDesignatorDataObject(hostDesignator, HostObject.Create<IEdpDataObjectHelper>());
            designator.Initialize();
            var viewModel = new SchDesignatorViewModel(null);
            ((IViewModel)viewModel).DataObjects = new[] { designator };
            // The view model reports the designator as a schematic-block object, yet the Text edit
            // below still reaches the host.
            Assert.True(viewModel.IsSchematicBlockObject);

            viewModel.Text = "R9";
            Assert.Equal("R9", hostDesignator.GetState_Text());
        }

        [Fact]
        public void ADesignatorInASchematicBlockShownAfterAReadOnlyOneHasOnlyItsListedPropertiesEnabled()
        {
            SchHost.Start();
            var viewModel = new SchDesignatorViewModel(null);
            // The same view model is given a plain, read-only designator first and then a block,
            // editable one. This checks that property enablement is worked out again for the last
            // selection and does not carry over from the one before.
            foreach (var inBlockAndEditable in new[] { false, true })
            {
                var hostDesignator = HostObject.Create<ISch_Designator>(typeof(IGraphicalObject), typeof(IBasicContainer));
                HostObject.Answer(hostDesignator, "GetState_IsSchematicBlockObject", inBlockAndEditable);
                HostObject.Answer(hostDesignator, "GetState_IsEditable", inBlockAndEditable);
                var designator = new SchDesignatorDataObject(hostDesignator, HostObject.Create<IEdpDataObjectHelper>());
                designator.Initialize();
                ((IViewModel)viewModel).DataObjects = new[] { designator };
            }

            // For the block designator, Text is enabled while Locked is not, so only some
            // properties stay editable inside a block.
            Assert.True(viewModel.GetPropertyByName("Text").Enabled);
            Assert.False(viewModel.GetPropertyByName("Locked").Enabled);
        }

        [Fact]
        public void ClosingADocumentDropsOnlyItsObjects()
        {
            var first = DataObject<ISch_Rectangle>(TObjectId.eRectangle, false, out _);
            var second = DataObject<ISch_Rectangle>(TObjectId.eRectangle, false, out _);
            ((BaseDataObject)first).DocumentHash = 1;
            ((BaseDataObject)second).DocumentHash = 2;
            var viewModel = new SchRectangleViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { first, second };

            // Closing document 1 removes only the first object and leaves the second as the sole
            // entry.
            viewModel.CleanupDataObjectsForDocument(1);
            Assert.Same(second, ((IViewModel)viewModel).DataObjects.Single());

            viewModel.CleanupDataObjectsForDocument(2);
            // Once the last document's objects are dropped, DataObjects becomes null rather than
            // an empty sequence.
            Assert.Null(((IViewModel)viewModel).DataObjects);
        }
    }
}
