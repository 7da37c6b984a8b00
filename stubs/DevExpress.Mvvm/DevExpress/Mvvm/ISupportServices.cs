// Stand-in for DevExpress.Mvvm.ISupportServices: a view model that holds the services its views register.
namespace DevExpress.Mvvm
{
    public interface ISupportServices
    {
        ServiceContainer ServiceContainer { get; }
    }
}
