/*
 * A bindable row describing one object under a harness covering: its type, name, length text,
 * graphical object and issue type. Each setter raises PropertyChanged only when the value really
 * changes. HasWarning is derived from IssueType and is notified together with it. The collection
 * type is a plain observable list of these rows.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.Edp.UI.Controls.HarnessCovering;
using SCHInterfaces;
using System.Collections.ObjectModel;

namespace InteractiveProperties.Providers.Harness.DataModel.Collections
{
    public class SchHarnessLayoutCoveringCoveredItem : INotifyPropertyChanged
    {
        private string itemType;
        private string itemName;
        private string length;
        private IGraphicalObject coveredObject;
        private HarnessCoveringIssueType issueType;

        /// <summary>
        /// Length defaults to empty text and the issue type to None, so a new row has no warning
        /// unless one is passed in.
        /// </summary>
        public SchHarnessLayoutCoveringCoveredItem(string itemType, string itemName, IGraphicalObject coveredObject,
            string length = "", HarnessCoveringIssueType issueType = HarnessCoveringIssueType.None)
        {
            ItemType = itemType;
            ItemName = itemName;
            Length = length;
            CoveredObject = coveredObject;
            IssueType = issueType;
        }

        public string ItemType
        {
            get => itemType;
            set
            {
                if (value != itemType)
                {
                    itemType = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ItemName
        {
            get => itemName;
            set
            {
                if (value != itemName)
                {
                    itemName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Length
        {
            get => length;
            set
            {
                if (value != length)
                {
                    length = value;
                    OnPropertyChanged();
                }
            }
        }

        public IGraphicalObject CoveredObject
        {
            get => coveredObject;
            set
            {
                // Uses static object.Equals, so the covered object's own equality decides whether
                // a change is raised.
                if (!Equals(value, coveredObject))
                {
                    coveredObject = value;
                    OnPropertyChanged();
                }
            }
        }

        public HarnessCoveringIssueType IssueType
        {
            get => issueType;
            set
            {
                if (value != issueType)
                {
                    issueType = value;
                    OnPropertyChanged();
                    // HasWarning has no setter or backing field. Raising it here is the only way
                    // bound views learn that it changed.
                    OnPropertyChanged("HasWarning");
                }
            }
        }

        public bool HasWarning => IssueType != HarnessCoveringIssueType.None;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters can call this
        /// without arguments.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class SchHarnessLayoutCoveringCoveredItemCollection : ObservableCollection<SchHarnessLayoutCoveringCoveredItem>
    {
    }
}
