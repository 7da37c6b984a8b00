/*
 * Picks a plane rotation template from four key families that the IsSmdMode and IsTwoEntryMode
 * properties choose, keyed by the PlaneRotation member's name; items that are not a PlaneRotation
 * get null.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.Implementation.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class PolygonConnectStyleDataReliefConnectStyle : BaseDataTemplateSelector
    {
        public bool IsTwoEntryMode { get; set; }
        public bool IsSmdMode { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is PlaneRotation planeRotation)
            {
                if (IsSmdMode)
                {
                    // For example, with IsSmdMode true and IsTwoEntryMode false, a member named R
                    // resolves to PlaneRotationSmdFourConductorsRotationR. The flags are part of
                    // the key, so instances with different flags get separate entries in the
                    // shared cache.
                    return TryGetDataTemplate(IsTwoEntryMode
                        ? GetResourceName(planeRotation.ToString(), "SmdTwo")
                        : GetResourceName(planeRotation.ToString(), "SmdFour"));
                }

                return TryGetDataTemplate(IsTwoEntryMode
                    ? GetResourceName(planeRotation.ToString(), "ThTwo")
                    : GetResourceName(planeRotation.ToString(), "ThFour"));
            }

            return null;
        }

        private string GetResourceName(string name, string type)
        {
            return $"PlaneRotation{type}ConductorsRotation{name}";
        }
    }
}
