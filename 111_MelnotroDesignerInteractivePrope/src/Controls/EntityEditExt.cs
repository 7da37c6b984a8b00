using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

using Melnotro.ExtensibleLibraries.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    /// <summary>
    /// An extended version of the EntityEdit-Combobox that allows to manually trigger an update of the displayed data.
    /// The usecase is time/thread critical where it is to expensive to detect changes automatically.
    /// </summary>
    public class EntityEditExt : EntityEdit
    {
        /// <summary>
        /// Off by default. When on, edits reach the source as soon as the value changes or Enter is
        /// pressed.
        /// </summary>
        public static readonly DependencyProperty ImmediatelyCommitChangesProperty = DependencyProperty.Register(nameof(ImmediatelyCommitChanges), typeof(bool), typeof(EntityEdit), new PropertyMetadata(false));
        public bool ImmediatelyCommitChanges
        {
            get => (bool)GetValue(ImmediatelyCommitChangesProperty);
            set => SetValue(ImmediatelyCommitChangesProperty, value);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Nothing is committed while the editor is an inactive in-place editor.
            if (EditMode != EditMode.InplaceInactive && ImmediatelyCommitChanges)
            {
                if (e.Key == Key.Enter)
                {
                    CommitChanges();
                }
            }
        }

        protected override void SetEditValue(object value)
        {
            base.SetEditValue(value);

            if (EditMode != EditMode.InplaceInactive && ImmediatelyCommitChanges)
            {
                // Runs after the base call, so the new value is already in EditValue when it is
                // pushed.
                CommitChanges();
            }
        }

        private void CommitChanges()
        {
            // Here we manually trigger the update of data
            BindingExpression b = BindingOperations.GetBindingExpression(this, EditValueProperty);
            // EditValue may carry either a plain binding or a multi-binding; whichever is missing
            // is skipped.
            b?.UpdateSource();
            MultiBindingExpression mb = BindingOperations.GetMultiBindingExpression(this, EditValueProperty);
            mb?.UpdateSource();
        }
    }
}
