/*
 * Registers the base validator classes for a standard stackup with the container it is given.
 * There are ten registrations, one for each element kind from the whole stackup down to branch
 * section stacks, each keyed by IValidator of that element type with IStackupDocument. All ten use
 * PerContainerLifetimePolicy and are set up inside the constructor.
 */
using Melnotro.Infrastructure.Composition;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager.Implementation.Validators;
namespace Melnotro.LayerStackManager.StandardStackup.Services
{
    class StandardStackupValidatorProvider : ValidatorProvider
    {
        public StandardStackupValidatorProvider(IDIContainer container) : base(container)
        {
            // A single Configure call holds every registration, so a lookup finds each validator
            // key mapped to its matching base class.
            Configure(config =>
            {
                // Each validator type is paired with IStackupDocument as its second type argument,
                // so that is the key a validator lookup for an element must use.
                config.RegisterType<IValidator<IStackup, IStackupDocument>, StackupValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<ILayerStack, IStackupDocument>, LayerStackValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<ILayer, IStackupDocument>, LayerValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<IViaSpan, IStackupDocument>, ViaSpanValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<IDrillSpan, IStackupDocument>, DrillSpanValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<IImpedanceProfile, IStackupDocument>, ImpedanceProfileValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<ITransmissionLine, IStackupDocument>, TransmissionLineValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<IBranch, IStackupDocument>, BranchValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<IBranchSection, IStackupDocument>, BranchSectionValidatorBase>(new PerContainerLifetimePolicy());
                config.RegisterType<IValidator<IBranchSectionStack, IStackupDocument>, BranchSectionStackValidatorBase>(new PerContainerLifetimePolicy());
            });
        }
    }
}
