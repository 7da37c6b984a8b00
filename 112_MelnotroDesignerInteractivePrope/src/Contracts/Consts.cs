/*
 * Declares three string key constants as a plain class, so callers share one spelling of each key.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts
{
    public class Consts
    {
        #region Constants & Fields

        public const string ModeKey = "Mode";
        public const string AutoTraceTuningKey = "AutoTraceTuning";
        public const string FaceFillingKey = "FaceFilling";

        #endregion
    }
}
