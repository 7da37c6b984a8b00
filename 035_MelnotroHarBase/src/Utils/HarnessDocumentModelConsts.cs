/*
 * Combines the shared ignored object type set from ModelConsts with the additional type ids listed
 * here into one set for membership checks.
 */
using Melnotro.Sch.Base.Utils;
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Har.Base.Utils
{
    public static class HarnessDocumentModelConsts
    {
        /// <summary>
        /// Built from the base set, then the initializer's Add calls; an id already in the base set
        /// is kept once. Only the field is readonly: the static set itself can still be changed,
        /// and any Add or Remove affects every reader.
        /// </summary>
        public static readonly HashSet<TObjectId> IgnoredObjectsTypes = new HashSet<TObjectId>(ModelConsts.IgnoredObjectsTypes)
        {
            (TObjectId)2,
            (TObjectId)3,
            (TObjectId)4,
            (TObjectId)5,
            (TObjectId)7,
            (TObjectId)8,
            (TObjectId)9,
            (TObjectId)10,
            (TObjectId)11,
            (TObjectId)13,
            (TObjectId)15,
            (TObjectId)16,
            (TObjectId)17,
            (TObjectId)18,
            (TObjectId)19,
            (TObjectId)20,
            (TObjectId)21,
            (TObjectId)22,
            (TObjectId)24,
            (TObjectId)25,
            (TObjectId)26,
            (TObjectId)27,
            (TObjectId)28,
            (TObjectId)30,
            (TObjectId)31,
            (TObjectId)32,
            (TObjectId)35,
            (TObjectId)37,
            (TObjectId)38,
            (TObjectId)39,
            (TObjectId)40,
            (TObjectId)41,
            (TObjectId)46,
            (TObjectId)48,
            (TObjectId)49,
            (TObjectId)53,
            (TObjectId)54,
            (TObjectId)55,
            (TObjectId)56,
            (TObjectId)61
        };
    }
}
