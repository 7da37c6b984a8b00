// Stand-in for the host's COM helper extensions: the identity of a COM object.
namespace Melnotro.Edp.Classes.Utils
{
    public static class ComObjectExtensions
    {
        public static long GetComObjectHashCode(this object comObject) => ComObjectReleaser.GetComObjectHashCode(comObject);

        /// <summary>One more reference on a COM object's wrapper, as the interface T.</summary>
        public static T AddRcwRef<T>(this object comObject) => ComObjectReleaser.AddRcwRef((T)comObject);

        /// <summary>The same COM object as the interface T.</summary>
        public static T QueryInterface<T>(this object comObject) => (T)comObject;
    }
}
