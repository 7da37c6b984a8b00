using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Property-panel view of a voltage source component. Sources that share a signal name are one
    /// signal, so an edit of one is carried to the others.
    /// The source's model is the component's current "SIM" implementation: its values other than
    /// the model's own data ("Kind", "SubKind", "Spice Prefix", "Netlist"...), as the simulation
    /// model editor (133) keeps them, are the source's parameters: the DC and AC
    /// values ("DC Magnitude", "AC Phase"...) belong to the source alone, the others describe the
    /// named stimulus signal that the sources of one signal name share. The stimulus names a sheet
    /// offers are those its sources use and those created in the panel and not yet given to one.
    /// </summary>
    public class SchVoltageDataObject : SchParametrizedGroupDataObject, Contract.INavigableToParameterDataObject
    {
        private const string SimulationModelType = "SIM";
        private const string SignalTypeName = "SubKind";

        /// <summary>The name of no stimulus: a source without a signal name.</summary>
        public const string NoneSignalName = "None";

        private static readonly string[] ModelDataNames =
        {
            "Kind", SignalTypeName, "Spice Prefix", "Netlist", "Port Map", "Model Location",
            "UseComponentLibrary", "Syntax", "SimulationCacheLocation", "Source", "Excluded Parts", "ExcludeFromSimulation"
        };

        /// <summary>Stimulus names created in the panel, by sheet, until a source takes them.</summary>
        private static readonly ConditionalWeakTable<object, HashSet<string>> SavedNames = new ConditionalWeakTable<object, HashSet<string>>();

        private SchParameterWrapperCollection source;
        private SchParameterWrapperCollection stimulus;

        public SchVoltageDataObject() { }

        public SchVoltageDataObject(object parentObject, IEdpDataObjectHelper dataObjectHelper)
            : base(parentObject as ISch_ParametrizedGroup, dataObjectHelper)
        {
        }

        public override int ObjectId => (int)TObjectId.eVoltage + ObjectIdOffsets.SchVoltageComponents;

        public ISch_Voltage VoltageObject => base.ParentObject as ISch_Voltage;

        private ISch_Component Component => base.ParentObject as ISch_Component;

        private IImplementation SimulationModel => (base.ParentObject as ISchComponent)?.GetState_ImplementationCurrentByModelType(SimulationModelType);

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => base.ParentObject as IGraphicalObject;

        public IGraphicalObject WrappedContainerGraphicalObject => Component?.GetState_SchBasicContainer() as IGraphicalObject;

        /// <summary>The designator or comment, by either name in any case; null for another name.</summary>
        public IGraphicalObject GetParameterByName(string parameterName) =>
            string.Equals(parameterName, nameof(Designator), StringComparison.OrdinalIgnoreCase) ? Component?.GetState_SchDesignator() as IGraphicalObject :
            string.Equals(parameterName, nameof(Comment), StringComparison.OrdinalIgnoreCase) ? Component?.GetState_SchComment() as IGraphicalObject :
            null;

        /// <summary>True while the source is edited in the host's dialog rather than on the sheet.</summary>
        public bool InDialogMode => DisplayMode == Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.DialogProperties;

        public string Designator
        {
            get => Component?.GetState_SchDesignator()?.GetState_Text();
            set => SetParameterText(Component?.GetState_SchDesignator(), value);
        }

        public bool DesignatorVisible
        {
            get => Component?.GetState_SchDesignator()?.GetState_IsHidden() == false;
            set => SetParameterHidden(Component?.GetState_SchDesignator(), !value);
        }

        public string Comment
        {
            get => Component?.GetState_SchComment()?.GetState_Text();
            set => SetParameterText(Component?.GetState_SchComment(), value);
        }

        public bool CommentVisible
        {
            get => Component?.GetState_SchComment()?.GetState_IsHidden() == false;
            set => SetParameterHidden(Component?.GetState_SchComment(), !value);
        }

        public TRotationBy90 Rotation
        {
            get => Component?.GetState_Orientation() ?? TRotationBy90.eRotate0;
            set
            {
                CallDomainSetter(val => Component.SetState_Orientation(val), value);
                OnPropertyChanged(nameof(Rotation));
            }
        }

        /// <summary>The name of the stimulus signal the source takes; the none name when it has none.</summary>
        public string Name
        {
            get => string.IsNullOrEmpty(VoltageObject?.GetState_SignalName()) ? NoneSignalName : VoltageObject.GetState_SignalName();
            set
            {
                var name = IsNoneSignalName(value) ? string.Empty : value;
                CallDomainSetter(val => VoltageObject.SetState_SignalName(val), name);
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>The waveform of the source's stimulus, shared with the other sources of its signal name.</summary>
        public string SignalType
        {
            get => VoltageObject?.GetState_SignalType();
            set
            {
                InvokeDomainMethod(() =>
                {
                    VoltageObject.SetState_SignalType(value);
                    UpdateAllSourcesWithSameSignalName(VoltageObject);
                });
                OnPropertyChanged(nameof(SignalType));
            }
        }

        /// <summary>The stimulus names of the sheet, sorted, the none name first.</summary>
        public List<string> AvailableNames =>
            new[] { NoneSignalName }.Concat(SheetSources().Select(v => v.GetState_SignalName()).Concat(SavedNamesOfSheet())
                .Where(name => !IsNoneSignalName(name)).Distinct().OrderBy(name => name)).ToList();

        /// <summary>The signal types the sheet's sources have, this source's own among them.</summary>
        public List<string> AvailableSignals =>
            SheetSources().Select(v => v.GetState_SignalType()).Append(SignalType).Where(type => !string.IsNullOrEmpty(type)).Distinct().OrderBy(type => type).ToList();

        /// <summary>No part holds the waveform a stimulus draws, so the preview has no points.</summary>
        public List<SchVoltageGraphicPoint> VoltageGraphicPoints => new List<SchVoltageGraphicPoint>();

        /// <summary>The source's own values: its DC and AC magnitudes and phase.</summary>
        public SchParameterWrapperCollection Source => LoadModelParameters(ref source, IsSourceParameter);

        /// <summary>The values of the source's stimulus signal.</summary>
        public SchParameterWrapperCollection Stimulus => LoadModelParameters(ref stimulus, name => !IsSourceParameter(name));

        public bool IsNoneSignalName(string name) =>
            string.IsNullOrWhiteSpace(name) || string.Equals(name, NoneSignalName, StringComparison.OrdinalIgnoreCase);

        /// <summary>Offers a new stimulus name on the source's sheet; the none name is never stored.</summary>
        public void SaveName(string name)
        {
            if (!IsNoneSignalName(name))
            {
                SavedNamesOfSheet().Add(name);
            }
        }

        /// <summary>Takes the name off the sheet: the sources that used it are left without a stimulus.</summary>
        public void DeleteName(string name)
        {
            if (IsNoneSignalName(name))
            {
                return;
            }

            SavedNamesOfSheet().Remove(name);
            foreach (var voltage in SheetSources().Where(v => v.GetState_SignalName() == name))
            {
                InvokeDomainMethod(() => voltage.SetState_SignalName(string.Empty));
            }

            OnPropertyChanged(nameof(Name));
        }

        /// <summary>
        /// After the source took another stimulus name: it takes the stimulus of a source that
        /// already has the name, its signal type and its stimulus values, and the name is no longer
        /// only a saved one.
        /// </summary>
        public void OnNameChanged()
        {
            var name = VoltageObject?.GetState_SignalName();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            SavedNamesOfSheet().Remove(name);
            var other = SheetSources().FirstOrDefault(v => v != VoltageObject && v.GetState_SignalName() == name);
            var otherModel = (other as ISchComponent)?.GetState_ImplementationCurrentByModelType(SimulationModelType);
            if (other != null)
            {
                InvokeDomainMethod(() =>
                {
                    VoltageObject.SetState_SignalType(other.GetState_SignalType());
                    foreach (var parameter in Stimulus.OfType<SchParameterWrapper>())
                    {
                        var value = otherModel?.GetState_ParameterByName(parameter.Name)?.GetState_Text();
                        if (value != null && parameter.WrappedObject is ISch_Parameter schParameter)
                        {
                            schParameter.SetState_Text(value);
                        }
                    }
                });
            }

            OnPropertyChanged(nameof(SignalType));
            OnPropertyChanged(nameof(Stimulus));
        }

        /// <summary>
        /// A source's value is a number, with a scale suffix as SPICE reads it ("1.5", "10m",
        /// "2.2meg", "1k5" is not one) and an optional unit after it ("5V", "1kHz"); an empty value
        /// keeps the model's default.
        /// </summary>
        public bool ValidateParameter(string parameterName, string value, out string errorText)
        {
            errorText = null;
            if (string.IsNullOrWhiteSpace(value) || Regex.IsMatch(value.Trim(), @"^[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?(meg|[fpnumkgt])?[a-z]*$", RegexOptions.IgnoreCase))
            {
                return true;
            }

            errorText = $"\"{value}\" is not a valid value for {parameterName}.";
            return false;
        }

        public bool CanEditParameter(SchVoltageParameterWrapper wrapper) => wrapper != null && !wrapper.IsReadOnly;

        private static bool IsSourceParameter(string name) =>
            name.StartsWith("DC ", StringComparison.OrdinalIgnoreCase) || name.StartsWith("AC ", StringComparison.OrdinalIgnoreCase);

        /// <summary>The model's values that the filter takes, kept in one collection so the grid's wrappers stay.</summary>
        private SchParameterWrapperCollection LoadModelParameters(ref SchParameterWrapperCollection parameters, Func<string, bool> filter)
        {
            var collection = parameters ??= new SchParameterWrapperCollection(new[] { this });
            var current = (SchHelper.GetAllParameters(SimulationModel as ISch_ParametrizedGroup, true) ?? Enumerable.Empty<ISch_Parameter>())
                .Where(p => !ModelDataNames.Contains(p.GetState_Name(), StringComparer.OrdinalIgnoreCase) && filter(p.GetState_Name() ?? string.Empty))
                .ToList();

            foreach (var stale in collection.OfType<SchParameterWrapper>().Where(w => !current.Contains(w.WrappedObject)).ToList())
            {
                collection.Remove(stale);
            }

            foreach (var parameter in current.Where(p => !collection.OfType<SchParameterWrapper>().Any(w => Equals(w.WrappedObject, p))).ToList())
            {
                collection.Add(new SchVoltageParameterWrapper(parameter, this));
            }

            return collection;
        }

        private IEnumerable<ISch_Voltage> SheetSources()
        {
            if ((base.ParentObject as ISch_BasicContainer)?.GetState_OwnerSchDocument() is not ISchDocument document)
            {
                yield break;
            }

            var sources = document.GetAllObjectsOfKind(TObjectId.eVoltage);
            for (int count = sources?.GetCount_ISafeInterfaceList() ?? 0, index = 0; index < count; index++)
            {
                if (sources.Get_ISafeInterfaceList(index) is ISch_Voltage voltage && voltage.GetState_IsVoltageComponent())
                {
                    yield return voltage;
                }
            }
        }

        private HashSet<string> SavedNamesOfSheet() =>
            SavedNames.GetValue((object)(base.ParentObject as ISch_BasicContainer)?.GetState_OwnerSchDocument() ?? SavedNames, _ => new HashSet<string>());

        private void SetParameterText(ISch_Parameter parameter, string value, [CallerMemberName] string propertyName = null)
        {
            if (parameter == null)
            {
                return;
            }

            WrapAndCallDomainSetter(parameter, val => parameter.SetState_Text((string)val), value);
            OnPropertyChanged(propertyName);
        }

        private void SetParameterHidden(ISch_Parameter parameter, bool hidden, [CallerMemberName] string propertyName = null)
        {
            if (parameter == null)
            {
                return;
            }

            CallDomainSetter(val => parameter.SetState_IsHidden(val), hidden);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Gives every other voltage source of the document with the edited source's signal name
        /// the edited source's signal type.
        /// </summary>
        public static void UpdateAllSourcesWithSameSignalName(ISch_Voltage voltage)
        {
            if ((voltage as ISch_BasicContainer)?.GetState_OwnerSchDocument() is not ISchDocument document)
                return;

            var sources = document.GetAllObjectsOfKind(TObjectId.eVoltage);
            for (int count = sources.GetCount_ISafeInterfaceList(), index = 0; index < count; index++)
            {
                if (sources.Get_ISafeInterfaceList(index) is ISch_Voltage other && other != voltage &&
                    other.GetState_IsVoltageComponent() && other.GetState_SignalName() == voltage.GetState_SignalName())
                    other.SetState_SignalType(voltage.GetState_SignalType());
            }
        }
    }
}
