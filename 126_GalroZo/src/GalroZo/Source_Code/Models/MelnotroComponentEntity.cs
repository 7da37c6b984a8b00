/*
 * Wraps one project component as a standalone part entity. It supplies the hooks declared by
 * AbstractMelnotroEntity: an id built from library and reference, the reference as name, a
 * thumbnail adapter, no child items and the raw parameter list.
 */
using System;
using System.Collections.Generic;
using EDP;
using GalroZo.Source_Code.InfoReader;
using SelsaRix.Serializer.Model;
using SCH;

namespace GalroZo.Source_Code.Models
{
    internal class MelnotroComponentEntity : AbstractMelnotroEntity
    {
        private IComponent _component;

        public override CADEntityType Type => CADEntityType.Part;

        public MelnotroComponentEntity(IComponent component)
        {
            _component = component;
        }

        /// <summary>
        /// Example: library Passives.SchLib and reference RES give Passives.SchLib\RES, and the
        /// same string serves as FilePath.
        /// </summary>
        protected override string GetSourceId()
        {
            var libName = _component.DM_SourceLibraryName();
            var symbol = _component.DM_LibraryReference();
            return $"{libName}\\{symbol}";
        }

        protected override string GetName()
        {
            return _component.DM_LibraryReference();
        }

        protected override string GetFilePath()
        {
            return SourceId;
        }

        protected override CADFileReference GetThumbnail()
        {
            // The adapter gets no schematic symbol, so it can only draw through the library
            // painter.
            return new MelnotroSchThumbnailAdapter(_component);
        }

        protected override List<CADEntityInstance> GetItems()
        {
            return null;
        }

        /// <summary>
        /// Keeps every parameter, with no BOM filtering and no variant values, and uses the bare
        /// name as the id, unlike MelnotroPartEntity, which prefixes partProperty_.
        /// </summary>
        protected override List<CADProperty> GetProperties()
        {
            var properties = new List<CADProperty>();
            var propertyCount = _component.DM_ParameterCount();
            for (var i = 0; i < propertyCount; i++)
            {
                var parameter = _component.DM_Parameters(i);
                parameter.DM_UniqueId();
                var name = parameter.DM_Name();
                var stringValue = parameter.DM_Value();
                var valueType = Utils.GetCadParamType(parameter);
                var prop = new CADProperty(name, name, stringValue, valueType);
                properties.Add(prop);
            }
            return properties;
        }
    }
}
