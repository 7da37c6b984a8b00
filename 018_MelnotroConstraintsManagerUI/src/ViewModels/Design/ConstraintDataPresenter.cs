/*
 * Wraps an IConstraintData model for binding, showing its text through ToString and treating two
 * wrappers as equal when their models are equal, so lookups and selection match by model rather
 * than by wrapper instance.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ConstraintsManager.Abstractions;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Design
{
    public class ConstraintDataPresenter : NotifyPropertyChangedBase
    {
        public ConstraintDataPresenter(IConstraintData model)
        {
            Model = model;
        }

        public override string ToString()
        {
            return Model.ToString();
        }

        public IConstraintData Model { get; }

        /// <summary>
        /// Equality and the hash code both defer to Model, so they stay consistent when presenters
        /// are kept in hashed collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ConstraintDataPresenter other))
                return false;

            return other.Model.Equals(this.Model);
        }

        public override int GetHashCode()
        {
            return Model.GetHashCode();
        }
    }
}
