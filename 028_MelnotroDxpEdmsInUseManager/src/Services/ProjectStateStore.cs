/*
 * Keeps a list of project states keyed by a GUID that a caller-supplied function extracts, so one
 * store serves any state type. Lookup, update and removal each scan the list linearly and compare
 * GUIDs by ordinal string equality. Enumeration follows insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    public class ProjectStateStore<T> : IEnumerable<T>
    {
        private readonly Func<T, string> getProjectGuid;
        private readonly List<T> states = new List<T>();

        public ProjectStateStore(Func<T, string> getProjectGuid)
        {
            this.getProjectGuid = getProjectGuid;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return states.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return states.GetEnumerator();
        }

        public T this[string projectGuid]
        {
            // Returns default(T), which is null for reference types, when no state matches.
            get { return states.FirstOrDefault(s => getProjectGuid(s) == projectGuid); }
        }

        public int Count => states.Count;

        public void AddOrUpdate(T projectState)
        {
            var foundIndex = states.FindIndex(s => getProjectGuid(s) == getProjectGuid(projectState));
            if (foundIndex >= 0)
            {
                // Replacing in place keeps the entry's original position in enumeration order.
                states[foundIndex] = projectState;
            }
            else
            {
                states.Add(projectState);
            }
        }

        public bool Remove(string projectGuid)
        {
            var foundIndex = states.FindIndex(s => getProjectGuid(s) == projectGuid);
            if (foundIndex < 0)
            {
                // If no state has the GUID, the list is left unchanged and false is returned.
                return false;
            }
            states.RemoveAt(foundIndex);
            return true;
        }
    }
}
