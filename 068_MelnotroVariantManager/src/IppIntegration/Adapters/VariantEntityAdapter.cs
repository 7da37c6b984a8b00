/*
 * Adapts one variant cell of the document, a variant together with a variant part and source
 * component, to the integration interface. Initialize stores these sources, fixes the availability
 * flags and builds the parameter adapter lists through UpdateValues, so it must run before the
 * getters return anything useful. Component parameters become ComponentParameterAdapter objects
 * and variant parameters VariantParameterAdapter objects; their change events, like the add and
 * delete calls, end in an UpdatePropertiesViewMessage for this entity. Variant settings are
 * written through the repository and followed by a VariantChangedMessage, and such calls with no
 * variant are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.DataModel.Objects;
using Melnotro.VariantManager.IppIntegration.Messages;
using Melnotro.VariantManager.UI.Messages;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.IppIntegration.Adapters
{
    internal sealed class VariantEntityAdapter : BaseEntityAdapter, IVariantsEntity
    {
        /// <summary>
        /// Rebuilt on each UpdateValues; the index getters read these lists in their built order.
        /// </summary>
        private readonly List<IComponentParameter> componentParameters = new List<IComponentParameter>();
        private readonly List<IVariantParameter> variantParameters = new List<IVariantParameter>();

        /// <summary>
        /// Set in Initialize from which sources were given; UpdateValues does not change them.
        /// </summary>
        private bool isVariantComponentAvailable;
        private bool isVariantAvailable;
        private bool isComponentAvailable;


        /// <summary>
        /// The variant, part and component this cell shows; any of them can be null.
        /// </summary>
        private IVariant variant;
        private IVariantPart variantPart;
        private IVariantComponent sourceComponent;

        public VariantEntityAdapter(
            ObjectType objectType,
            IVariantManagerDocument document,
            IVariantManagerRepository repository,
            IMessenger messenger)
            : base(objectType, document, repository, messenger)
        {

        }

        public void Initialize(IVariantComponent component, IVariant sourceVariant, IVariantPart sourcePart)
        {
            // The parameterless Initialize runs before the sources are stored and the lists built.
            Initialize();
            this.variant = sourceVariant;
            this.variantPart = sourcePart;
            this.sourceComponent = component;

            isVariantComponentAvailable = variantPart != null;
            isVariantAvailable = variant != null;
            isComponentAvailable = sourceComponent != null;

            this.UpdateValues();
        }

        public override void UpdateValues()
        {
            // Old component adapters are unhooked before the lists are cleared, so discarded
            // adapters stop sending refresh messages.
            foreach (ComponentParameterAdapter parameterAdapter in this.componentParameters.OfType<ComponentParameterAdapter>())
            {
                parameterAdapter.OnParameterValueChanged -= OnParameterValueChanged;
            }
            this.variantParameters.Clear();
            this.componentParameters.Clear();

            if (sourceComponent != null)
            {
                // Only the first component parameter of each name counts, with names compared
                // without regard to case.
                var parametersMap = GetParametersMap(sourceComponent.Component.Parameters);
                // Null when the part is not a VariantPart, in which case no changed parameter is
                // found and each adapter gets a null part parameter.
                VariantPart alternativeVariantPart = this.variantPart as VariantPart;
                var adaptedParameters = new Dictionary<string, ComponentParameterAdapter>();
                foreach (var parameter in parametersMap.Values)
                {
                    if (!adaptedParameters.ContainsKey(parameter.Name) && parameter.CanBeVaried)
                    {
                        IParameter changedParam = alternativeVariantPart?.GetParameterByName(parameter.Name);
                        // When the part's parameter equals the component's, both slots hold the
                        // component parameter; otherwise the part's parameter, possibly null, is
                        // paired with the original.
                        var parameterAdapter = Equals(changedParam, parameter)
                            ? new ComponentParameterAdapter(
                                Repository,
                                this.sourceComponent,
                                this.variant,
                                this.variantPart,
                                parameter,
                                parameter,
                                Messenger)
                            : new ComponentParameterAdapter(
                                Repository,
                                this.sourceComponent,
                                this.variant,
                                this.variantPart,
                                changedParam,
                                parameter,
                                Messenger);
                        this.componentParameters.Add(parameterAdapter);
                        adaptedParameters.Add(parameter.Name, parameterAdapter);

                        parameterAdapter.OnParameterValueChanged += OnParameterValueChanged;
                    }
                }

                // For a fit-varied part its own variable parameters take over: a same-named
                // adapter is replaced while keeping its original, and parameters unknown to the
                // component get a null original. Replaced adapters move to the end: component
                // parameters A, B, C with part parameters B and D give A, C, B, D.
                if (alternativeVariantPart != null && alternativeVariantPart.Kind == VariationKind.FitVaried)
                {
                    foreach (var parameter in variantPart.Parameters)
                    {
                        if (parameter.CanBeVaried)
                        {
                            if (adaptedParameters.ContainsKey(parameter.Name))
                            {
                                var changedParameter = adaptedParameters[parameter.Name];
                                this.componentParameters.Remove(changedParameter);
                                this.componentParameters.Add(new ComponentParameterAdapter(
                                    this.Repository,
                                    this.sourceComponent,
                                    this.variant,
                                    this.variantPart,
                                    parameter,
                                    changedParameter.GetOriginalParameter(),
                                    Messenger));
                            }
                            else
                            {
                                this.componentParameters.Add(new ComponentParameterAdapter(
                                    this.Repository,
                                    this.sourceComponent,
                                    this.variant,
                                    this.variantPart,
                                    parameter,
                                    null,
                                    Messenger));
                            }
                        }
                    }
                }
            }

            // Each variant parameter gets an adapter whose changes also trigger a properties
            // refresh.
            if (variant != null)
            {
                foreach (var parameter in this.variant.Parameters)
                {
                    var variantParameterAdapter = new VariantParameterAdapter(Repository, variant, parameter);
                    this.variantParameters.Add(variantParameterAdapter);

                    variantParameterAdapter.OnParameterChanged += OnParameterValueChanged;
                }
            }

            // The base refresh runs only after both lists are rebuilt.
            base.UpdateValues();
        }

        private void OnParameterValueChanged(object sender, EventArgs e)
        {
            Messenger.Send(new UpdatePropertiesViewMessage(this));
        }

        /// <summary>
        /// Case-insensitive map in which the first parameter of a name wins; "Value" followed by
        /// "VALUE" keeps only the first.
        /// </summary>
        private Dictionary<string, IParameter> GetParametersMap(IReadOnlyCollection<IParameter> parameters)
        {
            Dictionary<string, IParameter> map = new Dictionary<string, IParameter>(StringComparer.OrdinalIgnoreCase);
            foreach (var parameter in parameters)
            {
                if (!map.ContainsKey(parameter.Name))
                {
                    map.Add(parameter.Name, parameter);
                }
            }

            return map;
        }

        public string GetVariantName()
        {
            return variant?.Name;
        }

        /// <summary>
        /// A null variant is ignored; otherwise the repository renames it and a
        /// VariantChangedMessage is sent, the same pattern as the two flag setters below.
        /// </summary>
        public void SetVariantName(string value)
        {
            if (variant == null)
            {
                return;
            }

            Repository.RenameVariant(variant, value);
            Messenger.Send(new VariantChangedMessage(this, variant));
        }

        public bool GetAllowForFabricationOutputs()
        {
            return variant?.AllowForFabricationOutputs ?? false;
        }

        public void SetAllowForFabricationOutputs(bool value)
        {
            if (variant == null)
            {
                return;
            }

            Repository.SetAllowForFabricationOutputsForVariant(variant, value);
            Messenger.Send(new VariantChangedMessage(this, variant));
        }

        /// <summary>
        /// Asked of the repository, independent of this cell's variant.
        /// </summary>
        public bool IsPasteMaskForVariantsAvailable()
        {
            return Repository.GetIsPasteMaskForVariantsAvailable();
        }

        public bool GetAllowForPasteMask()
        {
            return variant?.AllowForPasteMask ?? false;
        }

        public void SetAllowForPasteMask(bool value)
        {
            if (variant == null)
            {
                return;
            }

            Repository.SetAllowForPasteMaskForVariant(variant, value);
            Messenger.Send(new VariantChangedMessage(this, variant));
        }

        public int GetComponentParametersCount()
        {
            return componentParameters.Count;
        }

        /// <summary>
        /// Out-of-range indexes give null rather than throwing.
        /// </summary>
        public IComponentParameter GetComponentParameter(int index)
        {
            if (index >= 0 && componentParameters.Count > index)
            {
                return componentParameters[index];
            }

            return null;
        }

        public int GetVariantParametersCount()
        {
            return variantParameters.Count;
        }

        public IVariantParameter GetVariantParameter(int index)
        {
            if (index >= 0 && variantParameters.Count > index)
            {
                return variantParameters[index];
            }

            return null;
        }

        public string GetComponentName()
        {
            return sourceComponent?.Name;
        }

        /// <summary>
        /// Adds a parameter to this entity's variant in the document, then refreshes the properties
        /// view.
        /// </summary>
        public void AddVariantParameter()
        {
            this.Repository.AddVariantParameter(this.Document, this.variant);
            Messenger.Send(new UpdatePropertiesViewMessage(this));
        }

        public void DeleteVariantParameter(IVariantParameter parameter)
        {
            // The parameter must be a VariantParameterAdapter, as built in UpdateValues, since any
            // other implementation makes the cast throw; its source parameter is what the
            // repository deletes.
            this.Repository.DeleteVariantParameter(this.Document, this.variant, ((VariantParameterAdapter)parameter).GetSourceObject());
            Messenger.Send(new UpdatePropertiesViewMessage(this));
        }

        public bool GetIsVariantComponentAvailable()
        {
            return isVariantComponentAvailable;
        }

        public bool GetIsComponentAvailable()
        {
            return isComponentAvailable;
        }

        public bool GetIsVariantAvailable()
        {
            return isVariantAvailable;
        }

        /// <summary>
        /// Read from the part on each call, unlike the availability flags fixed in Initialize.
        /// </summary>
        public bool GetIsInNotFittedState()
        {
            return variantPart?.Kind == VariationKind.NotFitted;
        }

        // The document keeps no overwrite choice per variant: both stay on.
        public bool GetOverwriteSchematicSymbol() => true;

        public void SetOverwriteSchematicSymbol(bool value)
        {
        }

        public bool GetOverwritePcbFootprint() => true;

        public void SetOverwritePcbFootprint(bool value)
        {
        }

        /// <summary>
        /// Deletes one at a time, so one refresh message is sent per parameter.
        /// </summary>
        public void DeleteVariantParameters(IVariantParameter[] parameters)
        {
            foreach (var parameter in parameters)
            {
                DeleteVariantParameter(parameter);
            }
        }

        /// <summary>
        /// A name is in use when the repository finds a variant of that name in the document.
        /// </summary>
        public bool IsNameInUse(string name)
        {
            return Repository.GetVariantByName(Document, name) != null;
        }

        public void ShowQuickReport(object dataSource)
        {
            // A data source that is not an IQuickReportSource reaches the repository as null.
            Repository.ShowQuickReport(dataSource as Contracts.DataModel.Primitives.Reporting.IQuickReportSource);
        }

        // The document has no export of single parameters nor a library refresh of their values.
        public void ExportSelectedParameters(IComponentParameter[] parameters)
        {
        }

        public void UpdateValuesFromLibrary()
        {
        }
    }
}
