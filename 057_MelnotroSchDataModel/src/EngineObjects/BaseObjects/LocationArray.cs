/*
 * Keeps an ordered, one-based list of points on top of an ISchDataVertices store, plus its own
 * locationCount that sets how many stored points are live. Reads and writes go straight to the
 * store by index, while InsertLocation, AddLocation and RemoveLocation also adjust the count. The
 * two Synchronize methods copy the count between this object and the store when the two differ.
 * The class is also its own non-generic enumerator over points 1..locationCount.
 */
using System.Collections;
using System.Text;

using RT_SchDataModel;
using Melnotro.Sch.DataModel.Objects;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class LocationArray : ILocationArray, IEnumerable, IEnumerator
    {
        private readonly ISchDataVertices locations;
        private int enumeratorIndex;
        /// <summary>
        /// The logical length; it is separate from the store's own Count and can differ from it
        /// until a Synchronize call.
        /// </summary>
        private int locationCount;

        public LocationArray() : this(new SchDataVertices())
        { }

        public LocationArray( ISchDataVertices locations )
        {
            this.locations = locations;
            // With isNewObject true only the count is zeroed and the passed store is left as it
            // is, so a store that already holds points starts with a count of 0 until
            // SynchronizeLocationCountFromInner is called.
            SetState_Default( true );
        }

        public int GetLocationCount()
            => locationCount;

        public rt_basic.TLocation GetLocation( int index )
            => locations.GetLocation( index );

        public void SetLocationCount( int value )
            => locationCount = value;

        public void CopyTo( ILocationArray array )
        {
            array.SetLocationCount( locationCount );
            array.AssignLocations( locations );
        }

        public void AssignLocations( ISchDataVertices locations )
        {
            this.locations.Assign( locations );
        }

        public void ReverseLocationArrray()
        {
            // Swaps pairs from both ends: with 5 points, i runs 1..2, swapping 1 with 5 and 2 with
            // 4 and leaving 3 in place.
            for ( int i = 1; i <= locationCount / 2; i++ )
            {
                rt_basic.TLocation location1 = GetLocation( i );
                SetLocation( i, GetLocation( locationCount - i + 1 ) );
                SetLocation( locationCount - i + 1, location1 );
            }
        }

        public bool SameAs( ILocationArray p )
        {
            if ( locationCount != p.GetLocationCount() )
            {
                return false;
            }

            for ( int i = 1; i <= locationCount; i++ )
            {
                if ( GetLocation( i ).X != p.GetLocation( i ).X )
                {
                    return false;
                }

                if ( GetLocation( i ).Y != p.GetLocation( i ).Y )
                {
                    return false;
                }
            }

            return true;
        }

        public bool ReverseSameAs( ILocationArray p )
        {
            if ( locationCount != p.GetLocationCount() )
            {
                return false;
            }

            for ( int i = 1; i <= locationCount; i++ )
            {
                // Compares point i with point count - i + 1 of the other array, so [A,B,C] matches
                // [C,B,A].
                if ( GetLocation( i ).X != p.GetLocation( locationCount - i + 1 ).X )
                {
                    return false;
                }

                if ( GetLocation( i ).Y != p.GetLocation( locationCount - i + 1 ).Y )
                {
                    return false;
                }
            }

            return true;
        }

        public void SynchronizeLocationCountFromInner()
        {
            locationCount = locations.Count();
        }

        public void SynchronizeLocationCountToInner()
        {
            locations.SetCount( locationCount );
        }

        public void InsertLocation( int index, rt_basic.TLocation location )
        {
            locations.Insert( index, location );
            locationCount++;
        }

        public void SetLocation( int index, rt_basic.TLocation value )
        {
            locations.SetLocation( index, value );
        }

        public void AddLocation( rt_basic.TLocation location )
        {
            // The count is raised first so the new point goes to the next one-based slot; a count
            // of 3 writes slot 4.
            locationCount++;
            locations.SetLocation( locationCount, location );
        }

        public void RemoveLocation( int index )
        {
            locations.Remove( index );
            locationCount--;
        }

        public void CopyTo( LocationArray dstArray )
        {
            dstArray.locationCount = locationCount;
            dstArray.locations.Assign( locations );
        }

        public void SetState_Default( bool isNewObject = false )
        {
            // The store is cleared only for existing objects; the count is reset in both cases.
            locationCount = 0;
            if ( !isNewObject )
            {
                locations.Clear();
            }
        }

        public void AddLocation( int x, int y )
        {
            AddLocation( new rt_basic.TLocation { X = x, Y = y } );
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// After Reset the index is 0, so the first MoveNext yields point 1 and the last true
        /// result yields point locationCount; GetEnumerator returns this same instance without
        /// resetting it.
        /// </summary>
        public bool MoveNext()
        {
            enumeratorIndex++;
            return enumeratorIndex <= locationCount;
        }

        public void Reset()
        {
            enumeratorIndex = 0;
        }

        public object Current => locations.GetLocation( enumeratorIndex );

        public override string ToString()
        {
            // For points (10,20) and (30,40) the output is "Count: 2 10, 20;" and then " 30, 40;",
            // each ending in a newline, because the first point is appended onto the header line.
            var sb = new StringBuilder( $"Count: {locationCount}" );
            for ( int i = 0; i < locationCount; i++ )
            {
                var curPoint = GetLocation( i + 1 );
                sb.AppendLine( $" {curPoint.X}, {curPoint.Y};" );
            }
            return sb.ToString();
        }
    }
}
