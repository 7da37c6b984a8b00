using SCH= Melnotro.SDK.Interfaces.SchHardware; 
using DXP= Melnotro.SDK.Interfaces.SchDoc; 
using System.Collections.Generic;
using System;

namespace SDKImporter.SMB
{
    /// <summary>
    /// $LexPinList 
    ///  { 
    ///    0 1000 201 120 1 10000 30000 0 $Property 
    ///     { 
    ///      PartReference 
    ///      U1 
    ///     } 
    ///     $Property 
    ///     { 
    ///      PartReference2 
    ///      U05 
    ///     } 
    ///     $PropBox 
    ///           { 
    ///      1 1000 1 3 3 0 230 
    ///      0 0 90 
    ///      PartReference 
    ///    } 
    ///    Text on two lines 
    ///    $PropBox 
    ///           { 
    ///      1 1000 1 3 3 0 231 
    ///      8000 10000 180 
    ///      PartReference2 
    ///    } 
    ///    Text on two lines 
    ///  } 
    /// All the fields of $PropBox description are below. The symbol | is used for delimitation between text fields. 
    /// 0 | 1000 1 3 3 0 | 230 ia1 ia2 ia3 ia4 | 0 0 90 | 255 | PartReference | 
    ///     
    /// 0 means first element (vector symbol) 
    /// 1000 means scale from 0-10000 or 100 percent 
    /// 1 means displays parameter - parsed in different function between pin name and number 
    /// 3 means displays parameters name 
    /// 3 spacing between glyphs 
    /// 0 is font index 
    /// 230 is color index 
    /// -1 is always present 
    /// 0 means 0-3 font guard bands 
    /// 0 means position of parameter on two lines - 0 – c intercept, x intercept, r intercept. 
    ///  
    /// Other fields are clear 
    /// 9. PinLabel 
    ///  { 
    ///    $Property 
    ///     { 
    ///      PinLabel 
    ///       19 
    ///     } 
    ///    $PropBox 
    ///           { 
    ///      0 1258 1 2 4 0 242 
    ///      5000 0 0 
    ///      PinLabel 
    ///    } 
    ///    _ 
    ///    Text on one lines 
    ///   } 
    /// </summary>
    class PinSMB : SMBBase
    {
        private int index;
        /// <summary>
        /// index is the fallback pin label and pin number when the node carries neither property.
        /// </summary>
        public PinSMB(SMBNode node, int index) : base(node)
        {
            this.index = index;
            this.Properties = new List<PropertySMB>();
            this.Boxes = new List<BoxSMB>();

            // Row 1 is read as id, bit count, x, y; at least four fields are required.
            PinId = Convert.ToInt32(this.Data[1][0]);
            BitCount = Convert.ToInt32(this.Data[1][1]);
            this.Position = new DXP.Point();
            this.Position.X = SMBToMelnotro.Convert(this.Data[1][2]);
            this.Position.Y = SMBToMelnotro.Convert(this.Data[1][3]);
            foreach (SMBNode child in node.Childs)
            {
                // An unnamed child is the brace block that follows the pin header line, and it can
                // mix $Property and $PropBox nodes; child nodes with any other name are ignored.
                if (string.IsNullOrEmpty(child.Name)) //Properties + PropBoxes
                {
                    foreach (SMBNode property in child.Childs)
                    {
                        // Case-sensitive match here, unlike the case-insensitive lookups in
                        // PinLabel and PinNumber.
                        if (property.Name.Equals("$Property"))
                        {
                            PropertySMB prop = new PropertySMB(property);
                            this.Properties.Add(prop);
                            continue;
                        }
                        if (property.Name.Equals("$PropBox"))
                        {
                            BoxSMB prop = new BoxSMB(property);
                            this.Boxes.Add(prop);
                            continue;
                        }
                    }
                    continue;
                }
                if (child.Name.Equals("$LexPropertyList"))
                {
                    // Every child of this list is parsed as a property without checking its name.
                    foreach (SMBNode property in child.Childs)
                    {
                        PropertySMB prop = new PropertySMB(property);
                        this.Properties.Add(prop);
                    }
                    continue;
                }
                if (child.Name.Equals("$LexPropBoxList"))
                {
                    foreach (SMBNode propBox in child.Childs)
                    {
                        BoxSMB prop = new BoxSMB(propBox);
                        this.Boxes.Add(prop);
                    }
                    continue;
                }
            }
        }

        public List<PropertySMB> Properties { get; }

        public List<BoxSMB> Boxes { get; }
        
        public int PinId { get; }

        public int BitCount { get; }
        
        public DXP.Point Position { get; }

        public SCH.TRotationBy90 Rot { get; set; }

        /// <summary>
        /// Returns the first PinLabel property found; a null Name on any property visited before it
        /// throws NullReferenceException.
        /// </summary>
        public string PinLabel()
        {
            foreach(var p in this.Properties)
            {
                if (p.Name.Equals("PinLabel",StringComparison.OrdinalIgnoreCase))
                {
                    return p.Value;
                }
            }
            // Falls back to the pin's index in the list, so pins with no label stay distinct.
            return this.index.ToString();
        }

        public string PinNumber()
        {
            foreach (var p in this.Properties)
            {
                if (p.Name.Equals("PinNumber", StringComparison.OrdinalIgnoreCase))
                {
                    return p.Value;
                }
            }
            return this.index.ToString();
        }

    }




}
