namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Base of every object of the compiled model: it carries the object's <see cref="Layer3Id"/>.
    /// </summary>
    public abstract class Layer3ObjectBase
    {
        protected Layer3ObjectBase(Layer3Id id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Gets the id of the object in the compiled model.
        /// </summary>
        public Layer3Id Id { get; }
    }
}
