/*
 * Holds one group's expander state as a data contract object. IsExpanded raises PropertyChanged,
 * so a bound expander follows changes made in code.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The stored expander state of one property group of a primitive class.
    /// </summary>
    [DataContract]
    public class StateGroupDefinition : INotifyPropertyChanged
    {
        private bool isExpanded;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Carries no DataMember attribute, so data contract serialization stores only GroupName,
        /// IsNew and IsExpanded.
        /// </summary>
        public string PrimitiveClass { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public bool IsNew { get; set; }

        [DataMember]
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                // Setting the same value raises no PropertyChanged, so listeners hear only real
                // expand or collapse changes.
                if (isExpanded == value)
                {
                    return;
                }

                isExpanded = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
            }
        }
    }
}
