/*
 * Extension method that exchanges two elements of any IList in place through a temporary variable.
 */
using System.Collections.Generic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Helpers
{
    internal static class CollectionSwapHelper
    {
        /// <summary>
        /// Equal indexes leave the list unchanged.
        /// </summary>
        public static void Swap<T>(this IList<T> collection, int indexA, int indexB)
        {
            var tmp = collection[indexA];
            collection[indexA] = collection[indexB];
            collection[indexB] = tmp;
        }
    }
}
