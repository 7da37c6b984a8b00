/*
 * Presents a 3D PCB board document: it adds a primitive counter wrapper, refreshes the automatic
 * names of polygons on signal layers, and recalculates special string bounds after the display
 * unit changes. The counter is built in this class's own OnCreating, which runs after the base
 * constructor has built the base wrappers. Dispose releases the counter before the base wrappers.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbBoard3DDataObject : PcbBaseDocumentDataObject, IPcbBoardPrimitiveCounterContainer
    {
        private PcbBoardPrimitiveCounterWrapper primitiveCounter = null;

        public override bool IsLibrary => false;

        public override IPCB_Board GetBoard()
        {
            return ParentObject;
        }

        public PcbBoardPrimitiveCounterWrapper PrimitiveCounter => primitiveCounter;
        /// <summary>
        /// Updates the automatic names of the board's polygons.
        /// </summary>
        public void UpdatePolygonsNames()
        {
            foreach (IPCB_Polygon2 poly in GetPolygons())
            {
                poly.UpdateAutoName();
            }
        }

        protected override void Dispose(bool disposing)
        {
            PrimitiveCounter?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The iterator is lazy, so the board iterator is created on first enumeration and
        /// destroyed in finally once enumeration finishes or the enumerator is disposed. It visits
        /// polygon objects on the signal layer set and stops at the first result that is null or
        /// not an IPCB_Polygon2.
        /// </summary>
        private IEnumerable<IPCB_Polygon2> GetPolygons()
        {
            var layerSet = new TV6_LayerSet(RT_PCB.Consts.V6_SignalLayers);
            IPCB_BoardIterator iterator = ParentObject.BoardIterator_Create();
            try
            {
                iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.ePolyObject));
                iterator.AddFilter_LayerSet(ref layerSet);
                iterator.AddFilter_Method(TIterationMethod.eProcessAll);
                var poly = iterator.FirstPCBObject() as IPCB_Polygon2;
                while (poly != null)
                {
                    yield return poly;
                    poly = iterator.NextPCBObject() as IPCB_Polygon2;
                }
            }
            finally
            {
                ParentObject.BoardIterator_Destroy(ref iterator);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Special string bounds are refreshed only for DisplayUnit, and only after the base
            // has raised its notification.
            if (string.Equals(propertyName, nameof(DisplayUnit)))
            {
                ParentObject.UpdateSpecialStringsBounds();
            }
        }


        public PcbBoard3DDataObject()
        {
            OnCreating();
        }

        public PcbBoard3DDataObject(IPCB_Board2 parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        /// <summary>
        /// Hides the base property but returns the same board.
        /// </summary>
        protected new IPCB_Board2 ParentObject
        {
            get { return base.ParentObject; }
        }

        public override int ObjectId
        {
            get
            {
                return 6025;
            }
        }

        private void OnCreating()
        {
            if (ParentObject != null)
            {
                // Stays null when no board was given, and PrimitiveCounter then returns null.
                primitiveCounter = new PcbBoardPrimitiveCounterWrapper(ParentObject);
            }
        }
    }
}
