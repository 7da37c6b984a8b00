// Stand-in for DevExpress.Mvvm.UI.EventArgsConverterBase<TArgs>: turns an event's arguments into a command parameter.
namespace DevExpress.Mvvm.UI
{
    public abstract class EventArgsConverterBase<TArgs>
    {
        public object Convert(object sender, object args) => args is TArgs typed ? Convert(sender, typed) : null;

        protected abstract object Convert(object sender, TArgs args);
    }
}
