/*
 * Holds a fixed identifier and display text for a view item, and implements IConvertible so
 * conversion code treats the item as a string whose value is the display text.
 */
using System;
using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    public class BaseDisplayViewModel : NotifyPropertyChangedBase, IConvertible
    {
        public string DisplayValue { get; }
        public string Guid { get; }

        public BaseDisplayViewModel(string guid, string displayValue)
        {
            DisplayValue = displayValue;
            Guid = guid;
        }

        #region IConvertible Methods
        /// <summary>
        /// Reporting TypeCode.String steers Convert-based callers toward ToString(provider), which
        /// yields DisplayValue.
        /// </summary>
        public TypeCode GetTypeCode() => TypeCode.String;
        public bool ToBoolean(IFormatProvider provider) => true;
        /// <summary>
        /// A null DisplayValue gives a space instead of a character.
        /// </summary>
        public char ToChar(IFormatProvider provider) { return DisplayValue?[0] ?? ' '; }
        public SByte ToSByte(IFormatProvider provider) => throw new NotImplementedException();
        public byte ToByte(IFormatProvider provider) => throw new NotImplementedException();
        public Int16 ToInt16(IFormatProvider provider) => 0;
        public UInt16 ToUInt16(IFormatProvider provider) => 0;
        public Int32 ToInt32(IFormatProvider provider) => 0;
        public UInt32 ToUInt32(IFormatProvider provider) => 0;
        public Int64 ToInt64(IFormatProvider provider) => 0;
        public UInt64 ToUInt64(IFormatProvider provider) => 0;
        public Single ToSingle(IFormatProvider provider) => 0;
        public Double ToDouble(IFormatProvider provider) => 0;
        public Decimal ToDecimal(IFormatProvider provider) => 0;
        public DateTime ToDateTime(IFormatProvider provider) => DateTime.MinValue;
        public String ToString(IFormatProvider provider) => DisplayValue;
        /// <summary>
        /// The display string is returned whatever conversionType asks for, so a caller requesting
        /// another type still receives a string.
        /// </summary>
        public Object ToType(Type conversionType, IFormatProvider provider) => DisplayValue; 
        #endregion 
    }
}
