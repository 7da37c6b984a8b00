/*
 * Runs WireOptimizer on the new state of every connection the edit handler records as added or
 * updated; deleted connections are skipped because they have no new object.
 */
using Melnotro.Sch.Core.DesignUtils;

namespace Melnotro.Sch.Core.Editor
{
    public class ChangedWiresOptimizer
    {
        private readonly ModelEditHandler changeHandler;

        public ChangedWiresOptimizer(ModelEditHandler changeHandler)
        {
            this.changeHandler = changeHandler;
        }

        public void Execute()
        {
            foreach (var connection in changeHandler.GetChanges<Design.Connection>(a => a.IsDeleted == false))
            {
                new WireOptimizer(connection.NewObject).Optimize();
            }
        }
    }
}
