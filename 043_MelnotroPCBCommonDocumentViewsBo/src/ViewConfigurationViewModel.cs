/*
 * Wraps a view configuration model for binding. Equality and hashing use Index alone. A model-less
 * subclass stands for an active configuration that has not been saved.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
    using Infra;
    using Models;

    public class ViewConfigurationViewModel : NotifyPropertyBase
    {
        private readonly ViewConfigurationModel model;

        public ViewConfigurationViewModel(ViewConfigurationModel model)
        {
            this.model = model;
        }

        internal ViewConfigurationModel Model
        {
            get { return model; }
        }

        public virtual string Name
        {
            get { return model.Name; }
            set
            {
                // Setting the same name does nothing, so no PropertyChanged event is raised.
                if (value == model.Name)
                {
                    return;
                }

                model.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public virtual int Index
        {
            get { return model.Index; }
        }

        public virtual bool CanEdit
        {
            get { return model.CanEdit; }
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            // Any two configurations with the same Index are equal, whatever their names; null or
            // another type gives false.
            return (obj as ViewConfigurationViewModel)?.Index == Index;
        }

        public override int GetHashCode()
        {
            return Index.GetHashCode();
        }
    }

    public class ActiveNotSavedConfigurationViewModel : ViewConfigurationViewModel
    {
        /// <summary>
        /// Passes a null model, so every member that reads the model is overridden below; Model
        /// returns null.
        /// </summary>
        public ActiveNotSavedConfigurationViewModel()
            : base(null)
        {
        }

        public override string Name
        {
            get { return "Custom Configuration"; }
            // This configuration's name is fixed, so any assignment throws.
            set { throw new System.InvalidOperationException("Cannot change name of configuration"); }
        }

        public override int Index
        {
            // All instances share Index -1, so they are equal to each other and share one hash
            // code.
            get { return -1; }
        }

        public override bool CanEdit
        {
            get { return false; }
        }
    }
}
