/*
 * Builds a PartDefinition for one variation of a project variant by copying a part's engine
 * component data and changing the copy. The copy is taken out of any container and given its own
 * replicated designator and comment. It gets an id built from the variation and the variant. When
 * the variation names a footprint, the matching PCB model on the copy is made current.
 * ModelBuilder then turns the copy into a definition. Returns null when the replica is not an
 * ISchDataComponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Utils;
using RT_Workspace;

namespace Melnotro.Sch.Core.Utils
{
    public static class PartDefinitionUtils 
    {
        public static PartDefinition ReplicateUsingVariation(Part part, Variation variation, ProjectVariant projectVariant)
        {
            
            ISchDataComponent variationComponentData = part.SchData.Replicate() as ISchDataComponent;
            if (variationComponentData != null)
            {
                // The copy starts with no owning container, so the objects rebound below belong
                // only to it.
                variationComponentData.SetInContainer(false);
                variationComponentData.SetOwnerContainer(null);

                //Reset the designator to the one from the variation
                var variationDesignator = part.SchData.GetDesignator().Replicate() as ISchDataDesignator;
                // The replicated designator takes the variation's designator text and is owned by
                // the copy; if the replica is not an ISchDataDesignator, the copy keeps whatever
                // designator replication gave it.
                if (variationDesignator != null)
                {
                    variationDesignator.SetText(variation.Designator);
                    variationDesignator.SetOwnerContainer(variationComponentData);
                    variationComponentData.SetDesignator(variationDesignator);
                }


                // The comment is replicated and rebound to the copy the same way, with its text
                // unchanged.
                ISchDataParameter variationComment = part.SchData.GetComment().Replicate() as ISchDataParameter;
                if (variationComment != null)
                {
                    variationComment.SetOwnerContainer(variationComponentData);
                    variationComponentData.SetComment(variationComment);
                }

                // The id is the part of the variation's unique id after the last backslash, joined
                // to the variant description with @; e.g. A\B\X12 with description Lite gives
                // X12@Lite. Without a backslash the id stays Layer2Id.Empty.
                Layer2Id id = Layer2Id.Empty;
                int lastIndexOf = variation.UniqueId.LastIndexOf('\\');
                if (lastIndexOf != -1)
                {
                    id = new Layer2Id(variation.UniqueId.Substring(lastIndexOf + 1) + "@" + projectVariant.Description);
                }

                string footprintToUse;
                // Only a variation with a Footprint parameter changes which model is current.
                if (variation.TryGetParameter("Footprint", out footprintToUse))
                {

                    // Collects the copy's implementations whose model type matches PCBLIB,
                    // ignoring case, then picks the first one whose model name equals the
                    // footprint, also ignoring case.
                    List<ISchDataImplementation> footprints = Layer1Utils.GetObjects<ISchDataImplementation>(variationComponentData.Count(), i => variationComponentData.GetAt(i),
                        imp => imp.GetModelType().Equals(ModelType.PCBLIB.ToString(), StringComparison.OrdinalIgnoreCase)).ToList();
                    ISchDataImplementation implementationToUse = footprints.FirstOrDefault(imp => imp.GetModelName().Equals(footprintToUse, StringComparison.OrdinalIgnoreCase));

                    // With no match, the current flags stay as copied; with a match, it becomes
                    // the only current one among the PCBLIB models.
                    if (implementationToUse != null)
                    {
                        footprints.ForEach(imp => imp.SetIsCurrent(false));
                        implementationToUse.SetIsCurrent(true);
                    }
                }
                return ModelBuilder.BuildPartDefinition(variationComponentData, id, true);
            }
            return null;
        }
    }
}
