/*
 * Builds one static HashSet of TObjectId values by copying ModelConsts.IgnoredObjectsTypes and
 * adding the ids 79 through 88 cast from integers. The set drops any of those that are already
 * present, so a single membership check covers both groups.
 */
using System.Collections.Generic;
using Rt_Schematic;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Core.Utils
{
    public static class SchModelConsts
    {
        public static readonly HashSet<TObjectId> IgnoredObjectsTypes = new HashSet<TObjectId>(ModelConsts.IgnoredObjectsTypes)
        {
            (TObjectId)79,  //TCompressedTemplateTable = 79,        
            (TObjectId)80,  //TCompressedStorage = 80,             
            (TObjectId)81,  //TTemplateStorage = 81,  
            (TObjectId)82,  //THarnessConnectorObject = 82,
            (TObjectId)83,  //THarnessType = 83, 
            (TObjectId)84,  //THarnessEntry = 84,
            (TObjectId)85,  //TDesignItem = 85,
            (TObjectId)86,  //TComponentVersion = 86,
            (TObjectId)87,  //TModelLocationVersion = 87,
            (TObjectId)88   //TComponentImplementation = 88
        };
    }
}
