/*
 * A parameter filter entry titled with the shared "All" text that holds the other group entries as
 * children; the collection raises change notifications, so a bound view updates as AddChild
 * appends entries, with no check for duplicates.
 */
using System.Collections.ObjectModel;
using SimModel.Properties;

namespace SimModel.Models.Parameters
{
    /// <summary>
    /// The "all" filter entry, holding the group entries.
    /// </summary>
    public class AllParametersGroupItem : ParameterGroupItem
    {
        public AllParametersGroupItem() : base(Resources.ParameterGroup_All, true)
        {
        }

        public ObservableCollection<ParameterGroupItem> Children { get; } = new ObservableCollection<ParameterGroupItem>();

        public void AddChild(ParameterGroupItem child)
        {
            Children.Add(child);
        }
    }
}
