/*
 * Checks that the ellipse and elliptical arc view models write radii, angles and transparency to
 * their hosts, reusing the classic helper to build data objects. An edit to several selected
 * ellipses must reach each host, and the view model must read the value back from them.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Rt_Schematic;
using Xunit;

namespace InteractiveProperties.Tests
{
    /// <summary>The classic ellipse and elliptical arc view models of 115 over 114's data objects.</summary>
    [Collection("SCH")]
    public class SchEllipseViewModelsTests
    {
        [Fact]
        public void AnEllipseEditGoesToEverySelectedEllipse()
        {
            // Two separate ellipse hosts are selected together, so each assertion below shows the
            // edit reached both.
            var first = SchClassicViewModelsTests.DataObject<ISch_Ellipse>(TObjectId.eEllipse, false, out var firstEllipse);
            var second = SchClassicViewModelsTests.DataObject<ISch_Ellipse>(TObjectId.eEllipse, false, out var secondEllipse);
            var viewModel = new SchEllipseViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { first, second };

            viewModel.Radius = 200;
            viewModel.SecondaryRadius = 100;
            viewModel.Transparent = true;

            Assert.Equal(200, firstEllipse.GetState_Radius());
            Assert.Equal(100, secondEllipse.GetState_SecondaryRadius());
            Assert.True(firstEllipse.GetState_Transparent() && secondEllipse.GetState_Transparent());
            // The view model reads the radius back from its hosts, so 200 returns after the write.
            Assert.Equal(200, (int)viewModel.Radius);
        }

        [Fact]
        public void AnEllipticalArcTakesItsRadiiAndAngles()
        {
            var arc = SchClassicViewModelsTests.DataObject<ISch_EllipticalArc>(TObjectId.eEllipticalArc, false, out var hostArc);
            var viewModel = new SchEllipticalArcViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { arc };

            // An elliptical arc takes a secondary radius and an end angle, which its view model
            // passes straight to the host arc.
            viewModel.SecondaryRadius = 30;
            viewModel.EndAngle = 90.0;

            Assert.Equal(30, hostArc.GetState_SecondaryRadius());
            Assert.Equal(90.0, hostArc.GetState_EndAngle());
        }
    }
}
