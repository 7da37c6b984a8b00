using SDKImporter.Zuken.CR5000;
using System.Collections.Generic;
using System.Linq;

namespace SDKImporter.LCDB
{
    //JapaneseCodding
    //HEADER { LDB version:5.4 time:2018-10-16,05:03:18}

    //{
    //LIBRARY MENTOR_LIB_PATH=
    //library New_Symbol     {}

    //part  A {
    //packageRef:   (B A)
    //property { symbolName1:N_Detector partNameInCSV:A partVariation:A }
    //useInSchema:   UNDEF-(YES)
    //useInLayout:   UNDEF-(YES)
    //inPartsList:   UNDEF-(YES)
    //port  P1 {
    //symbPinId:1        portName:INT_PIN1        portType: IN }
    //port  P2 {
    //symbPinId:2        portName:INT_PIN2        portType: IN }
    //port  P3 {
    //symbPinId:3        portName:INT_PIN3        portType: IN }
    //port  P4 {
    //symbPinId:4        portName:INT_PIN4        portType: IN }
    //port  P5 {
    //symbPinId:5        portName:INT_PIN5        portType: IN }
    //}
    //part  B {
    //packageRef:   (B B)
    //property { symbolName2:Detector_Mod partNameInCSV:B partVariation:B }
    //useInSchema:   UNDEF-(YES)
    //useInLayout:   UNDEF-(YES)
    //inPartsList:   UNDEF-(YES)
    //port  GND {
    //symbPinId:1        portName:GND        portType: IN }
    //port  SIG {
    //symbPinId:2        portName:SIG        portType: IN }
    //port  VDD {
    //symbPinId:3        portName:VDD        portType: IN }
    //port  P4 {
    //symbPinId:4        portName:4        portType: IN }
    //port  P5 {
    //symbPinId:5        portName:5        portType: IN }
    //}


    //CONNECT {
    //equiv { PIN_1 P1.INT_PIN1 A.P1
    //}
    //equiv { PIN_2 P1.INT_PIN2 A.P2
    //}
    //equiv { PIN_3 P1.INT_PIN3 A.P3
    //}
    //equiv { PIN_4 P1.INT_PIN4 A.P4
    //}
    //equiv { PIN_5 P1.INT_PIN5 A.P5
    //}
    //}
    //library pinAssign_custDefined {
    //pinAssign  PA {
    //pinAssignRef:   (B A)
    //property { symbolName1:N_Detector partNameInCSV:A partVariation:A }
    //useInSchema:   UNDEF-(YES)
    //}
    //}
    //library function_custDefined {
    //function  F {
    //functionRef:   (B A)
    //property { symbolName1:New_Symbol partNameInCSV:A }
    //connect {
    //port  P1 {
    //portName:INT_PIN1    portType: IN }
    //port  P2 {
    //portName:INT_PIN2    portType: IN }
    //port  P3 {
    //portName:INT_PIN3    portType: IN }
    //port  P4 {
    //portName:INT_PIN4    portType: IN }
    //port  P5 {
    //portName:INT_PIN5    portType: IN }
    //}
    //}
    //}
    //library interface_custDefined
    //library package_custDefined

    //}

    class CdbInterfacePort
    {
        public int? SymbPinId { get; set; }          // ex1:1
        public string PortName { get; set; }         // ex1:INT_PIN1,
        public string PortType { get; set; }         // ex1:IN

        public Dictionary<string, string> Properties { get; set; }    //symbol and instance properties

        public CdbInterfacePort()
        {
            Properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// The first value wins; a duplicate name is rejected and returns false.
        /// </summary>
        public bool AddProperty(string name, string value)
        {
            if (Properties.ContainsKey(name))
            {
                return false;
            }
            Properties.Add(name, value);
            return true;
        }
    }

    class CdfInterface
    {
        public Dictionary<string, CdbInterfacePort> Ports { get; }

        public CdfInterface()
        {
            Ports = new Dictionary<string, CdbInterfacePort>();
        }

        /// <summary>
        /// Returns null for a duplicate port name, so callers must check before filling the port.
        /// </summary>
        public CdbInterfacePort AddPort(string name)
        {
            if (Ports.ContainsKey(name))
            {
                return null;
            }

            var portItem = new CdbInterfacePort();
            Ports.Add(name, portItem);
            return portItem;
        }
    }

