/*
 * Turns workspace design objects and their compared properties into report text. GetDisplayText
 * picks a label by the object's kind, GetName gives each property's column caption, and
 * GetPropertyValue reads that property's value from an object of the matching type. For an object
 * of the wrong type, GetPropertyValue returns a descriptive message as the value rather than
 * throwing. GetLibraryLink gathers the same three GUIDs that the LibraryLink property joins into
 * one string.
 */
using System;
using RT_Workspace;
using Melnotro.Comparison.Contracts.Report;

namespace Melnotro.Comparison.Helpers
{
    public static class DifferenceHelper
    {
        /// <summary>
        /// Parts are shown by their full physical designator and parameters by their full name;
        /// every other kind uses the long descriptor. The casts rely on the reported kind matching
        /// the object's type.
        /// </summary>
        public static string GetDisplayText(this IDMObject obj)
        {
            switch (obj.DM_ObjectKind())
            {
                case TWorkspaceObjectId.eWorkspace_Part:
                    return ((IPart) obj).DM_FullPhysicalDesignator();
                case TWorkspaceObjectId.eWorkspace_Parameter:
                    return ((IParameter) obj).DM_FullName();
                default:
                    return obj.DM_LongDescriptorString();
            }
        }

        /// <summary>
        /// Captions exist only for the listed properties; any other value, such as the three GUID
        /// properties, throws NotImplementedException with the enum name. NetName is captioned "Net
        /// Renamed".
        /// </summary>
        public static string GetName(this DmObjectProperty property)
        {
            switch (property)
            {
                case DmObjectProperty.Designator:
                    return "Designator";
                case DmObjectProperty.Comment:
                    return "Comment";
                case DmObjectProperty.Description:
                    return "Description";
                case DmObjectProperty.NetName:
                    return "Net Renamed";
                case DmObjectProperty.DesignItemId:
                    return "Design Item ID";
                case DmObjectProperty.LibraryLink:
                    return "Library Link";
                case DmObjectProperty.Footprint:
                    return "Footprint";
                case DmObjectProperty.Value:
                    return "Value";
                case DmObjectProperty.ItemName:
                    return "Item Name";
                default:
                    throw new NotImplementedException(property.ToString());
            }
        }

        public static string GetPropertyValue(this IDMObject obj, DmObjectProperty property)
        {
            // Builds the message for an object that lacks the interface a property needs. It runs
            // only after the null check below, since it reads the object's kind string.
            string InappropriateObjectType()
            {
                return $"Inappropriate object type ({obj.DM_ObjectKindString()} for property {property})";
            }

            // A missing object, as on the absent side of an added or removed item, gives a null
            // value instead of an error.
            if (obj == null)
            {
                return null;
            }

            switch (property)
            {
                case DmObjectProperty.Designator:
                    if (!(obj is IPart objAsPart))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPart.DM_FullPhysicalDesignator();
                    }

                case DmObjectProperty.Comment:
                    if (!(obj is IPart objAsPart1))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPart1.DM_Comment();
                    }

                case DmObjectProperty.Description:
                    if (!(obj is IPart objAsPart2))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPart2.DM_Description();
                    }

                case DmObjectProperty.NetName:
                    if (!(obj is INet objAsNet))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsNet.DM_FullNetName();
                    }

                // Both properties read the same design item ID, so they show equal values for the
                // same object.
                case DmObjectProperty.DesignItemId:
                case DmObjectProperty.ItemName:
                    if (!(obj is IPartProperties objAsPartProperties))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPartProperties.DM_DesignItemID();
                    }

                case DmObjectProperty.LibraryLink:
                    if (!(obj is IPartProperties objAsPartProperties1))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        // Joins the three GUIDs into one string, so a change in any one of them
                        // shows as a single changed LibraryLink value.
                        return
                            $"VaultGUID={objAsPartProperties1.DM_VaultGUID()}; ItemGUID={objAsPartProperties1.DM_ItemGUID()}; RevisionGUID={objAsPartProperties1.DM_RevisionGUID()}";
                    }

                case DmObjectProperty.Footprint:
                    if (!(obj is IPart objAsPart3))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPart3.DM_Footprint();
                    }

                // The GUID properties can each be read alone, though GetName has no caption for
                // them.
                case DmObjectProperty.VaultGUID:
                    if (!(obj is IPartProperties objAsPartProperties2))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPartProperties2.DM_VaultGUID();
                    }

                case DmObjectProperty.ItemGUID:
                    if (!(obj is IPartProperties objAsPartProperties3))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPartProperties3.DM_ItemGUID();
                    }

                case DmObjectProperty.RevisionGUID:
                    if (!(obj is IPartProperties objAsPartProperties4))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsPartProperties4.DM_RevisionGUID();
                    }

                case DmObjectProperty.Value:
                    if (!(obj is IParameter objAsParameter))
                    {
                        return InappropriateObjectType();
                    }
                    else
                    {
                        return objAsParameter.DM_Value();
                    }

                // Properties with no case here throw NotImplementedException with the enum name
                // rather than returning text.
                default:
                    throw new NotImplementedException(property.ToString());
            }
        }

        /// <summary>
        /// Copies the three GUIDs into a new LibraryLink object, in the same order as the joined
        /// LibraryLink string.
        /// </summary>
        public static LibraryLink GetLibraryLink(this IPartProperties part)
        {
            return new LibraryLink
            {
                VaultGUID = part.DM_VaultGUID(),
                ItemGUID = part.DM_ItemGUID(),
                RevisionGUID = part.DM_RevisionGUID()
            };
        }
    }
}
