/*
 * Collects a graphical object's direct image-parameter children as physical model wrappers. It
 * also works out a resized width and height that keep the original aspect ratio.
 */
using System.Collections.Generic;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using Rt_Schematic;
using SCHInterfaces;

namespace InteractiveProperties.Providers.Harness.DataModel.Helpers
{
    public static class PhysicalModelUtils
    {
        public static List<SchPhysicalModelWrapper> GetPhysicalModels(ISch_GraphicalObject parentObject)
        {
            var physicalModels = new List<SchPhysicalModelWrapper>();
            // A null parent, or one that yields no iterator, gives an empty list.
            var schIterator = parentObject?.SchIterator_Create();
            if (schIterator is null)
            {
                return physicalModels;
            }

            try
            {
                // Limits iteration to image parameters and to the first level only, so nested
                // children are skipped.
                var objectSet = new TObjectSet(new TObjectId[] { TObjectId.eImageParameter });
                schIterator.AddFilter_ObjectSet(ref objectSet);
                schIterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);

                for (var schObject = schIterator.FirstSchObject(); schObject is not null; schObject = schIterator.NextSchObject())
                {
                    if (schObject is ISch_ImageParameter imageParameter)
                    {
                        physicalModels.Add(new SchPhysicalModelWrapper(imageParameter));
                    }
                }
            }
            finally
            {
                // Destroys the iterator in a finally block, so it is released even if wrapping an
                // object throws.
                parentObject.SchIterator_Destroy(ref schIterator);
            }

            return physicalModels;
        }

        public static (int width, int height) ApplyAspectRatio(int originalWidth, int originalHeight, int newWidth, int newHeight)
        {
            var resultWidth = newWidth;
            var resultHeight = newHeight;

            // A side equal to its original counts as unchanged and is recalculated from the other
            // side. Example: original 200x100, new 200x50 gives width 200/100*50 = 100, so the
            // result is (100,50). If both sides changed, they are returned as given. Results are
            // truncated by the int cast.
            if (originalWidth == newWidth)
            {
                resultWidth = (int)((double)originalWidth / originalHeight * newHeight);
            }

            if (originalHeight == newHeight)
            {
                resultHeight = (int)((double)originalHeight / originalWidth * newWidth);
            }

            return (resultWidth, resultHeight);
        }
    }
}