    class CdbFunction
    {
        // part A -- (part|pinassign|function) name
        public string Name { get; }
        public List<string> Equiv { get; set; }              // equiv { PIN_1 P1.INT_PIN1 A.P1  -- matches "port ref:pin_name" to schematic/pcb designator-virt net   
        public CdfInterface Interface { get; set; }          // optional interface of part/pinassign
        public Dictionary<string, string> Properties { get; set; }      // dictionary with property values ( "name" : "value" )
        /// <summary>
        /// True only when the function has at least one symbolName* property and an interface
        /// object has been attached.
        /// </summary>
        public bool HaveSymbolAndInterface
        {
            get
            {
                return SymbolNames().Any() && Interface != null;
            }
        }
        public CdbFunction(string name)
        {
            Name = name;
            Properties = new Dictionary<string, string>();
            Equiv = new List<string>();
        }

        public bool AddProperty(string name, string value)
        {
            if (Properties.ContainsKey(name))
            {
                return false;
            }
            Properties.Add(name, value);
            return true;
        }

        /// <summary>
        /// PartProperties - unique list of symbolNames without .smb extensions
        /// </summary>
        /// <returns></returns>
        public HashSet<string> SymbolNames()
        {
            var partSymbols = new HashSet<string>();

            // Matches symbolName1, symbolName2 and so on by prefix, and identical names collapse
            // in the set.
            var symbolNameProperties = Properties.Where(property => property.Key.StartsWith("symbolName"));
            foreach (var symbolNameProperty in symbolNameProperties)
            {
                partSymbols.Add(symbolNameProperty.Value);
            }
            return partSymbols;
        }
    }

    class CdbFunctionInst
    {
        public Dictionary<string, string> Ports { get; set; }
        public string FunctionRef { get; set; }         // functionRef:   (B F) -- library.function   
        public CdbFunctionInst()
        {
            Ports = new Dictionary<string, string>();
        }
    }

    class CdbPinAssign : CdbFunction
    {
        public List<CdbFunctionInst> Internal { get; set; }      // pinassign can include internal instances if has non standard interface    
        public CdbPinAssign(string name) : base(name)
        {
            Internal = new List<CdbFunctionInst>();
        }
    }

    class CdbPart : CdbFunction
    {
        public string PackageRef { get; set; }      // packageRef:   (B B) -- library.package
        public string PinAssignRef { get; set; }      // pinassignref:   (B PA) -- library.pinassign   
        public bool? UseInSchema { get; set; }          // UNDEF-(YES) - YES for any flag means not UNDEF
        public bool? UseInLayout { get; set; }       // see useInSchema
        public bool? InPartList { get; set; }        // see useInSchema  


        public CdbPart(string name) : base(name)
        {

        }
    }


    class CdfData : ZukenFileData
    {
        //JapaneseCodding
        public const string JapaneseCoddingKey = "Japanese_coding:";
        //PART
        public const string PartKey = "part";
        public const string PackageRefKey = "packageRef";
        public const string PropertyKey = "property";
        public const string UseInSchemaKey = "useInSchema";
        public const string UseInLayoutKey = "useInLayout";
        public const string InPartsListKey = "inPartsList";
        public const string PortKey = "port";
        public const string SymbPinIdKey = "symbPinId";
        public const string PortNameKey = "portName";
        public const string PortTypeKey = "portType";

        //FUNCTION
        public const string FunctionKey = "function";
        public const string FunctionRefKey = "functionRef";
        public const string FuncInstKey = "funcInst"; // used to connect two functional components

        //PINASSIGN
        public const string PinAssignKey = "pinAssign";
        public const string PinAssignRefKey = "pinAssignRef";

        //COMMON
        public const string InterfaceKey = "interface";
        public const string InternalKey = "internal";
        public const string EquivKey = "equiv";
        public const string MatchKey = "match";

        public const string SymbolNameKey = "symbolName";
        public Dictionary<string, CdbPart> Parts { get; set; }
        public Dictionary<string, CdbPinAssign> PinAssigns { get; set; }
        public Dictionary<string, CdbFunction> Functions { get; set; }

