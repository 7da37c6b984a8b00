/*
 * Presents a block table record as an indexed list of wrapped entities, plus its name, origin and
 * a recursive spline count. The entity list is built lazily on the first GetItem or GetItemsCount
 * call and then reused, so an index refers to the same wrapper until Dispose. Dispose frees each
 * entity wrapper before the block record itself.
 */
using RT_ExpImpDxf;
using System;
using System.Collections.Generic;
using Melnotro.Dxf.Tools;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Melnotro.Dxf.EntityWrappers
{
    /// <summary>
    /// Wrapps Teigha BlockTableRecord into <see cref="IAcadBlock"/>
    /// </summary>
    public class BlockWrapper : IAcadBlock, IDisposable
    {
        BlockTableRecord original;

        public BlockWrapper(BlockTableRecord original) => this.original = original;

        /// <summary>
        /// Null until first use; each element owns an entity opened ForRead in FillEntityList.
        /// </summary>
        List<BaseEntityWrapper> entities;

        public void Dispose()
        {
            if (entities != null)
            {
                foreach (var item in entities)
                    item.Dispose();
                entities = null;
            }
            original?.Dispose();
            original = null;
        }

        public IAcadEntity GetItem(int argIndex)
        {
            if (entities == null)
                FillEntityList();

            // No bounds check here; an index outside 0..Count-1 makes the List indexer throw.
            return entities[argIndex];
        }

        public int GetItemsCount()
        {
            if (entities == null)
                FillEntityList();


            return entities.Count;
        }

        public string GetName() => original.Name;
        public double GetOriginX() => original.Origin.X;
        public double GetOriginY() => original.Origin.Y;
        public int GetSplineCount() => GetSplineCount(original);

        /// <summary>
        /// Counts splines directly in the block and in every block it references, recursing once
        /// per reference. For example, a block holding 2 splines and two references to a block with
        /// 3 splines yields 2 + 3 + 3 = 8. Each object is opened and disposed within its own using.
        /// </summary>
        int GetSplineCount(BlockTableRecord block)
        {
            int splineCount = 0;
            foreach (ObjectId item in block)
            {
                using (DBObject entity = item.GetObject(OpenMode.ForRead))
                {
                    if (entity is Spline)
                    {
                        splineCount++;
                    }
                    else if (entity is BlockReference blockRef)
                    {
                        using (var newBlock = (BlockTableRecord)blockRef.BlockTableRecord.GetObject(OpenMode.ForRead))
                        {
                            splineCount += GetSplineCount(newBlock);
                        }
                    }
                }
            }

            return splineCount;
        }

        /// <summary>
        /// Non-entity objects are disposed at once; entity objects stay open because their wrappers
        /// own them and dispose them later.
        /// </summary>
        void FillEntityList()
        {
            entities = new List<BaseEntityWrapper>();
            foreach (ObjectId item in original)
            {
                DBObject entity = item.GetObject(OpenMode.ForRead);
                if (entity is Entity ent)
                    entities.Add(EntityWrapper.WrapTypedEntity(ent));
                else
                    entity.Dispose();
            }
        }
    }
}
