/*
 * Two-valued local document comment state: Unloaded is 0, Loaded is 1.
 */
namespace Melnotro.Comments.ServerModule.DocumentComments
{
	enum LocalDocumentCommentsState
	{
		Unloaded = 0,
		Loaded = 1
	}
}
