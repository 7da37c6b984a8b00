/*
 * Holds a task holder's instance name, name colour, process string and a text string. CopyFieldsTo
 * runs the base copy first and then copies the instance name, name colour and process onto another
 * task holder. This class does not override SetDefault, so its strings stay null until they are
 * set.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataTaskHolder : SchDataGraphicalObject, ISchDataTaskHolder
    {
        private string instanceName;

        private uint nameColor;

        private string process;

        private string text;

        public SchDataTaskHolder(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public string GetInstanceName()
        {
            return this.instanceName;
        }

        public uint GetNameColor()
        {
            return this.nameColor;
        }

        public string GetProcess()
        {
            return this.process;
        }

        public string GetText()
        {
            return this.text;
        }

        public void SetInstanceName(string argValue)
        {
            this.instanceName = argValue;
        }

        public void SetNameColor(uint argValue)
        {
            this.nameColor = argValue;
        }

        public void SetProcess(string argValue)
        {
            this.process = argValue;
        }

        public void SetText(string argValue)
        {
            this.text = argValue;
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // A target that is not a task holder keeps only the base fields copied above.
            if (!(argDataObject is ISchDataTaskHolder taskHolder))
            {
                return;
            }

            taskHolder.SetInstanceName(this.instanceName);
            taskHolder.SetNameColor(this.nameColor);
            taskHolder.SetProcess(this.process);
        }
    }
}
