namespace Melnotro.Comments.ServerModule.DocumentComments
{
	/// <summary>
	/// Comments state
	/// </summary>
	enum CommentsState
	{
		/// <summary>
		/// Document comments are unloaded, data in memory outdated.
		/// </summary>
		Outdated = 0, 

		/// <summary>
		/// Document comments are loaded, data in memory is actual.
		/// </summary>
		Actual = 1
	}
}
