/*
 * Describes an accumulable command by its name and derives Key through the virtual GetKey, which
 * returns CommandName by default, so subclasses can build a wider key than the name alone.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    public class BaseAccumulableCommandDescriptor : IAccumulableCommandDescriptor
    {
        public BaseAccumulableCommandDescriptor(string commandName)
        {
            this.CommandName = commandName;
        }

        public string CommandName { get; internal set; }

        public string Key
        {
            get
            {
                return this.GetKey();
            }
        }

        protected virtual string GetKey()
        {
            return this.CommandName;
        }
    }
}
