/*
 * Abstract group of properties for a view, identified by its full view path. Disposing a group
 * disposes its Content when that content is disposable.
 */
using System;

namespace Melnotro.LayerStackManager.UI.ViewModels
{
  public abstract class PropertiesGroup : IDisposable
  {
    public PropertiesGroup(string fullViewPath)
    {
      FullViewPath = fullViewPath;
    }

    public abstract string DisplayName { get; }

    public abstract object Content { get; }

    public virtual void Dispose()
    {
      var disposable = Content as IDisposable;
      disposable?.Dispose();
    }

    public string FullViewPath { get; }

    public virtual string NoContentText => "No item selected";

    public virtual bool HasContent => Content != null;
  }
}
