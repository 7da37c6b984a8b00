// Stand-in for Autofac.Integration.Mef.RegistrationExtensions (Autofac's MEF integration): the part registration that callers use.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;

namespace Autofac.Integration.Mef
{
    public static class RegistrationExtensions
    {
        /// <summary>
        /// Registers every export of the catalog's parts under its contract type; MEF creates a
        /// part, with its imports, each time it is resolved.
        /// </summary>
        public static void RegisterComposablePartCatalog(this ContainerBuilder builder, ComposablePartCatalog catalog)
        {
            var composition = new CompositionContainer(catalog);
            builder.RegisterInstance(composition).ExternallyOwned();

            foreach (var part in catalog.Parts)
            {
                var partType = ReflectionModelServices.GetPartType(part).Value;
                foreach (var export in part.ExportDefinitions)
                {
                    var contractType = FindContractType(partType, export);
                    if (contractType == null)
                    {
                        continue;
                    }

                    var partDefinition = part;
                    var exportDefinition = export;
                    builder.Register(c =>
                        {
                            // A new part is made on every resolve whatever its creation policy,
                            // unlike Autofac's MEF integration, which shares parts marked Shared
                            // as one instance.
                            var composablePart = partDefinition.CreatePart();
                            // Imports are filled only from this catalog's own MEF container,
                            // unlike Autofac's integration, which can also satisfy them from
                            // Autofac registrations.
                            composition.SatisfyImportsOnce(composablePart);
                            return composablePart.GetExportedValue(exportDefinition);
                        })
                        .As(contractType)
                        .ExternallyOwned();
                }
            }
        }

        private static Type FindContractType(Type partType, ExportDefinition export)
        {
            if (!export.Metadata.TryGetValue(CompositionConstants.ExportTypeIdentityMetadataName, out var identity))
            {
                return null;
            }

            return new[] { partType }.Concat(partType.GetInterfaces()).Concat(BaseTypes(partType))
                .FirstOrDefault(t => AttributedModelServices.GetTypeIdentity(t) == (string)identity);
        }

        private static System.Collections.Generic.IEnumerable<Type> BaseTypes(Type type)
        {
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                yield return baseType;
            }
        }
    }
}
