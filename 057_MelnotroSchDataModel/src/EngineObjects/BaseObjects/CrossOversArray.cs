/*
 * Stores crossover locations for each segment under a one-based segment index: segment n lives in
 * list slot n - 1, and each slot holds either null or a LocationArray of points. CreateCrossOver
 * grows the list on demand and fills the requested slot, so setters that need a slot call it
 * first. Getters never create anything and return 0 or a sentinel location instead. CopyTo
 * rebuilds the target slot by slot through the same creation path.
 */
using RT_SchDataModel;
using SCHInterfaces;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class CrossOversArray : ICrossOversArray
    {
        /// <summary>
        /// A slot stays null when a higher segment was created before a lower one, and null means
        /// the segment has no crossovers.
        /// </summary>
        private readonly List<LocationArray> segmentCrossOvers = new List<LocationArray>();

        void ICrossOversArray.CreateCrossOver( int argSegmentIndex )
        {
            CreateCrossOver( argSegmentIndex );
        }

        public int GetState_SegmentCrossOverCount( int argSegmentIndex )
        {
            LocationArray segmentCrossOver;
            // An index below 1, an index past the end of the list or an empty slot all read as
            // zero crossovers.
            if ( argSegmentIndex < 1 || ( segmentCrossOver = GetSegmentCrossOver( argSegmentIndex ) ) == null )
            {
                return 0;
            }

            return segmentCrossOver.GetLocationCount();
        }

        public rt_basic.TLocation GetState_SegmentCrossOverAt( int argSegmentIndex, int argCrossOverIndex )
        {
            LocationArray segmentCrossOver;
            if ( argSegmentIndex < 1 || argCrossOverIndex < 1 || ( segmentCrossOver = GetSegmentCrossOver( argSegmentIndex ) ) == null )
            {
                // Sentinel for "no such crossover": both coordinates are int.MaxValue, for example
                // when asking for segment 3 while only 2 slots exist.
                return new rt_basic.TLocation
                {
                    X = int.MaxValue,
                    Y = int.MaxValue,
                };
            }

            return segmentCrossOver.GetLocation( argCrossOverIndex );
        }

        public void SetState_SegmentCrossOverCount( int argSegmentIndex, int argValue )
        {
            if ( argSegmentIndex < 1 )
            {
                return;
            }

            // Makes sure the slot exists, so a count can be stored even for a segment that has
            // never been set.
            CreateCrossOver( argSegmentIndex );

            segmentCrossOvers[ argSegmentIndex - 1 ].SetLocationCount( argValue );
        }

        public void SetState_SegmentCrossOverAt( int argSegmentIndex, int argCrossOverIndex, rt_basic.TLocation argValue )
        {
            if ( argSegmentIndex < 1 || argCrossOverIndex < 1 )
            {
                return;
            }

            GetSegmentCrossOver( argSegmentIndex ).SetLocation( argCrossOverIndex, argValue );
        }

        public ILocationArray GetState_SegmentCrossOverArrayAt( int argSegmentIndex )
            => segmentCrossOvers[ argSegmentIndex ];

        public void CopyTo( ICrossOversArray argCrossOversArray )
        {
            if ( argCrossOversArray is CrossOversArray crossOversArray )
            {
                crossOversArray.ResetAll();

                // Null slots are skipped, so the target, cleared by ResetAll, ends up with gaps in
                // the same places; CreateCrossOver(i + 1) turns the zero-based loop index back
                // into the one-based segment index.
                for ( int i = 0; i < segmentCrossOvers.Count; i++ )
                {
                    LocationArray locationArray = segmentCrossOvers[ i ];
                    if ( locationArray != null )
                    {
                        crossOversArray.CreateCrossOver( i + 1 );
                        locationArray.CopyTo( crossOversArray.segmentCrossOvers[ i ] );
                    }
                }
            }
        }

        public void ResetAll()
        {
            segmentCrossOvers.Clear();
        }

        public void RemoveSegmentCrossOver( int argSegmentIndex, int argXOverIndex )
        {
            GetSegmentCrossOver( argSegmentIndex )?.RemoveLocation( argXOverIndex );
        }

        private LocationArray GetSegmentCrossOver( int index )
        {
            // Any index above Count returns null; callers screen out indices below 1 before
            // calling.
            if ( index > segmentCrossOvers.Count )
            {
                return null;
            }

            return segmentCrossOvers[ index - 1 ];
        }

        private void CreateCrossOver( int segmentIndex )
        {
            // This point, the array will be extended to contain the same number of consecutive
            // arrays as wires
            if ( segmentIndex > segmentCrossOvers.Count )
            {
                // Padding example: with 1 slot and segmentIndex 4, three nulls are added (list
                // indices 1..3) and index 3 then gets a new LocationArray; a slot that already
                // holds an array is left alone.
                for ( int i = segmentCrossOvers.Count; i < segmentIndex; i++ )
                {
                    segmentCrossOvers.Add( null );
                }
            }

            if ( segmentCrossOvers[ segmentIndex - 1 ] == null )
            {
                segmentCrossOvers[ segmentIndex - 1 ] = new LocationArray();
            }
        }
    }
}
