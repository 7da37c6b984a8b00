/*
 * Collects ActionState entries in insertion order and serializes them as one string, each entry's
 * Serialize output separated by a semicolon.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Core.Debug.Recorder
{
    public class ActionMultipleState
    {
        private readonly List<ActionState> actions = new List<ActionState>();

        public string Serialize()
        {
            return string.Join(";", actions.Select(a => a.Serialize()));
        }

        public void Add(ActionState action)
        {
            actions.Add(action);
        }
    }
}
