using System;
using System.Globalization;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Common
{
    /// <summary>
    /// Holds a stored number plus an optional expression. Reading the value runs the expression
    /// through Converter, and falls back to the stored number whenever that cannot produce a
    /// result.
    /// </summary>
    public class SmartNumericValue<T> : ISmartNumericValue, IConvertible where T : struct, IFormattable
    {
        #region Fields

        /// <summary>
        /// Stored number. It is returned when there is no expression, no converter, a null
        /// converter result or a failure, and it is also handed to the converter as its parameter.
        /// </summary>
        private T smartNumericParam;

        #endregion

        #region Ctors

        /// <summary>
        /// Expression is null, so the instance is not calculated and always reads back this value.
        /// </summary>
        public SmartNumericValue(T value)
            : this(null, value) {
        }

        /// <summary>
        /// The stored number starts as default(T), so until a converter is set the value reads as
        /// that default.
        /// </summary>
        public SmartNumericValue(string expression)
            : this(expression, default(T)) {
        }

        public SmartNumericValue(string expression, IPostprocessValueConverter converter)
            : this(expression, default(T), converter) { /* calls ctor with 3 args */
        }

        public SmartNumericValue(string expression, T value)
            : this(expression, value, null) { /* calls ctor with 3 args */
        }

        public SmartNumericValue(string expression, T value, IPostprocessValueConverter converter)
        {
            Expression      = expression;
            smartNumericParam = value;
            Converter       = converter;
        }

        /// <summary>
        /// Expression and Converter stay null and the stored number is default(T).
        /// </summary>
        public SmartNumericValue()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the Converter.
        /// </summary>
        public IPostprocessValueConverter Converter { get; set; }

        /// <summary>
        ///     Gets or sets the expression which can be a numeric type and its string representation, a simple numeric expression
        ///     or property string like #[Line Thickness].
        ///     When evaluating of the original value it will be converted by the converter of this object according the
        ///     specification of the converter
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// The value the expression computes to, as the implicit conversion gives it.
        /// </summary>
        public T Value => TryCompute();

        /// <summary>
        ///     Gets or sets a value indicating whether expression uses a property which can be changed dynamically to determin
        ///     the need of re-evaluation after the property has been changed
        /// </summary>
        public bool IsDependsOnProperty { get; set; }

        /// <summary>
        ///     Determintes whether given realization represents a calculated value
        /// </summary>
        public bool IsCalculated
        {
            // An empty string counts the same as null, so "" is treated as a plain value.
            get { return !string.IsNullOrEmpty(Expression); }
        }

        #endregion

        #region Operators

        /// <summary>
        ///     Performs an implicit conversion from <see cref="T" /> to
        ///     <see cref="SmartNumericValue{T}" />.
        /// </summary>
        /// <param name="value">The value param.</param>
        /// <returns>
        ///     The result of the conversion.
        /// </returns>
        public static implicit operator SmartNumericValue<T>(T value)
        {
            return new SmartNumericValue<T>(value);
        }

        /// <summary>
        ///     Performs an implicit conversion from <see cref="SmartNumericValue{T}" /> to <see cref="T" />
        /// </summary>
        /// <param name="d">The SmartNumberic instance.</param>
        /// <returns>
        ///     The result of the conversion.
        /// </returns>
        public static implicit operator T(SmartNumericValue<T> d)
        {
            // A null instance converts to default(T) instead of throwing.
            return d == null ? default(T) : d.TryCompute();
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Sets the value to the instance smartNumericParam field
        /// </summary>
        /// <param name="numericParam"> Numeric primitive that represents a parameter</param>
        public void SetNumericParam(T numericParam)
        {
            smartNumericParam = numericParam;
        }

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Uses the computed value formatted with the current culture, unlike the provider
            // overload below.
            return TryCompute().ToString();
        }

        /// <summary>
        /// The converter receives the expression as value and the stored number as parameter. Any
        /// exception, or a null result, yields the stored number.
        /// </summary>
        private T TryCompute()
        {
            if (this.IsCalculated && Converter != null)
            {
                try
                {
                    var result = Converter.Convert(Expression, smartNumericParam);
                    if (result != null)
                    {
                        // Invariant culture makes a string result such as "1.5" become 1.5 for
                        // double even where the current culture uses a comma.
                        return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                    return smartNumericParam;
                }
            }
            return smartNumericParam;
        }

        #endregion

        #region IConvertible Members

        /// <summary>
        ///     Returns the TypeCode for this instance.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return Type.GetTypeCode(typeof(T));
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent Boolean value using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider)
        {
            // This and the other ToXxx members below convert the stored number, not the computed
            // value, and do not pass the provider on.
            return Convert.ToBoolean(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent Unicode character using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public char ToChar(IFormatProvider provider)
        {
            return Convert.ToChar(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 8-bit signed integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public sbyte ToSByte(IFormatProvider provider)
        {
            return Convert.ToSByte(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 8-bit unsigned integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public byte ToByte(IFormatProvider provider)
        {
            return Convert.ToByte(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 16-bit signed integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public short ToInt16(IFormatProvider provider)
        {
            return Convert.ToInt16(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 16-bit unsigned integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public ushort ToUInt16(IFormatProvider provider)
        {
            return Convert.ToUInt16(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 32-bit signed integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public int ToInt32(IFormatProvider provider)
        {
            return Convert.ToInt32(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 32-bit unsigned integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public uint ToUInt32(IFormatProvider provider)
        {
            return Convert.ToUInt32(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 64-bit signed integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public long ToInt64(IFormatProvider provider)
        {
            return Convert.ToInt64(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent 64-bit unsigned integer using the specified culture-specific
        ///     formatting information.
        /// </summary>
        public ulong ToUInt64(IFormatProvider provider)
        {
            return Convert.ToUInt64(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent single-precision floating-point number using the specified
        ///     culture-specific formatting information.
        /// </summary>
        public float ToSingle(IFormatProvider provider)
        {
            return Convert.ToSingle(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent double-precision floating-point number using the specified
        ///     culture-specific formatting information.
        /// </summary>
        public double ToDouble(IFormatProvider provider)
        {
            return Convert.ToDouble(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent <see cref="T:System.Decimal" /> number using the specified
        ///     culture-specific formatting information.
        /// </summary>
        public decimal ToDecimal(IFormatProvider provider)
        {
            return Convert.ToDecimal(smartNumericParam);
        }

        /// <summary>
        ///     Converts the value of this instance to an equivalent <see cref="T:System.DateTime" /> using the specified
        ///     culture-specific formatting information.
        /// </summary>
        public DateTime ToDateTime(IFormatProvider provider)
        {
            return Convert.ToDateTime(smartNumericParam);
        }

        /// <summary>
        ///     Converts the numeric value of this instance to its equivalent string representation using the specified
        ///     culture-specific format information.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            // Unlike the ToXxx members, this formats the computed value. A null format gives the
            // general format.
            return TryCompute().ToString((string)null, provider);
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            // Converts the stored number, not the computed value.
            return Convert.ChangeType(smartNumericParam, conversionType, provider);
        }

        /// <summary>
        /// Uses the current culture and no provider. A null argument throws because T is a value
        /// type. A T argument binds to the typed overload at compile time.
        /// </summary>
        public void SetNumericParam(object oldValue)
        {
            smartNumericParam = (T)Convert.ChangeType(oldValue, typeof(T));
        }

        /// <summary>
        /// Returns the computed value.
        /// </summary>
        public T Compute()
        {
            return TryCompute();
        }

        object ISmartNumericValue.Compute() => Compute();

        #endregion

        #region Equality Members

        /// <summary>
        ///     Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        ///     true if the current object is equal to the <paramref name="obj" /> parameter; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so SmartNumericValue<double> never equals
            // SmartNumericValue<float>, nor a derived instance.
            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }

            var other = (SmartNumericValue<T>)obj;
            // Plain string comparison: a null expression and an empty one are unequal even though
            // neither is calculated.
            if (this.Expression != other.Expression)
            {
                return false;
            }
            // Converter and IsDependsOnProperty take no part in equality.
            return smartNumericParam.Equals(other.smartNumericParam);
        }

        public override int GetHashCode()
        {
            // The hash uses only the stored number. That keeps it consistent with Equals, but
            // SetNumericParam changes it, so do not mutate an instance while it is a dictionary
            // key.
            return smartNumericParam.GetHashCode();
        }

        #endregion
    }
}
