/*
 * Read-only wrapper around a User that exposes its names and email and builds a display string
 * once, at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using System.Windows.Media;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
    public class UserViewModel : NotifyPropertyChangedBase
    {
        private readonly User userModel;

        public UserViewModel(User user)
        {
            userModel = user;
            // Example: first name A, last name B and no email give A.B; with an email, the address
            // follows in parentheses. ProjectSharingViewModel compares this text with SearchText.
            FullNameAndEmail = userModel.FirstName +"."+ userModel.LastName +(string.IsNullOrEmpty(Email)? "":" ("+ Email + ")");
        }

        public string FirstName
        {
            get { return userModel.FirstName; }
        }
       
        public string LastName
        {
            get { return userModel.LastName; }
        }
        
        public ImageSource UserImage
        {
            get { return null; }
        }
        public string Email
        {
            get { return userModel.Email;  }
        }

        public string FullNameAndEmail { get; }

    }
}
