/*
 * Models a harness connector as a part whose pins are harness entries plus one separately held
 * output entry. The entries live in the base class pin dictionary, while the output is owned but
 * kept outside it. So the overrides that enumerate or look up pins (GetPinsBase, GetObject,
 * GetObjects) put the output in front by hand. GetHarnessEntries reads the base collection
 * directly, so it yields only entries. A label for the connector type is built when harness
 * connector data is assigned through SetSchData, and it is the single field object handed to the
 * canvas.
 */
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;

namespace Melnotro.Sch.Core.Design
{
    public class HarnessConnector : EntryContainer, IHasHarnessType, IFieldObjectsContainer
    {
        /// <summary>
        /// The harness type given at construction; GetName returns it too.
        /// </summary>
        private readonly string harnessType;
        private readonly HarnessConnectorOutput harnessConnectorOutput;

        private Label harnessTypeLabel;

        public ISchDataHarnessConnector SchData => base.SchData as ISchDataHarnessConnector;

        public HarnessConnector(Layer2Id id, string harnessType, HarnessConnectorOutput harnessConnectorOutput)
            : base(id)
        {
            this.harnessType = harnessType;
            this.harnessConnectorOutput = harnessConnectorOutput;
            // The output is never added to the pin dictionary, so its owner is set here directly;
            // HarnessConnectorOutput.GetHarnessType reads the type back through this owner.
            this.harnessConnectorOutput.SetOwner(this);
        }

        public HarnessConnector(Layer2Id id, string harnessType, HarnessConnectorOutput harnessConnectorOutput, List<HarnessEntry> harnessEntries)
            : base(id)
        {
            this.harnessType = harnessType;
            this.harnessConnectorOutput = harnessConnectorOutput;
            this.harnessConnectorOutput.SetOwner(this);
            foreach (var harnessEntry in harnessEntries)
            {
                AddPinBase(harnessEntry);
            }
        }

        public HarnessConnector(HarnessConnector harnessConnector)
            : base(harnessConnector)
        {
            this.harnessType = harnessConnector.harnessType;
            this.harnessConnectorOutput = new HarnessConnectorOutput(harnessConnector.harnessConnectorOutput);
            this.harnessConnectorOutput.SetOwner(this);
            // This is the source's label instance until SetSchData builds a new one for this copy.
            this.harnessTypeLabel = harnessConnector.harnessTypeLabel;

            // The base copy starts with an empty pin dictionary, so the entries are re-added here
            // as new HarnessEntry copies owned by this connector.
            foreach (HarnessEntry harnessEntryInput in harnessConnector.GetHarnessEntries())
            {
                this.AddPinBase(new HarnessEntry(harnessEntryInput));
            }
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);
            if (SchData != null)
            {
                harnessTypeLabel = DataModelUtils.CreateLabel(SchData.GetConnectorType());
            }
        }

        public string GetHarnessType()
        {
            return harnessType;
        }

        public HarnessConnectorOutput GetHarnessConnectorOutput()
        {
            return this.harnessConnectorOutput;
        }

        public override IEnumerable<PinBase> GetPinsBase(bool ignoreHidden = false)
        {
            // Output first, then the entries. MoveBy, Rotate and Mirror in PartBase walk this
            // override, so the output moves with the connector even though it is not in the
            // dictionary.
            return new HarnessConnectorOutput[] { harnessConnectorOutput }.Concat(base.GetPinsBase(ignoreHidden));
        }

        public IEnumerable<HarnessEntry> GetHarnessEntries()
        {
            foreach (var harnessEntry in base.GetPinsBase(false))
            {
                // The cast holds because this class adds only HarnessEntry values through
                // AddPinBase, while the output stays outside the base collection.
                yield return (HarnessEntry)harnessEntry;
            }
        }

        public override CoreObject GetObject(Layer2Id id)
        {
            // The output is not in the pin dictionary, so its id is checked before falling back to
            // the base lookup.
            if (id == harnessConnectorOutput.Id)
            {
                return harnessConnectorOutput;
            }
            return base.GetObject(id);
        }

        public override IEnumerable<CoreObject> GetObjects()
        {
            return new HarnessConnectorOutput[] { harnessConnectorOutput }.Concat(base.GetPinsBase(false));
        }

        public void AddHarnessEntry(HarnessEntry harnessEntry)
        {
            this.AddPinBase(harnessEntry);
        }

        public void RemoveHarnessEntry(Layer2Id harnessEntryId)
        {
            this.RemovePinBase(harnessEntryId);
        }

        public override string GetName()
        {
            return this.harnessType;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        #region Dependant object visibility facade

        public ICanvasObject GetFieldObject(Layer2Id id)
        {
            // Needs SetSchData to have run with harness connector data, since that call is what
            // creates harnessTypeLabel.
            if (id == harnessTypeLabel.Id)
            {
                return harnessTypeLabel;
            }
            return null;
        }

        public IEnumerable<ICanvasObject> GetFieldObjects()
        {
            yield return harnessTypeLabel;
        }

        #endregion
    }
}
