/*
 * Abstract base for the schematic comparers. It keeps the owning SchComparer and exposes that
 * object's font manager, font comparer and logger, so subclasses reach all three through it.
 */
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Sch.FontManagement;

namespace Melnotro.Comparison.Sch.Comparer
{
    abstract class SchObjectComparer<TObj> : ObjectComparer<TObj>
    {
        public SchObjectComparer(SchComparer schComparer) : base(schComparer)
        {
            SchComparer = schComparer;
        }

        protected SchComparer SchComparer { get; }

        /// <summary>
        /// Each access reads through SchComparer, so it returns whatever the owner holds at that
        /// moment.
        /// </summary>
        protected FontManager FontManager => SchComparer.FontManager;

        protected FontComparer FontComparer => SchComparer.FontComparer;

        protected RT_LoggerInterfaces.ILogger Logger => SchComparer.Logger;
    }
}
