using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.ModelUtils;
using Rt_Schematic;

namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// The parameters of one object by name (case ignored), with the object's kind and the
    /// compilation type their formulas are evaluated for.
    /// </summary>
    public class ParametersProvider
    {
        private readonly Dictionary<string, ParameterInfo> map = new Dictionary<string, ParameterInfo>(StringComparer.OrdinalIgnoreCase);

        public ParametersProvider(TObjectId objectType, CompilationType compilationType)
        {
            ObjectType = objectType;
            CompilationType = compilationType;
        }

        public ParametersProvider(TObjectId objectType, ProjectData project)
            : this(objectType, CompilationTypeUtils.GetCompilationType(project))
        {
        }

        public TObjectId ObjectType { get; }

        public CompilationType CompilationType { get; }

        public IReadOnlyDictionary<string, ParameterInfo> Map => map;

        /// <summary>
        /// Adds the parameter unless one with that name is already held; the first one stays.
        /// </summary>
        public bool TryAdd(string name, ParameterInfo parameterInfo)
        {
            if (map.ContainsKey(name))
            {
                return false;
            }

            map.Add(name, parameterInfo);
            return true;
        }

        public void AddOrUpdate(string name, ParameterInfo parameterInfo)
        {
            map[name] = parameterInfo;
        }
    }
}
