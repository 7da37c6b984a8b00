/*
 * Builds the label shown for a hit-tested drawing item: it takes a DrawingHitTestResult and
 * returns a HitTestedItem whose Name and Description depend on the item's type. Connections are
 * named by their type, with a branch label added when the connection starts a branch, and are
 * described by their connection group's designator. Linked properties are named from their
 * parent's type plus their property group. All other items use their type description. Linked
 * properties and other items are described by a Designator property looked up first on the item
 * and then on its parent.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection;
using Melnotro.Designer.SystemDesign.Helpers;
using Melnotro.Designer.SystemDesign.Implementation.Extensions;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.Interfaces.UI;
using Melnotro.Designer.SystemDesign.UI.Models.HitTestResolver;
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Dialogs
{
    internal class HitTestedItemResolver : ITypeConverter<DrawingHitTestResult, HitTestedItem>
    {
        #region Overrides of ITypeConverter<DrawingHitTestResult, HitTestedItem>

        public HitTestedItem Convert(DrawingHitTestResult source, HitTestedItem destination,
            ResolutionContext context)
        {
            // The destination argument is ignored, so each call returns a fresh HitTestedItem.
            var result = new HitTestedItem();

            #region Properties

            var docItem = source.DrawingItem;
            // The original hit-test result is kept so that consumers of the label can still reach
            // the underlying drawing item.
            result.SourceObject = source;

            switch (docItem.ItemType)
            {
                case DrawingDocumentItemType.Connection:
                {
                    var connection = (ConnectionDocumentItem) docItem;
                    // This stays empty unless the connection starts a branch, so the Name is the
                    // type description followed by a space and an optional branch label.
                    string brunch = string.Empty;
                    if (GraphicConnectionHelper.IsStartOfConnectionBranch(connection))
                        brunch = ConnectionDrawingItemTypes.Branch.GetDescription();

                    result.Name = $"{connection.ItemType.GetDescription()} {brunch}";
                    // The null-conditional makes Description null when the connection has no
                    // group, whereas the other branches fall back to an empty string.
                    result.Description = connection.ConnectionGroup?.Designator;
                    break;
                }
                case DrawingDocumentItemType.LinkedProperty:
                {
                    var property = (LinkedPropertyDocumentItem) docItem;
                    result.Name = GetLinkedPropertyName(property);
                    result.Description = GetComponentDescription(docItem);


                    break;
                }
                default:
                    result.Name = source.DrawingItem.ItemType.GetDescription();
                    result.Description = GetComponentDescription(docItem);
                    break;
            }

            #endregion

            return result;
        }

        #endregion

        private string GetComponentDescription(DrawingDocumentItem documentItem)
        {
            // The item's own Designator property is checked first and its parent's second. If
            // neither has one, the result is an empty string, so items without a designator still
            // get a label.
            if (ObjectHelper.HasProperty(documentItem, nameof(IComponent.Designator), out var piDesignator))
                return (string) piDesignator.GetValue(documentItem);
            if (ObjectHelper.HasProperty(documentItem.Parent, nameof(IComponent.Designator), out piDesignator))
                return (string) piDesignator.GetValue(documentItem.Parent);

            return string.Empty;
        }

        private string GetLinkedPropertyName(LinkedPropertyDocumentItem property)
        {
            string propertyTypeDescription = GetPropertyTypeDescription(property);
            string descriptionParent = property.Parent.ItemType.GetDescription();

            // A ConnectionGroup parent is reported with the Connection description, so properties
            // of a group read like properties of a connection.
            if (property.Parent.ItemType == DrawingDocumentItemType.ConnectionGroup)
                descriptionParent = DrawingDocumentItemType.Connection.GetDescription();

            return $"{descriptionParent} {propertyTypeDescription}";
        }

        private string GetPropertyTypeDescription(LinkedPropertyDocumentItem property)
        {
            // The Designator group yields the enum member's name, Parameters yields "Parameter",
            // and any other group falls back to the property's own Name. For example, a Parameters
            // property under a component parent is named "<component type description> Parameter".
            switch (property.Group)
            {
                case Designer.SystemDesign.GraphicalObjects.Implementation.LinkedPropertyGroupType.Designator:
                    return Designer.SystemDesign.GraphicalObjects.Implementation.LinkedPropertyGroupType.Designator.ToString();
                case Designer.SystemDesign.GraphicalObjects.Implementation.LinkedPropertyGroupType.Parameters:
                    return "Parameter";
                default:
                    return property.Name;
            }
        }
    }
}
