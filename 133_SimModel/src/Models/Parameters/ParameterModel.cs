using Melnotro.Controls.Wpf;
using SimModel.Infrastructure;

namespace SimModel.Models.Parameters
{
    /// <summary>
    /// A parameter row of the dialog. A changed value revalidates the model unless validation is
    /// suppressed while the row is filled in.
    /// </summary>
    public class ParameterModel : NotifyPropertyChangedBase
    {
        private readonly IImplementationDataSource dataSource;
        private string value;
        private bool showInComponent;

        public ParameterModel(IImplementationDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public bool SuppressValidate { get; set; }

        public string Name { get; set; }

        public string InitialValue { get; set; }

        public ParameterModelType Type { get; set; }

        public string Value
        {
            get { return value; }
            set { SetAndRun(ref this.value, value, Validate); }
        }

        public bool ShowInComponent
        {
            get { return showInComponent; }
            set { Set(ref showInComponent, value); }
        }

        private void Validate()
        {
            if (!SuppressValidate)
            {
                dataSource?.ValidateModel();
            }
        }
    }
}
