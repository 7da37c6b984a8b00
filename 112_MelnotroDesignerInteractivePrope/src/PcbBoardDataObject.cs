/*
 * Presents a 2D PCB board document. On top of the base document state it adds a primitive counter,
 * board area, components area and density read through optional board interfaces, polygon name
 * template and designator display mode settings, the board outline's bounding rectangle, and a
 * refresh of polygon automatic names. Setters go through CallDomainSetter and then raise
 * notifications. A DisplayUnit change also refreshes special string bounds.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Basic;
using PCBInterfaces;
using RT_PCB;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbBoardDataObject : PcbBaseDocumentDataObject, IPcbBoardPrimitiveCounterContainer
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
        /// Lazy enumeration: the board iterator is created on first MoveNext and destroyed in
        /// finally when the loop ends or the enumerator is disposed, as foreach does. It yields
        /// polygon objects on signal layers until the iterator returns null or a non-polygon.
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
            // Only DisplayUnit triggers the bounds refresh, after the base notification.
            if (string.Equals(propertyName, nameof(DisplayUnit)))
            {
                ParentObject.UpdateSpecialStringsBounds();
            }
        }

        public double Area
        {
            // Yields 0.0 when the board does not implement the area interface.
            get => (ParentObject as IPCB_AreaCalculation)?.GetState_Area() ?? 0.0;
        }

        public double ComponentsArea
        {
            // This and Density yield 0.0 when the board does not implement
            // IPCB_AreaCalculationBoard.
            get => (ParentObject as IPCB_AreaCalculationBoard)?.GetState_ComponentsArea() ?? 0.0;
        }

        public double Density
        {
            get => (ParentObject as IPCB_AreaCalculationBoard)?.GetState_Density() ?? 0.0;
        }

        public PcbBoardDataObject()
        {
            OnCreating();
        }

        public PcbBoardDataObject(IPCB_Board2 parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        protected new IPCB_Board2 ParentObject
        {
            get { return base.ParentObject; }
        }

        public override int ObjectId
        {
            get
            {
                return 25;
            }
        }

        public TPolygonNameTemplates PolygonNameTemplate
        {
            get { return GetPolygonNameTemplate(); }
            set
            {
                SetPolygonNameTemplate(value);
            }
        }

        public TDesignatorDisplayMode DesignatorDisplayMode
        {
            get { return GetDesignatorDisplayMode(); }
            set
            {
                SetDesignatorDisplayMode(value);
            }
        }

        /// <summary>
        /// Recomputed from the board outline on every read.
        /// </summary>
        public TCoordRect BoardOutlineBoundingRectangle => GetBoardOutlineBoundingRectangle();

        private void OnCreating()
        {
            if (ParentObject != null)
            {
                // Without a board the counter stays null.
                primitiveCounter = new PcbBoardPrimitiveCounterWrapper(ParentObject);
            }
        }

        private TPolygonNameTemplates GetPolygonNameTemplate()
        {
            return ParentObject.GetState_PolygonNameTemplate();
        }

        private void SetPolygonNameTemplate(TPolygonNameTemplates newValue)
        {
            CallDomainSetter((val) =>
            {
                ParentObject.SetState_PolygonNameTemplate(val);
            }, newValue);
            OnPropertyChanged(nameof(PolygonNameTemplate));
        }

        private RT_PCB.TDesignatorDisplayMode GetDesignatorDisplayMode()
        {
            return ParentObject.GetState_DesignatorDisplayMode();
        }

        private void SetDesignatorDisplayMode(RT_PCB.TDesignatorDisplayMode newValue)
        {
            CallDomainSetter((val) =>
            {
                ParentObject.SetState_DesignatorDisplayMode(val);
            }, newValue);
            OnPropertyChanged(nameof(DesignatorDisplayMode));
        }

        private TCoordRect GetBoardOutlineBoundingRectangle()
        {
            // Assumes the board returns an outline, since the result is used without a null check.
            return ParentObject.GetState_BoardOutline().BoundingRectangle();
        }
    }
}
