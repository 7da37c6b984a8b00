/*
 * Holds the state of one connection point: its location, how many objects meet there, a display
 * size and a manual-junction flag. Each value is read and written through paired
 * GetState_/SetState_ accessors that do no checks.
 */
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class Connection : IConnection
    {
        private int objectsCount;
        private TSize size;

        private rt_basic.TLocation location;
        private bool isManualJunction;

        /// <summary>
        /// This single-location form counts one object, uses the small size and leaves
        /// isManualJunction at its default of false.
        /// </summary>
        public Connection( rt_basic.TLocation location )
        {
            this.location = location;

            objectsCount = 1;
            size = TSize.eSizeSmall;
        }

        /// <summary>
        /// Takes every value as given; objectsCount and size are not checked.
        /// </summary>
        public Connection( rt_basic.TLocation location, int objectsCount, TSize size, bool isManualJunction )
        {
            this.location = location;
            this.objectsCount = objectsCount;
            this.size = size;
            this.isManualJunction = isManualJunction;
        }

        public rt_basic.TLocation GetState_Location()
            => location;

        public int GetState_ObjectsCount()
            => objectsCount;

        public bool GetState_IsManualJunction()
            => isManualJunction;

        public void SetState_Location( rt_basic.TLocation argValue )
        {
            location = argValue;
        }

        public void SetState_ObjectsCount( int argValue )
        {
            objectsCount = argValue;
        }

        public void SetState_IsManualJunction( bool argValue )
        {
            isManualJunction = argValue;
        }

        public TSize GetState_Size()
            => size;

        public void SetState_Size( TSize argValue )
        {
            size = argValue;
        }
    }
}
