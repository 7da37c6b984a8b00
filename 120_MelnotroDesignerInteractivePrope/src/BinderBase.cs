/*
 * Base of the editor binders. Bind stores the content binder and the decorations, then calls the
 * CreateBinding hook. By default a binder shows no caption and has nothing to clear; only Reload
 * must be written.
 */
using System.Collections.ObjectModel;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Base of the control binders: holds the content binder and the decorations of the presenter.
    /// </summary>
    public abstract class BinderBase : IControlBinder
    {
        public ContentBinder ContentBinder { get; private set; }

        public ObservableCollection<DecorationData> Decorations { get; private set; }

        public void Bind(ContentBinder contentBinder, ObservableCollection<DecorationData> decorations)
        {
            ContentBinder = contentBinder;
            Decorations = decorations;
            // Runs after both assignments, so an override can already use ContentBinder and
            // Decorations.
            CreateBinding();
        }

        protected virtual void CreateBinding()
        {
        }

        public abstract void Reload(object propertyValue);

        public virtual void SetCaption(object value)
        {
        }

        public virtual bool DisplaysCaption()
        {
            return false;
        }

        public virtual void ClearBinds()
        {
        }
    }
}
