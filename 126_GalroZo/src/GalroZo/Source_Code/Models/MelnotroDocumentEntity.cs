/*
 * Presents one project document as an assembly whose items are its components. Each component is
 * wrapped as a MelnotroComponentEntity with its own instance; identical parts are not merged here
 * as they are in MelnotroAssemblyEntity.
 */
using System;
using System.Collections.Generic;
using EDP;
using GalroZo.Source_Code.InfoReader;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code.Models
{
    internal class MelnotroDocumentEntity : AbstractMelnotroEntity
    {
        private IDocument _document;

        public override CADEntityType Type => CADEntityType.Assembly;

        public MelnotroDocumentEntity(IDocument document)
        {
            _document = document;
        }

        protected override string GetSourceId()
        {
            return _document.DM_DocumentID();
        }

        protected override string GetName()
        {
            return _document.DM_FileName();
        }

        protected override string GetFilePath()
        {
            return _document.DM_FullPath();
        }

        protected override CADFileReference GetThumbnail()
        {
            return null;
        }

        protected override List<CADEntityInstance> GetItems()
        {
            var instances = new List<CADEntityInstance>();

            // The document is compiled before its components are counted and read.
            _document.DM_Compile();
            var componentCount = _document.DM_ComponentCount();
            for (var i = 0; i < componentCount; i++)
            {
                var component = _document.DM_Components(i);
                var cadComponent = new MelnotroComponentEntity(component);
                instances.Add(new CADEntityInstance(cadComponent));
            }
            return instances;
        }

        protected override List<CADProperty> GetProperties()
        {
            // Returns an empty list rather than null, so the result can be enumerated without a
            // null check.
            return new List<CADProperty>();
        }

    }  
}
