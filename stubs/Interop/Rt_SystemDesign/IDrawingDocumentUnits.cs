// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocumentUnits.
namespace Rt_SystemDesign
{
    public interface IDrawingDocumentUnits
    {
        MeasurementSystem GetMeasurementSystem();
        void SetMeasurementSystem(MeasurementSystem value);
        object GetPrimaryNominalPrecision();
        void SetPrimaryNominalPrecision(object value);
        object GetPrimaryTolerancePrecision();
        void SetPrimaryTolerancePrecision(object value);
        object GetDualNominalPrecision();
        void SetDualNominalPrecision(object value);
        object GetDualTolerancePrecision();
        void SetDualTolerancePrecision(object value);
        KeyValuePair[] GetAvailablePrecision();
        object GetDecimalSeparator();
        void SetDecimalSeparator(object value);
        KeyValuePair[] GetAvailableDecimalSeparators();
    }
}
