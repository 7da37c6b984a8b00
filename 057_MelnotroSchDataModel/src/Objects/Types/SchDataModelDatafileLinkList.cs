/*
 * A list of model datafile links whose new entries are always created here as
 * SchDataModelDatafileLink objects. Assign copies another list field by field into fresh links
 * instead of sharing the source's objects.
 */
using System.Collections.Generic;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Types
{
    public class SchDataModelDatafileLinkList : ISchDataModelDatafileLinkList
    {
        private List<ISch_ModelDatafileLink> list;

        public SchDataModelDatafileLinkList()
        {
            list = new List<ISch_ModelDatafileLink>();
        }

        public ISch_ModelDatafileLink AddNew()
        {
            var link = new SchDataModelDatafileLink();
            list.Add(link);

            return link;
        }

        /// <summary>
        /// The list is cleared before the null check, so assigning null empties it. Only the entity
        /// name, location and file kind are copied, and the identifier kind follows from the copied
        /// location.
        /// </summary>
        public void Assign(ISchDataModelDatafileLinkList argSource)
        {
            list.Clear();

            if (argSource == null) return;

            for (int i = 0; i < argSource.GetCount(); i++)
            {
                var source = argSource.GetItem(i);
                var target = AddNew();

                target.SetState_EntityName(source.GetState_EntityName());
                target.SetState_Location(source.GetState_Location());
                target.SetState_FileKind(source.GetState_FileKind());
            }
        }

        public void Clear()
        {
            list.Clear();
        }

        public int GetCount()
        {
            return list.Count;
        }

        public ISch_ModelDatafileLink GetItem(int argIndex)
        {
            return argIndex >= 0 && argIndex < GetCount() ? list[argIndex] : null;
        }
    }
}
