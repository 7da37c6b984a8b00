/*
 * Stores a template file name on a graphical object. CopyFieldsTo copies the name onto another
 * template after the base fields. SetDefault marks the object as not accessible and sets the name
 * to a "*.dot" pattern.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataTemplate : SchDataGraphicalObject, ISchDataTemplate
    {
        private string fileName;

        public SchDataTemplate(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public string GetFileName()
        {
            return this.fileName;
        }

        public void SetFileName(string argValue)
        {
            this.fileName = argValue;
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // A target that is not a template keeps only the base fields.
            if (!(argDataObject is ISchDataTemplate schDataTemplate))
            {
                return;
            }

            schDataTemplate.SetFileName(fileName);
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);
            // Runs after base.SetDefault, so it replaces whatever accessibility the base defaults
            // set.
            this.SetIsAccessible(false);
            this.fileName = "*.dot";
        }
    }
}
