/*
 * Wraps a layer model and defines equality and hashing by the model's Id, so two view models over
 * models with the same Id are equal.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using Models;
	using Infra;

	/// <summary>
	/// Base for all layer view models.
	/// </summary>
	public class LayerViewModelBase<T> : NotifyPropertyBase, ILayerViewModelBase where T : LayerModel
	{
		private readonly T model;
		public LayerViewModelBase(T model)
		{
			this.model = model;
		}
		public T Model { get { return model; } }
		public uint ModelId { get { return Model.Id; } }

		public override bool Equals(object obj)
		{
			// Returns false for null or for objects that are not ILayerViewModelBase, since the
			// lifted uint comparison with null is false.
			return ModelId == (obj as ILayerViewModelBase)?.ModelId;
		}

		public override int GetHashCode()
		{
			return ModelId.GetHashCode();
		}
	}
}