        /// <summary>
        /// The file is treated as loaded only when at least one part was read; pin assignments or
        /// functions alone do not count.
        /// </summary>
        public bool Valid => Parts.Any();

        public HashSet<string> Symbols => GetSymbols();
        public List<string> PartNames => Parts.Keys.ToList();

        public CdfData(string fileName)
        {
            FileName = fileName;
            Parts = new Dictionary<string, CdbPart>();
            PinAssigns = new Dictionary<string, CdbPinAssign>();
            Functions = new Dictionary<string, CdbFunction>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate part name; the same holds for
        /// AddPinAssign and AddFunction.
        /// </summary>
        public CdbPart AddPart(string name)
        {
            var cPart = new CdbPart(name);
            Parts.Add(name, cPart);
            return cPart;
        }

        public CdbPinAssign AddPinAssign(string name)
        {
            var cFunc = new CdbPinAssign(name);
            PinAssigns.Add(name, cFunc);
            return cFunc;
        }

        public CdbFunction AddFunction(string name)
        {
            var cFunc = new CdbFunction(name);
            Functions.Add(name, cFunc);
            return cFunc;
        }

        /// <summary>
        /// Returns unique SMB files names if has SymbolNameKey with items 
        /// </summary>
        /// <returns></returns>
        private HashSet<string> GetSymbols()
        {
            var partSymbols = new HashSet<string>();

            foreach (var cFunc in Functions.Values)
            {
                var symbolNameProperties = cFunc.Properties.Where(property => property.Key.StartsWith(SymbolNameKey));
                foreach (var symbolNameProperty in symbolNameProperties)
                {
                    partSymbols.Add(symbolNameProperty.Value + ".smb");
                }
            }

            foreach (var cPinAssign in PinAssigns.Values)
            {
                var symbolNameProperties = cPinAssign.Properties.Where(property => property.Key.StartsWith(SymbolNameKey));
                foreach (var symbolNameProperty in symbolNameProperties)
                {
                    partSymbols.Add(symbolNameProperty.Value + ".smb");
                }
            }


            foreach (var cPart in Parts.Values)
            {
                var symbolNameProperties = cPart.Properties.Where(property => property.Key.StartsWith(SymbolNameKey));
                foreach (var symbolNameProperty in symbolNameProperties)
                {
                    partSymbols.Add(symbolNameProperty.Value + ".smb");
                }
            }

            return partSymbols;
        }

        public Dictionary<string, string> GetPartProperties(string partName)
        {
            CdbPart prt;
            if (!Parts.TryGetValue(partName, out prt))
            {
                return null;
            }

            return prt.Properties;
        }

        public CdbPart GetPart(string partName)
        {
            CdbPart prt;
            if (!Parts.TryGetValue(partName, out prt))
            {
                return null;
            }

            return prt;
        }

        public CdbPinAssign GetPinAssign(string pinAssignName)
        {
            CdbPinAssign cpa;
            if (!PinAssigns.TryGetValue(pinAssignName, out cpa))
            {
                return null;
            }

            return cpa;
        }

        public CdbFunction GetFunction(string functionName)
        {
            CdbFunction fnc;
            if (!Functions.TryGetValue(functionName, out fnc))
            {
                return null;
            }

            return fnc;
        }

        public Dictionary<string, string> GetPinAssignProperties(string pinAssignName)
        {
            CdbPinAssign cpa;
            if (!PinAssigns.TryGetValue(pinAssignName, out cpa))
            {
                return null;
            }

            return cpa.Properties;
        }

        public Dictionary<string, string> GetFunctionProperties(string functionName)
        {
            CdbFunction fnc;
            if (!Functions.TryGetValue(functionName, out fnc))
            {
                return null;
            }

            return fnc.Properties;
        }

        /// <summary>
        /// Returns an empty string for an unknown part but null when the part exists without a
        /// packageRef, so callers must handle both.
        /// </summary>
        public string GetPackageRef(string name)
        {
            CdbPart prt;
            if (!Parts.TryGetValue(name, out prt))
            {
                return string.Empty;
            }

            return prt.PackageRef;
        }

    }

}
