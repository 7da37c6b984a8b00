namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadFeatures
{
    using System;
    using System.Collections.Generic;

    using Melnotro.Controls.Wpf;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Common;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

    /// <summary>
    /// Represents the counterbore features view model.
    /// </summary>
    internal class CounterboreFeaturesViewModel : CounterHoleFeaturesViewModelBase
    {
        /// <summary>
        /// The depth is defined getter.
        /// </summary>
        private readonly Func<bool> depthIsDefinedGetter;

        /// <summary>
        /// The depth getter.
        /// </summary>
        private readonly Func<Queue<int>> depthGetter;

        /// <summary>
        /// The depth setter.
        /// </summary>
        private readonly Action<Queue<int>> depthSetter;

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterboreFeaturesViewModel"/> class.
        /// </summary>
        /// <param name="owner">
        /// The owner.
        /// </param>
        /// <param name="lengthFormatter">
        /// The length formatter.
        /// </param>
        /// <param name="measurementSystemGetter">
        /// The measurement system getter.
        /// </param>
        /// <param name="sizeIsDefinedGetter">
        /// The size is defined getter.
        /// </param>
        /// <param name="sizeGetter">
        /// The size getter.
        /// </param>
        /// <param name="sizeSetter">
        /// The size setter.
        /// </param>
        /// <param name="depthIsDefinedGetter">
        /// The depth is defined getter.
        /// </param>
        /// <param name="depthGetter">
        /// The depth getter.
        /// </param>
        /// <param name="depthSetter">
        /// The depth setter.
        /// </param>
        public CounterboreFeaturesViewModel(
            PadFeaturesViewModel           owner,
            LengthValueConverter           lengthFormatter,
            Func<MeasurementSystem>        measurementSystemGetter,
            Func<bool>                     sizeIsDefinedGetter,
            Func<Queue<int>>               sizeGetter,
            Action<Queue<int>>             sizeSetter,
            Func<bool>                     depthIsDefinedGetter,
            Func<Queue<int>>               depthGetter,
            Action<Queue<int>>             depthSetter)
            : base(owner, lengthFormatter, measurementSystemGetter, sizeIsDefinedGetter, sizeGetter, sizeSetter)
        {
            // Depth uses the same queue-based get, convert and set path as size in the base class.
            this.depthIsDefinedGetter = depthIsDefinedGetter;
            this.depthGetter          = depthGetter;
            this.depthSetter          = depthSetter;
        }

        /// <summary>
        /// Gets a value indicating whether depth is defined.
        /// </summary>
        public bool DepthIsDefined => this.depthIsDefinedGetter();

        /// <summary>
        /// Gets the depth string.
        /// </summary>
        public string DepthString
        {
            get
            {
                // Only the front of the value queue is displayed; an empty queue makes Peek throw.
                return (string)this.LengthFormatter.Convert(this.depthGetter().Peek(), this.MeasurementSystemGetter());
            }

            set
            {
                // The current queue is passed in so the converter can build the new constraint
                // queue; text it cannot parse is rejected and nothing is written.
                if (!this.LengthFormatter.TryConvertBack(value, this.MeasurementSystemGetter(), this.depthGetter(), out Queue<int> constraints, out var error))
                {
                    // Throwing from the setter lets the binding show the message and keep the text
                    // the user typed.
                    throw new ValidationException(error);
                }

                // The new value is stored before notifying, so listeners read the updated depth.
                this.depthSetter(constraints);

                this.OnPropertyChanged();
                // Storing a value can change whether depth counts as defined, so that flag is
                // refreshed as well.
                this.OnPropertyChanged(nameof(this.DepthIsDefined));
                this.InvokeValuesChanged();
            }
        }

        /// <summary>
        /// The get searchable strings.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            // Labels and current values are yielded in pairs, so the panel can be found either by
            // field name or by a shown value.
            yield return Resources.Size;
            yield return this.SizeString;

            yield return Resources.Depth;
            yield return this.DepthString;
        }
    }

    /// <summary>
    /// Represents the counter hole features view model base.
    /// </summary>
    internal abstract class CounterHoleFeaturesViewModelBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The length formatter.
        /// </summary>
        protected readonly LengthValueConverter LengthFormatter;

        /// <summary>
        /// The measurement system getter.
        /// </summary>
        protected readonly Func<MeasurementSystem> MeasurementSystemGetter;

        /// <summary>
        /// The size is defined getter.
        /// </summary>
        protected readonly Func<bool> SizeIsDefinedGetter;

        /// <summary>
        /// The size getter.
        /// </summary>
        protected readonly Func<Queue<int>> SizeGetter;

        /// <summary>
        /// The size setter.
        /// </summary>
        protected readonly Action<Queue<int>> SizeSetter;

        /// <summary>
        /// The values changed.
        /// </summary>
        public event EventHandler ValuesChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterHoleFeaturesViewModelBase"/> class.
        /// </summary>
        /// <param name="owner">
        /// The owner.
        /// </param>
        /// <param name="lengthFormatter">
        /// The length formatter.
        /// </param>
        /// <param name="measurementSystemGetter">
        /// The measurement system getter.
        /// </param>
        /// <param name="sizeIsDefinedGetter">
        /// The size is defined getter.
        /// </param>
        /// <param name="sizeGetter">
        /// The size getter.
        /// </param>
        /// <param name="sizeSetter">
        /// The size setter.
        /// </param>
        protected CounterHoleFeaturesViewModelBase(
            PadFeaturesViewModel           owner,
            LengthValueConverter           lengthFormatter,
            Func<MeasurementSystem>        measurementSystemGetter,
            Func<bool>                     sizeIsDefinedGetter,
            Func<Queue<int>>               sizeGetter,
            Action<Queue<int>>             sizeSetter)
        {
            // Getters are kept as delegates and called on every read, so the view always shows the
            // pad's current values.
            this.Owner                 = owner;
            this.LengthFormatter       = lengthFormatter;
            this.MeasurementSystemGetter = measurementSystemGetter;
            this.SizeIsDefinedGetter     = sizeIsDefinedGetter;
            this.SizeGetter              = sizeGetter;
            this.SizeSetter              = sizeSetter;
        }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        public PadFeaturesViewModel Owner { get; }

        /// <summary>
        /// Gets a value indicating whether size is defined.
        /// </summary>
        public bool SizeIsDefined => this.SizeIsDefinedGetter.Invoke();

        /// <summary>
        /// Gets the size string.
        /// </summary>
        public string SizeString
        {
            get
            {
                // Like depth, only the front of the queue is formatted, in the measurement system
                // current at the time of the read.
                return (string)this.LengthFormatter.Convert(this.SizeGetter().Peek(), this.MeasurementSystemGetter());
            }
            
            set
            {
                // Invalid text throws before the setter runs, so the stored size is left
                // unchanged.
                if (!this.LengthFormatter.TryConvertBack(value, this.MeasurementSystemGetter(), this.SizeGetter(), out Queue<int> constraints, out var error))
                {
                    throw new ValidationException(error);
                }

                this.SizeSetter(constraints);

                this.OnPropertyChanged();
                // The defined flag is refreshed because writing a size can change it.
                this.OnPropertyChanged(nameof(this.SizeIsDefined));
                // Raised last, after both property notifications, so listeners see a fully updated
                // view model.
                this.InvokeValuesChanged();
            }
        }

        /// <summary>
        /// The get searchable strings.
        /// </summary>
        public abstract IEnumerable<string> GetSearchableStrings();

        /// <summary>
        /// The invoke values changed.
        /// </summary>
        protected void InvokeValuesChanged()
        {
            // Raised with no arguments; subscribers read the new values from the view model.
            this.ValuesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Represents the counter hole option view model.
    /// </summary>
    internal class CounterHoleOptionViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CounterHoleOptionViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="owner">
        /// The owner.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        public CounterHoleOptionViewModel(PadFeatureType model, PadFeaturesViewModel owner, string name)
        {
            // Model is the feature type that gets applied when this option is picked; Name is only
            // its display text.
            this.Owner = owner;
            this.Name  = name;
            this.Model = model;
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public PadFeatureType Model { get; }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        public PadFeaturesViewModel Owner { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The to string.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// Represents the countersink features view model.
    /// </summary>
    internal class CountersinkFeaturesViewModel : CounterHoleFeaturesViewModelBase
    {
        /// <summary>
        /// The angle converter.
        /// </summary>
        private readonly DegreeValueConverter angleConverter;

        /// <summary>
        /// The angle is defined getter.
        /// </summary>
        private readonly Func<bool>    angleIsDefinedGetter;

        /// <summary>
        /// The angle getter.
        /// </summary>
        private readonly Func<double>  angleGetter;

        /// <summary>
        /// The angle setter.
        /// </summary>
        private readonly Action<double> angleSetter;

        /// <summary>
        /// Initializes a new instance of the <see cref="CountersinkFeaturesViewModel"/> class.
        /// </summary>
        /// <param name="owner">
        /// The owner.
        /// </param>
        /// <param name="lengthFormatter">
        /// The length formatter.
        /// </param>
        /// <param name="measurementSystemGetter">
        /// The measurement system getter.
        /// </param>
        /// <param name="sizeIsDefinedGetter">
        /// The size is defined getter.
        /// </param>
        /// <param name="sizeGetter">
        /// The size getter.
        /// </param>
        /// <param name="sizeSetter">
        /// The size setter.
        /// </param>
        /// <param name="angleConverter">
        /// The angle converter.
        /// </param>
        /// <param name="angleIsDefinedGetter">
        /// The angle is defined getter.
        /// </param>
        /// <param name="angleGetter">
        /// The angle getter.
        /// </param>
        /// <param name="angleSetter">
        /// The angle setter.
        /// </param>
        public CountersinkFeaturesViewModel(
            PadFeaturesViewModel           owner,
            LengthValueConverter           lengthFormatter,
            Func<MeasurementSystem>        measurementSystemGetter,
            Func<bool>                     sizeIsDefinedGetter,
            Func<Queue<int>>               sizeGetter,
            Action<Queue<int>>             sizeSetter,
            DegreeValueConverter           angleConverter,
            Func<bool>                     angleIsDefinedGetter,
            Func<double>                   angleGetter,
            Action<double>                 angleSetter)
            : base(owner, lengthFormatter, measurementSystemGetter, sizeIsDefinedGetter, sizeGetter, sizeSetter)
        {
            this.angleConverter          = angleConverter;
            this.angleIsDefinedGetter    = angleIsDefinedGetter;
            this.angleGetter             = angleGetter;
            this.angleSetter             = angleSetter;
        }

        /// <summary>
        /// Gets a value indicating whether angle is defined.
        /// </summary>
        public bool AngleIsDefined => this.angleIsDefinedGetter();

        /// <summary>
        /// Gets the angle string.
        /// </summary>
        public string AngleString
        {
            get
            {
                // The raw angle is wrapped in a numeric value so the degree converter can format
                // it.
                return this.angleConverter.Convert((SmartNumericValue<double>)this.angleGetter());
            }
            
            set
            {
                // Validation runs first so ConvertBack is only given text that can be parsed.
                if (!this.angleConverter.Validate(value).IsValid)
                {
                    // Unlike length input, a bad angle reports one general input error rather than
                    // a specific reason.
                    throw new ValidationException(Resources.Pad_InputError);
                }

                var engValue = this.angleConverter.ConvertBack(value);
                // The converted value is cast to double because the angle setter takes a plain
                // number.
                this.angleSetter((double)engValue);

                this.OnPropertyChanged();
                this.OnPropertyChanged(nameof(this.AngleIsDefined));
                this.InvokeValuesChanged();
            }
        }

        /// <summary>
        /// The get searchable strings.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Size;
            yield return this.SizeString;

            yield return Resources.Angle;
            yield return this.AngleString;
        }
    }
}
