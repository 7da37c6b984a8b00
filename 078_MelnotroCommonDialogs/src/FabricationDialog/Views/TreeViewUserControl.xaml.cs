/*
 * Resource dictionary that loads the tree view resource XAML once.
 */
using System.Windows;

namespace Melnotro.Common.Dialogs.FabricationDialog.Views
{  	
  public class TreeViewUserControl : ResourceDictionary
  {
    private bool contentLoaded;

    public void InitializeComponent()
    {
      if (contentLoaded)
        return;

      contentLoaded = true;
      System.Uri resourceLocater = new System.Uri("/Melnotro.Common.Dialogs;component/fabricationdialog/resources/treeviewresources.xaml", System.UriKind.Relative);
      System.Windows.Application.LoadComponent(this, resourceLocater);
    }
  }
}
