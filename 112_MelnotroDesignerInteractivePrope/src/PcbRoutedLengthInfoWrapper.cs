/*
 * Holds a name, a routed length and a total delay for one routed-length entry of a wrapped object.
 * It shows its name as text and counts two entries as equal when their hash codes match; the hash
 * mixes the base hash, Name and Length, but not the delay.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbRoutedLengthInfoWrapper : MeasurementWrapper
    {
        private double delay;

        public PcbRoutedLengthInfoWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject)
            : base(wrappedObject, pcbDataObject)
        {
        }

        /// <summary>
        /// The two-argument constructor leaves Name null, Length 0 and DelayTotal 0.
        /// </summary>
        public PcbRoutedLengthInfoWrapper(object wrappedObject, string name, int length, string emptyValue, IMeasurementSystemProvider pcbDataObject, double delay)
            : base(wrappedObject, pcbDataObject)
        {
            Name = name;
            Length = length;
            this.delay = delay;
        }

        public override string ToString()
        {
            return Name;
        }

        public string Name { get; }
        public int Length { get; }

        public override bool Equals(object obj)
        {
            // A null argument gives a null hash here, so the comparison is false.
            return GetHashCode() == obj?.GetHashCode();
        }

        protected bool Equals(PcbRoutedLengthInfoWrapper other)
        {
            return Equals((object)other);
        }

        public override int GetHashCode()
        {
            return ((base.GetHashCode() * 397) ^ (Name != null ? Name.GetHashCode() : 0)) * 397 ^ Length;
        }

        public double DelayTotal => delay;
    }
}
