/*
 * Exposes a PCB sheet's position, size and lock flag for editing. Each dimension appears twice: as
 * an integer in internal units, and as text converted with the data object's current measurement
 * system. The text setters convert the text back and go through the integer setters. Every write
 * runs inside the data object's domain call and then raises the integer property's change notice.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using PCBInterfaces;
using RT_PCB;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbSheetWrapper : PcbMeasurementInterfaceWrapper, INotifyObject
    {
        #region Constants and Fields

        /// <summary>
        /// Null when the provider given to the constructor is not an IDataObject; every setter
        /// reaches it through InvokeDomainMethod, so the provider must implement IDataObject.
        /// </summary>
        private readonly IDataObject container;

        /// <summary>
        /// Shared by all sheet wrappers; the measurement system is passed in on each call.
        /// </summary>
        private static LengthValueConverter lengthConverter = new LengthValueConverter();

        #endregion

        #region Constructors and Destructors

        public PcbSheetWrapper(object containedObject, IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
            container = pcbDataObject as IDataObject;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Raises only the four integer names; the Text properties have their own names and are not
        /// included.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("SheetX");
            NotifyPropertyChanged("SheetY");
            NotifyPropertyChanged("SheetWidth");
            NotifyPropertyChanged("SheetHeight");
        }

        public int SheetX
        {
            // Returns 0 when no sheet is wrapped, so the text form then shows a zero length.
            get { return Sheet?.GetState_SheetX() ?? 0; }

            set
            {
                if (Sheet == null)
                {
                    return;
                }

                InvokeDomainMethod(() => Sheet.SetState_SheetX(value));

                NotifyPropertyChanged("SheetX");
            }
        }

        public string SheetXText
        {
            get { 
                // The cast relies on the converter returning a string for an integer length.
                return (string)lengthConverter.Convert(SheetX, PcbDataObject.MeasurementSystem); 
            }

            set
            {
                // Convert.ToInt32 turns the converter's result into whole internal units. With no
                // sheet, the SheetX setter drops the value, and only "SheetX" is raised, not
                // "SheetXText".
                SheetX = Convert.ToInt32(lengthConverter.ConvertBack(value, PcbDataObject.MeasurementSystem));
            }
        }

        public int SheetY
        {
            get { return Sheet?.GetState_SheetY() ?? 0; }

            set
            {
                if (Sheet == null)
                {
                    return;
                }

                InvokeDomainMethod(() => Sheet.SetState_SheetY(value));

                NotifyPropertyChanged("SheetY");
            }
        }

        public string SheetYText
        {
            get {
                return (string)lengthConverter.Convert(SheetY, PcbDataObject.MeasurementSystem);
            }

            set
            {
                // Same conversion path as SheetXText; the same applies to the width and height
                // text properties below.
                SheetY = Convert.ToInt32(lengthConverter.ConvertBack(value, PcbDataObject.MeasurementSystem));
            }
        }

        public int SheetWidth
        {
            get { return Sheet?.GetState_SheetWidth() ?? 0; }

            set
            {
                if (Sheet == null)
                {
                    return;
                }

                InvokeDomainMethod(() => Sheet.SetState_SheetWidth(value));

                NotifyPropertyChanged("SheetWidth");
            }
        }

        public string SheetWidthText
        {
            get {
                return (string)lengthConverter.Convert(SheetWidth, PcbDataObject.MeasurementSystem); 
            }

            set
            {
                SheetWidth = Convert.ToInt32(lengthConverter.ConvertBack(value, PcbDataObject.MeasurementSystem));
            }
        }

        public int SheetHeight
        {
            get { return Sheet?.GetState_SheetHeight() ?? 0; }

            set
            {
                if (Sheet == null)
                {
                    return;
                }

                InvokeDomainMethod(() => Sheet.SetState_SheetHeight(value));

                NotifyPropertyChanged("SheetHeight");
            }
        }

        public string SheetHeightText
        {
            get {

                return (string)lengthConverter.Convert(SheetHeight, PcbDataObject.MeasurementSystem);   
            }

            set
            {
                SheetHeight = Convert.ToInt32(lengthConverter.ConvertBack(value, PcbDataObject.MeasurementSystem));
            }
        }

        public bool LockSheet
        {
            get
            {
                if (Sheet == null)
                {
                    return false;
                }

                return Sheet.GetState_LockSheet();
            }

            set
            {
                if (Sheet == null)
                {
                    return;
                }

                InvokeDomainMethod(() => Sheet.SetState_LockSheet(value));

                NotifyPropertyChanged("LockSheet");
                
                // The geometry names are raised again after a lock change so bound views re-read
                // all four dimensions.
                NotifyPropertiesChanged();
            }
        }

        /// <summary>
        /// Forwards the action unchanged to the container captured in the constructor.
        /// </summary>
        public void InvokeDomainMethod(Action method)
        {
            container.InvokeDomainMethod(method);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null when the wrapped object is not an IPCB_Sheet, which every property treats as having
        /// no sheet.
        /// </summary>
        private IPCB_Sheet Sheet => WrappedObject as IPCB_Sheet;

        #endregion
    }
}
