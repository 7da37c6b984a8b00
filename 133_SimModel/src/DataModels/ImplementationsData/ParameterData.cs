namespace SimModel.DataModels.ImplementationsData
{
    /// <summary>
    /// A parameter of the element or of the model, with the value it had when loaded and the
    /// model's default.
    /// </summary>
    public class ParameterData
    {
        public ParameterData(string name, string value, string defaultValue, bool isComponentParameter)
        {
            Name = name;
            Value = value;
            InitialValue = value;
            DefaultValue = defaultValue;
            IsComponentParameter = isComponentParameter;
        }

        public string Name { get; }

        public string Value { get; set; }

        public string InitialValue { get; set; }

        public string DefaultValue { get; }

        public bool IsComponentParameter { get; set; }

        public ParameterData Clone()
        {
            return new ParameterData(Name, Value, DefaultValue, IsComponentParameter) { InitialValue = InitialValue };
        }
    }
}
