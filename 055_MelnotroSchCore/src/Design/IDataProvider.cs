using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// Central access to model objects by id or type.
    /// </summary>
    public interface IDataProvider
    {
        CoreObject GetCoreObject(Layer2Id id);
        SchematicObject GetObject(Layer2Id id);
        T GetCoreObject<T>(Layer2Id id) where T : CoreObject;
        T GetObject<T>(Layer2Id id) where T : SchematicObject;
        IEnumerable<T> GetCoreObjectsByType<T>() where T : CoreObject;
        IEnumerable<T> GetObjectsByType<T>() where T : SchematicObject;
        IEnumerable<CoreObject> GetCoreObjects();
        IEnumerable<SchematicObject> GetObjects();
        ConnectionLink GetConnectionLink(Layer2Id connectionId);
        void AddObject(SchematicObject obj);
        /// <summary>
        /// Returns the removed object so callers can keep or restore it.
        /// </summary>
        SchematicObject RemoveObject(Layer2Id id);
        /// <summary>
        /// UpdateObject makes objects that are outside the model reachable through this provider.
        /// </summary>
        void UpdateObject(SchematicObject schObject); // to use with objects which are not part of the model, in order for them to be available through IDataProvider
        /// <summary>
        /// Tolerance used when deciding whether points are connected.
        /// </summary>
        int GetConnectivityTolerance();
    }
}
