/*
 * Models a placed component built from component data and a list of pins. It exposes the
 * designator, current part number, display mode, footprint name and parameters. Assigning data
 * through SetSchData reloads orientation, mirroring and the parameters, including separate comment
 * and designator parameters that are served alongside the others as field objects. The part also
 * tracks the ids of blankets it is attached to, and it can find, through the schematic, the
 * junctions its connected pins sit on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Core.Design
{
    public class Part : PartBase, IParameterContainer, IFieldObjectsContainer
    {
        /// <summary>
        /// Both are built in SetSchData from the component's designator and comment; GetFieldObject
        /// and GetFieldObjects expect them to be set.
        /// </summary>
        private Parameter designatorParameter;
        private Parameter commentParameter;

        public ISchDataComponent SchData => base.SchData as ISchDataComponent;

        public IReadOnlyList<Parameter> Parameters { get; private set; }

        public string Designator { get; private set; }

        public int CurrentPartId { get; private set; }

        public byte DisplayMode { get; private set; }

        public string CurrentFootprintName { get; private set; }

        /// <summary>
        /// Not readonly, because DisconnectBlankets swaps in a new list.
        /// </summary>
        private List<Layer2Id> blanketsIds = new List<Layer2Id>();

        public Part(Layer2Id id, ISchDataComponent schData, List<Pin> partPins)
            : base(id)
        {
            // Runs before the pins are added. It sets orientation, mirroring and parameters from
            // the data, and the data's other fields are read just below.
            SetSchData(schData);
            foreach (var pin in partPins)
            {
                AddPartPin(pin);
            }

            this.Designator = schData.GetDesignator().GetText() ?? string.Empty;
            this.CurrentPartId = schData.GetCurrentPartID();
            this.DisplayMode = schData.GetDisplayMode();
            // The footprint comes from the PCBLIB implementation; a missing implementation or
            // model name gives an empty string.
            this.CurrentFootprintName = schData.GetCurrentImplementation("PCBLIB")?.GetModelName() ?? string.Empty;
        }

        public Part(Part part)
            : base(part)
        {
            // The base copy starts with no pins, so each pin is cloned here. A HiddenPin stays a
            // HiddenPin, keeping its net name and its refusal to connect.
            foreach (var pin in part.GetPins())
            {
                AddPartPin(pin is HiddenPin ? new HiddenPin((HiddenPin)pin) : new Pin(pin));
            }

            // The parameter list and the comment and designator parameters are the same objects as
            // the source's, not copies.
            this.Parameters = part.Parameters;
            this.Designator = part.Designator;
            this.CurrentPartId = part.CurrentPartId;
            this.DisplayMode = part.DisplayMode;
            this.CurrentFootprintName = part.CurrentFootprintName;
            this.blanketsIds.AddRange(part.blanketsIds);

            this.designatorParameter = part.designatorParameter;
            this.commentParameter = part.commentParameter;
        }

        public override string GetName()
        {
            return SchData?.GetDesignItemId() ?? string.Empty;
        }

        public bool IsMultiPart()
        {
            // The count includes the zero part, so a value above 2 means at least two real parts.
            // A count of 3 gives 2 parts and true; a count of 2 gives 1 part and false.
            return SchData.GetPartCount() > 2;
        }

        public int GetPartsCount()
        {
            // part count in the schematics includes a zero-part, so we remove it from the count
            return SchData.GetPartCount() - 1;
        }

        public TComponentKind GetComponentKind()
        {
            return SchData.GetComponentKind();
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public IEnumerable<Pin> GetPins(bool ignoreHidden = false)
        {
            foreach (var pinBase in GetPinsBase(ignoreHidden))
            {
                yield return (Pin)pinBase;
            }
        }

        public void AddPartPin(Pin pin)
        {
            AddPinBase(pin);
        }

        public void RemovePartPin(Layer2Id pinId)
        {
            RemovePinBase(pinId);
        }

        public void SetDesignator(string designator)
        {
            this.Designator = designator;
        }

        public void SetCurrentPartId(int currentPartId)
        {
            this.CurrentPartId = currentPartId;
        }

        public void SetDisplayMode(byte displayMode)
        {
            this.DisplayMode = displayMode;
        }

        public void SetCurrentFootprintName(string currentFootprintName)
        {
            CurrentFootprintName = currentFootprintName;
        }

        /// <summary>
        /// The junctions that this part's pins are attached to on their connections.
        /// </summary>
        public IEnumerable<Junction> GetCoreConnectionPoints()
        {
            var schematic = GetSchematic();
            // For each connected pin, this looks up the pin's connection by id and picks the
            // junction whose PinId is that pin. A pin drops out if its connection is missing, is
            // not a Connection, or has no matching junction. With no schematic the result is
            // empty.
            return GetPinsBase(false).Where(p => p.HasConnection())
                .Select(p => (schematic?.GetObject(p.GetConnectionId()) as Connection)?.GetJunctions().FirstOrDefault(j => j.PinId == p.Id))
                .Where(j => j != null);
        }

        #region Blankets and Nets

        public IReadOnlyList<Layer2Id> GetBlanketsIds()
        {
            return blanketsIds;
        }

        public void ConnectBlanket(Layer2Id blanketId)
        {
            // Duplicates are ignored, so each blanket id appears at most once.
            if (!blanketsIds.Contains(blanketId))
            {
                blanketsIds.Add(blanketId);
            }
        }

        public bool DisconnectBlanket(Layer2Id blanketId)
        {
            return blanketsIds.Remove(blanketId);
        }

        public List<Layer2Id> DisconnectBlankets()
        {
            // Handing back the old list and starting a new one avoids a copy; the caller owns the
            // returned list.
            var tmp = blanketsIds;
            blanketsIds = new List<Layer2Id>();
            return tmp;
        }

        #endregion

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);
            if (SchData != null)
            {
                Orientation = SchData.GetOrientation();
                IsMirrored = SchData.GetIsMirrored();
                Parameters = DataModelUtils.CollectParameters(schData).ToList();
                commentParameter = DataModelUtils.CreateParameter(SchData.GetComment(), null, null, null);
                designatorParameter = DataModelUtils.CreateParameter(SchData.GetDesignator(), null, null, null);
            }
        }

        #region Dependant object visibility facade

        public Parameter GetComment()
        {
            return commentParameter;
        }

        public ICanvasObject GetFieldObject(Layer2Id id)
        {
            // Checks comment and designator first, then the general parameters, and returns null
            // when none match.
            if (id == commentParameter.Id)
            {
                return commentParameter;
            }
            else if (id == designatorParameter.Id)
            {
                return designatorParameter;
            }

            return Parameters?.FirstOrDefault(p => p.Id == id);
        }

        public IEnumerable<ICanvasObject> GetFieldObjects()
        {
            // The order is comment, then designator, then the remaining parameters.
            var specialObjects = new[] { commentParameter, designatorParameter };
            if (Parameters != null)
            {
                return specialObjects.Concat(Parameters);
            }

            return specialObjects;
        }

        #endregion
    }
}
