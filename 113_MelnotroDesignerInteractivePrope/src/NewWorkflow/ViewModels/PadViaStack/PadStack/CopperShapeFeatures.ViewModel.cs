namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    using Melnotro.Controls.Wpf;
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

    /// <summary>
    /// Represents the shape view model.
    /// </summary>
    internal class ShapeViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeViewModel"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="shapeId">
        /// The shape identifier.
        /// </param>
        /// <param name="owner">
        /// The owner.
        /// </param>
        public ShapeViewModel(string name, ShapeId shapeId, IPropertyViewModelBase owner)
        {
            // Name is the display text; ShapeId is what gets written back to the pad when the
            // entry is chosen.
            this.Name    = name;
            this.ShapeId = shapeId;
            this.Owner   = owner;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public ShapeId ShapeId { get; }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        public IPropertyViewModelBase Owner { get; }

        /// <summary>
        /// The to string.
        /// </summary>
        public override string ToString()
        {
            // Returns the name so list controls without a template show the readable shape name.
            return this.Name;
        }
    }
}
