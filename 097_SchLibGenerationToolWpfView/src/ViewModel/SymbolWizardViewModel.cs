using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using rt_basic;
using Rt_Schematic;
using SchLibGenerationTool.Import.ViewModel;
using SchLibGenerationTool.Model;
using SchLibGenerationTool.WpfView;

namespace SchLibGenerationTool.ViewModel
{
    /// <summary>
    /// The symbol wizard: a pin table, filled by hand or imported from the clipboard, laid out
    /// around a rectangular body in one of the layout styles and placed as a new component in the
    /// open schematic library, or in the library file the command names.
    /// </summary>
    public class SymbolWizardViewModel : ViewModelBase
    {
        public const int PinPitch = 100;
        public const int PinLength = 300;
        private const int CoordsPerMil = 10000;
        private const string SchLibFormat = "SchLib";

        private PinLayoutStyles layoutStyle = PinLayoutStyles.DualInLine;
        private ICommand importPinsCommand;
        private ICommand placeCommand;

        public SymbolWizardViewModel(bool isVaultManaged)
        {
            IsVaultManaged = isVaultManaged;
            PinCount = 8;
        }

        /// <summary>
        /// The wizard writes the symbol into this library file, with the pin count given or the
        /// default one.
        /// </summary>
        public SymbolWizardViewModel(string fileName, int? pinCount)
        {
            FileName = fileName;
            PinCount = pinCount ?? 8;
        }

        public bool IsVaultManaged { get; }

        public string FileName { get; }

        public string ComponentName { get; set; } = "Component_1";

        public ObservableCollection<PinData> Pins { get; } = new ObservableCollection<PinData>();

        public IEnumerable<PinLayoutStyles> LayoutStyles => (PinLayoutStyles[])Enum.GetValues(typeof(PinLayoutStyles));

        /// <summary>
        /// Each type once, though the enum may give one value several names.
        /// </summary>
        public IEnumerable<TPinElectrical> ElectricalTypes => ((TPinElectrical[])Enum.GetValues(typeof(TPinElectrical))).Distinct();

        public PinLayoutStyles LayoutStyle
        {
            get { return layoutStyle; }
            set { layoutStyle = value; RaisePropertyChanged(); Arrange(); }
        }

        /// <summary>
        /// A larger count adds pins numbered on from the last; a smaller one drops the last pins.
        /// </summary>
        public int PinCount
        {
            get { return Pins.Count; }
            set
            {
                while (Pins.Count > Math.Max(value, 0))
                {
                    Pins.RemoveAt(Pins.Count - 1);
                }

                while (Pins.Count < value)
                {
                    Pins.Add(new PinData { Designator = (Pins.Count + 1).ToString(), Name = string.Empty });
                }

                RaisePropertyChanged();
                Arrange();
            }
        }

        public ICommand ImportPinsCommand => importPinsCommand ?? (importPinsCommand = new DelegateCommand(() =>
        {
            var lines = ViewLocator.ShowDialogImportWizard();
            if (lines != null)
            {
                ImportPins(lines);
            }
        }));

        public ICommand PlaceCommand => placeCommand ?? (placeCommand = new DelegateCommand(() =>
        {
            if (Place())
            {
                GetService<IClosable>()?.Close(true);
            }
        }, () => Pins.Count > 0));

        /// <summary>
        /// The imported lines replace the pins; an electrical type that names none keeps Passive,
        /// and a line without a designator is numbered by its place.
        /// </summary>
        public void ImportPins(LineValuesCollection lines)
        {
            Pins.Clear();
            foreach (var line in lines)
            {
                var designator = lines.GetValue(line, PinImportWizardViewModel.DesignatorProperty);
                Pins.Add(new PinData
                {
                    Designator = string.IsNullOrEmpty(designator) ? (Pins.Count + 1).ToString() : designator,
                    Name = lines.GetValue(line, PinImportWizardViewModel.NameProperty) ?? string.Empty,
                    ElectricalType = ParseElectricalType(lines.GetValue(line, PinImportWizardViewModel.ElectricalTypeProperty))
                });
            }

            RaisePropertyChanged(nameof(PinCount));
            Arrange();
        }

