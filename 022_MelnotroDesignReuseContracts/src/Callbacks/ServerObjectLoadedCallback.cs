/*
 * Generic callback returning a loaded server object of any type, with success flag and error
 * message.
 */
namespace Melnotro.DesignReuse.Contracts.Callbacks
{
    public delegate void ServerObjectLoadedCallback<T>(T serverObject, bool isSuccess, string errorMessage);
}
