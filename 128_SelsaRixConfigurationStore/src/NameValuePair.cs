namespace SelsaRix.ConfigurationStore
{
    /// <summary>
    /// A name shown to the user and the value behind it, e.g. a catalog's name and its id.
    /// </summary>
    public struct NameValuePair<T>
    {
        public NameValuePair(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public T Value { get; set; }
    }
}