        /// <summary>
        /// Sets each pin's side and place along it for the layout style, in pin order: a dual
        /// in-line symbol runs down the left and back up the right, a quad one goes round the body
        /// counter-clockwise from the top left.
        /// </summary>
        public void Arrange()
        {
            var count = Pins.Count;
            var half = (count + 1) / 2;
            var quarter = (count + 3) / 4;
            for (var i = 0; i < count; i++)
            {
                var pin = Pins[i];
                switch (layoutStyle)
                {
                    case PinLayoutStyles.Manual:
                        continue;
                    case PinLayoutStyles.Connector:
                        Set(pin, PinSide.Right, i);
                        break;
                    case PinLayoutStyles.ConnectorZigZag:
                        Set(pin, i % 2 == 0 ? PinSide.Left : PinSide.Right, i / 2);
                        break;
                    case PinLayoutStyles.SingleInLine:
                        Set(pin, PinSide.Left, i);
                        break;
                    case PinLayoutStyles.DualInLine:
                        Set(pin, i < half ? PinSide.Left : PinSide.Right, i < half ? i : count - 1 - i);
                        break;
                    case PinLayoutStyles.QuadSide:
                        var sides = new[] { PinSide.Left, PinSide.Bottom, PinSide.Right, PinSide.Top };
                        var side = i / quarter;
                        var index = i % quarter;
                        // Right and top are walked back, so the numbering goes on round the body.
                        Set(pin, sides[side], side < 2 ? index : quarter - 1 - index);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the component, its body and its pins to the library and, for a named file, saves
        /// the library there. Returns false when no library is open to take it.
        /// </summary>
        public bool Place()
        {
            var schServer = SCH.GlobalVars.SchServer;
            var library = FileName == null
                ? schServer?.GetCurrentSchDocument()
                : schServer?.GetSchDocumentByPath(FileName) ?? schServer?.LoadSchDocumentByPath(FileName);
            if (library == null)
            {
                return false;
            }

            var component = (ISch_Component)schServer.SchObjectFactory(TObjectId.eSchComponent, TObjectCreationMode.eCreate_Default);
            // A vault item names its component itself.
            if (!IsVaultManaged)
            {
                component.SetState_DesignItemId(ComponentName);
            }

            var rows = Math.Max(Count(PinSide.Left), Count(PinSide.Right)) + 1;
            var columns = Math.Max(Math.Max(Count(PinSide.Top), Count(PinSide.Bottom)) + 1, 4);
            var body = (ISch_Rectangle)schServer.SchObjectFactory(TObjectId.eSchRectangle, TObjectCreationMode.eCreate_Default);
            body.SetState_Location(Location(0, 0));
            body.SetState_Corner(Location(columns * PinPitch, -rows * PinPitch));
            component.AddSchObject(body);

            foreach (var data in Pins)
            {
                var pin = (ISch_Pin)schServer.SchObjectFactory(TObjectId.eSchPin, TObjectCreationMode.eCreate_Default);
                pin.SetState_Designator(data.Designator);
                pin.SetState_Name(data.Name);
                pin.SetState_Electrical(data.ElectricalType);
                pin.SetState_PinLength(PinLength * CoordsPerMil);
                pin.SetState_Orientation(Orientation(data.Side));
                pin.SetState_Location(PinLocation(data, columns, rows));
                component.AddSchObject(pin);
            }

            library.AddSchObject(component);
            return FileName == null || schServer.SaveSchDocument(library, FileName, SchLibFormat);
        }

        /// <summary>
        /// The pin's outer end, a pin length out from its side of the body; places along a side
        /// start one pitch in from the body's top left or bottom left corner.
        /// </summary>
        public static TLocation PinLocation(PinData pin, int columns, int rows)
        {
            var along = (pin.Position + 1) * PinPitch;
            switch (pin.Side)
            {
                case PinSide.Left:
                    return Location(-PinLength, -along);
                case PinSide.Right:
                    return Location(columns * PinPitch + PinLength, -along);
                case PinSide.Top:
                    return Location(along, PinLength);
                default:
                    return Location(along, -rows * PinPitch - PinLength);
            }
        }

        private static TRotationBy90 Orientation(PinSide side)
        {
            switch (side)
            {
                case PinSide.Left:
                    return TRotationBy90.eRotate180;
                case PinSide.Top:
                    return TRotationBy90.eRotate90;
                case PinSide.Bottom:
                    return TRotationBy90.eRotate270;
                default:
                    return TRotationBy90.eRotate0;
            }
        }

        private static TLocation Location(int xMils, int yMils)
        {
            return new TLocation { X = xMils * CoordsPerMil, Y = yMils * CoordsPerMil };
        }

        private static void Set(PinData pin, PinSide side, int position)
        {
            pin.Side = side;
            pin.Position = position;
        }

        private int Count(PinSide side)
        {
            return Pins.Where(pin => pin.Side == side).Select(pin => pin.Position + 1).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Reads a type by its enum name or its shown name, ignoring case and spaces: "Output",
        /// "open collector" and "eElectricIO" all match.
        /// </summary>
        private static TPinElectrical ParseElectricalType(string value)
        {
            var key = (value ?? string.Empty).Replace(" ", string.Empty);
            // Matched on every name of the enum: a value with several names gives only one of them
            // from ToString().
            foreach (var name in Enum.GetNames(typeof(TPinElectrical)))
            {
                if (key.Length > 0 && (string.Equals(key, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(key, name.Replace("eElectric", string.Empty), StringComparison.OrdinalIgnoreCase)))
                {
                    return (TPinElectrical)Enum.Parse(typeof(TPinElectrical), name);
                }
            }

            return TPinElectrical.eElectricPassive;
        }
    }
}
