namespace Melnotro.Comments.ServerModule.DocumentComments
{
	/// <summary>
	/// What is known of one open document's comments: whether the data in memory is actual and
	/// whether threads were handed to the document.
	/// </summary>
	class CommentedDocumentStates
	{
		public CommentedDocumentStates(Melnotro.Comments.Contracts.IDocumentInfo documentInfo)
		{
			this.DocumentInfo = documentInfo;
		}

		public Melnotro.Comments.Contracts.IDocumentInfo DocumentInfo { get; }

		public CommentsState CommentsState { get; set; }

		public LocalDocumentCommentsState LocalDocumentCommentsState { get; set; }
	}
}
