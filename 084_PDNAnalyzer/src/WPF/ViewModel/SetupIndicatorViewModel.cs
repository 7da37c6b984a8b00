namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// One step of the setup (ground, power, source, load): whether it is set up and how its
    /// results came out.
    /// </summary>
    public class SetupIndicatorViewModel : ViewModelBase
    {
        private bool isOK;
        private bool resultExisted;
        private bool passedCriteria;

        public string Name { get; set; }

        public bool IsOK
        {
            get { return isOK; }
            set { SetProperty(ref isOK, value, () => IsOK); }
        }

        public bool ResultExisted
        {
            get { return resultExisted; }
            set { SetProperty(ref resultExisted, value, () => ResultExisted); }
        }

        public bool PassedCriteria
        {
            get { return passedCriteria; }
            set { SetProperty(ref passedCriteria, value, () => PassedCriteria); }
        }

        /// <summary>
        /// Back to not set up and without results.
        /// </summary>
        public void Reset()
        {
            IsOK = false;
            ResultExisted = false;
            PassedCriteria = false;
        }
    }
}
