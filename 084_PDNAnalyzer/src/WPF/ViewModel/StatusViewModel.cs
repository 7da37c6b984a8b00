/*
 * Tracks setup status through four indicators, ground, power, source and load, each created with
 * IsOK false and a fixed name. IsAllOK, ResultExisted and PassedCriteria are true only when the
 * matching flag is true on all four indicators. Reset passes the reset on to each indicator.
 * Message raises a change notification through SetProperty so bound views update.
 */
using System.Windows;

namespace PDNAnalyzer.WPF.ViewModel
{
    public class StatusViewModel: ViewModelBase
    {
        /// <summary>
        /// Indicator fields are set once in the constructor and exposed read-only, so bindings
        /// always see the same four instances.
        /// </summary>
        private SetupIndicatorViewModel groundIndicator;
        public SetupIndicatorViewModel GroundIndicator
        {
            get { return groundIndicator; }
        }

        private SetupIndicatorViewModel powerIndicator;
        public SetupIndicatorViewModel PowerIndicator
        {
            get { return powerIndicator; }
        }

        private SetupIndicatorViewModel sourceIndicator;
        public SetupIndicatorViewModel SourceIndicator
        {
            get { return sourceIndicator; }
        }
        
        private SetupIndicatorViewModel loadIndicator;
        public SetupIndicatorViewModel LoadIndicator
        {
            get { return loadIndicator; }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value ,() => Message); }
        }


        public StatusViewModel()
        {
            groundIndicator = new SetupIndicatorViewModel() { IsOK = false, Name = "Ground" };
            powerIndicator = new SetupIndicatorViewModel() { IsOK = false, Name = "Power" };
            sourceIndicator = new SetupIndicatorViewModel() { IsOK = false, Name = "Source" };
            loadIndicator = new SetupIndicatorViewModel() { IsOK = false, Name = "Load" };
        }

        /// <summary>
        /// Each indicator decides in its own Reset what is cleared; Message is left unchanged.
        /// </summary>
        public void Reset()
        {
           GroundIndicator.Reset();
           PowerIndicator.Reset();
           SourceIndicator.Reset();
           LoadIndicator.Reset();
        }

        public bool IsAllOK()
        {
            return (groundIndicator.IsOK && powerIndicator.IsOK && sourceIndicator.IsOK && loadIndicator.IsOK);
        }

        /// <summary>
        /// These aggregates are worked out again on every read and raise no change notification of
        /// their own.
        /// </summary>
        public bool ResultExisted
        {
            get
            {
                return (groundIndicator.ResultExisted && powerIndicator.ResultExisted && sourceIndicator.ResultExisted && loadIndicator.ResultExisted);
            }
        }

        public bool PassedCriteria
        {
            get
            {
                return (groundIndicator.PassedCriteria && powerIndicator.PassedCriteria && sourceIndicator.PassedCriteria && loadIndicator.PassedCriteria);
            }
        }
    }
}
