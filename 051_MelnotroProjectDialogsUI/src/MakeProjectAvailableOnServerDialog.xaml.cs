using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces.Dto;

using System.Windows;

namespace Melnotro.ProjectDialogs.UI
{
    /// <summary>
    /// Interaction logic for MakeProjectAvailableOnServerDialog.xaml
    /// </summary>
    public partial class MakeProjectAvailableOnServerDialog
    {
        #region Constructor

        /// <summary>
        /// Make project available dialog ctor.
        /// </summary>
        public MakeProjectAvailableOnServerDialog ()
        {

            // Must run before HelpName is assigned in an object initializer, which happens right
            // after this constructor returns.
            this.InitializeComponent ();
        }
        #endregion


        #region Properties

        /// <summary>
        /// Gets or Sets HelpName.
        /// </summary>
        public string HelpName
        {
            // The help name is stored as an attached value on this window, so any code reading it
            // through the same helper sees the value set here.
            get { return Help.GetName( this ); }
            set { Help.SetName( this, value ); }
        }

        #endregion
    }
}
