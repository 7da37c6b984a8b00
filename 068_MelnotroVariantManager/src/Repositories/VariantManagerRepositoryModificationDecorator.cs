/*
 * Wraps another repository so that edits made through it raise a document-modified message, while
 * every other call passes straight through. Each editing method calls the wrapped repository
 * first, keeps its result, calls Modified and then returns the result. Queries, loading,
 * navigation, reports, saving and importing are forwarded without a message. The message is sent
 * whatever the edit returned, and it is not sent at all if the wrapped call throws.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.VariantManager.Contracts.Arguments;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Reporting;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.UI.Messages;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.Repositories
{
    /// <summary>
    /// Passes every call to the repository it wraps; after each edit (Add, Create, Delete, Rename,
    /// Replace, Set) it tells the document that it is modified.
    /// </summary>
    internal sealed class VariantManagerRepositoryModificationDecorator : IVariantManagerRepository
    {
        /// <summary>
        /// Does the actual work. Every member forwards here, so its results and exceptions reach
        /// callers unchanged.
        /// </summary>
        private readonly IVariantManagerRepository inner;
        /// <summary>
        /// Receives one DocumentModifiedMessage for each editing call.
        /// </summary>
        private readonly IMessenger messenger;

        public VariantManagerRepositoryModificationDecorator(IVariantManagerRepository inner, IMessenger messenger)
        {
            this.inner = inner;
            this.messenger = messenger;
        }

        /// <summary>
        /// Initialization is forwarded and does not count as an edit.
        /// </summary>
        public void Initialize(object sourceProject) => inner.Initialize(sourceProject);

        /// <summary>
        /// A read-only property, forwarded as is.
        /// </summary>
        public IVariantPart AlternateVariantPart => inner.AlternateVariantPart;

        /// <summary>
        /// The wrapped task is returned without being awaited, and loading sends no modified
        /// message.
        /// </summary>
        public Task LoadData(IVariantManagerDocument document) => inner.LoadData(document);

        public Task<IReadOnlyCollection<IGroupType>> GetGroupTypes(IVariantManagerDocument document) => inner.GetGroupTypes(document);

        /// <summary>
        /// Reads of groups, variants and components are forwarded unchanged; the asynchronous ones
        /// return the wrapped task.
        /// </summary>
        public IReadOnlyCollection<IGroup> GetGroups(IVariantManagerDocument document) => inner.GetGroups(document);

        public IReadOnlyCollection<IVariant> GetVariants(IVariantManagerDocument document) => inner.GetVariants(document);

        public Task<IReadOnlyCollection<IVariantComponent>> GetComponents(IVariantManagerDocument document) => inner.GetComponents(document);

        /// <summary>
        /// Modified runs after the rename whatever it returned, so a rename that reports false
        /// still marks the document modified.
        /// </summary>
        public bool RenameGroup(IVariantManagerDocument document, IGroup group, string newName)
        {
            var result = inner.RenameGroup(document, group, newName);
            Modified();
            return result;
        }

        /// <summary>
        /// Deletes follow the same pattern: keep the result, send the message, return the result.
        /// </summary>
        public bool DeleteGroup(IVariantManagerDocument document, IGroup group)
        {
            var result = inner.DeleteGroup(document, group);
            Modified();
            return result;
        }

        /// <summary>
        /// The group returned by the wrapped repository is passed back after the message is sent.
        /// </summary>
        public IGroup AddGroup(IVariantManagerDocument document, IGroup group)
        {
            var result = inner.AddGroup(document, group);
            Modified();
            return result;
        }

        public bool RenameOption(IGroup group, IOption option, string newName)
        {
            var result = inner.RenameOption(group, option, newName);
            Modified();
            return result;
        }

        /// <summary>
        /// Lookups by name send nothing.
        /// </summary>
        public IGroup GetGroupByName(IVariantManagerDocument document, string value) => inner.GetGroupByName(document, value);

        /// <summary>
        /// Adding an option sends one message after the wrapped AddOption returns, and its result
        /// is passed back unchanged.
        /// </summary>
        public IOption AddOption(IGroup groupModel, string name, GroupVariationKind variationKind)
        {
            var result = inner.AddOption(groupModel, name, variationKind);
            Modified();
            return result;
        }

        public IOption GetOptionByName(IGroup group, string value) => inner.GetOptionByName(group, value);

        public bool DeleteOption(IGroup groupModel, IOption option)
        {
            var result = inner.DeleteOption(groupModel, option);
            Modified();
            return result;
        }

        public IReadOnlyCollection<IOption> GetPredefinedOptions() => inner.GetPredefinedOptions();

        public IReadOnlyCollection<IVariantPart> GetPartsOptions() => inner.GetPartsOptions();

        /// <summary>
        /// For void edits the message follows the wrapped call; if that call throws, Modified is
        /// never reached and nothing is sent.
        /// </summary>
        public void SetOptionVariantForComponent(IGroupComponent component, IOption option, IVariantPart part)
        {
            inner.SetOptionVariantForComponent(component, option, part);
            Modified();
        }

        public IVariantPart GetOptionVariantForComponent(IGroupComponent component, IOption option) => inner.GetOptionVariantForComponent(component, option);

        /// <summary>
        /// Navigation is forwarded without a message.
        /// </summary>
        public void NavigateToComponent(IComponent component) => inner.NavigateToComponent(component);

        public void NavigateToExplorer(IComponent component) => inner.NavigateToExplorer(component);

        /// <summary>
        /// Replacing a part always counts as an edit; the part the wrapped repository returns comes
        /// back after the message.
        /// </summary>
        public IVariantPart ReplacePart(IComponent sourceComponent, IVariantPart component)
        {
            var result = inner.ReplacePart(sourceComponent, component);
            Modified();
            return result;
        }

        public IVariant GetVariantByName(IVariantManagerDocument document, string value) => inner.GetVariantByName(document, value);

        /// <summary>
        /// The message is sent even when the wrapped repository reports that nothing was deleted.
        /// </summary>
        public bool DeleteVariant(IVariantManagerDocument document, IVariant variant)
        {
            var result = inner.DeleteVariant(document, variant);
            Modified();
            return result;
        }

        public bool RenameVariant(IVariant variant, string value)
        {
            var result = inner.RenameVariant(variant, value);
            Modified();
            return result;
        }

        /// <summary>
        /// Adding a variant named B, for example, sends exactly one message, after the wrapped
        /// AddVariant has returned its variant.
        /// </summary>
        public IVariant AddVariant(IVariantManagerDocument document, string value)
        {
            var result = inner.AddVariant(document, value);
            Modified();
            return result;
        }

        public IComparer<object> GetGroupComparer() => inner.GetGroupComparer();

        public void SetVariantForComponent(IVariantComponent component, IVariant variant, IVariantPart part)
        {
            inner.SetVariantForComponent(component, variant, part);
            Modified();
        }

        /// <summary>
        /// State updates and the report, display and export calls below are forwarded without a
        /// message.
        /// </summary>
        public Task UpdateState(IVariantManagerDocument document) => inner.UpdateState(document);

        public void ShowDrawingStyles() => inner.ShowDrawingStyles();

        public void ShowReport(IVariantManagerDocument document, IReadOnlyCollection<IVariant> variants, bool showOnlyVaried) => inner.ShowReport(document, variants, showOnlyVaried);

        public IReadOnlyCollection<IParameter> GetProjectParameters(IVariantManagerDocument variantManagerDocument) => inner.GetProjectParameters(variantManagerDocument);

        public void SaveToTxt(SaveVariantArg[] variantArgs, string[] variantNames) => inner.SaveToTxt(variantArgs, variantNames);

        public bool HasComponentVariations(IVariantManagerDocument document, IVariant variant) => inner.HasComponentVariations(document, variant);

        public IVariant GetOriginalBaseVariant(IVariantManagerDocument document) => inner.GetOriginalBaseVariant(document);

        public void ShowQuickReport(IQuickReportSource source) => inner.ShowQuickReport(source);

        /// <summary>
        /// Renaming a parameter and setting its value each send one message, through either
        /// SetParameterValue overload.
        /// </summary>
        public void RenameParameter(IParameter parameter, string name)
        {
            inner.RenameParameter(parameter, name);
            Modified();
        }

        public void SetParameterValue(IParameter parameter, object value)
        {
            inner.SetParameterValue(parameter, value);
            Modified();
        }

        /// <summary>
        /// Adding and deleting variant parameters count as edits too.
        /// </summary>
        public IParameter AddVariantParameter(IVariantManagerDocument document, IVariant variant)
        {
            var result = inner.AddVariantParameter(document, variant);
            Modified();
            return result;
        }

        public void DeleteVariantParameter(IVariantManagerDocument document, IVariant variant, IParameter parameter)
        {
            inner.DeleteVariantParameter(document, variant, parameter);
            Modified();
        }

        public void SetParameterValue(IParameter originalParameter, IVariantPart variantPart, IParameter parameter, object value)
        {
            inner.SetParameterValue(originalParameter, variantPart, parameter, value);
            Modified();
        }

        /// <summary>
        /// Setting a variant parameter's name or value sends a message, just like the plain
        /// parameter setters.
        /// </summary>
        public void SetVariantParameterName(IParameter parameter, string name)
        {
            inner.SetVariantParameterName(parameter, name);
            Modified();
        }

        public void SetVariantParameterValue(IParameter parameter, string value)
        {
            inner.SetVariantParameterValue(parameter, value);
            Modified();
        }

        /// <summary>
        /// Saving to the project and importing from it are forwarded without a message.
        /// </summary>
        public void SaveToProject(IVariantManagerDocument document) => inner.SaveToProject(document);

        public IGroupSelectedOptionMap ImportFromProject(IVariantManagerDocument document) => inner.ImportFromProject(document);

        /// <summary>
        /// Creating an alternate fitted part counts as an edit, so the message goes out before the
        /// new part is returned.
        /// </summary>
        public IVariantPart CreateAlternateFittedPart(IVariantComponent component, IVariant variant)
        {
            var result = inner.CreateAlternateFittedPart(component, variant);
            Modified();
            return result;
        }

        public IParameter GetParameterByName(IVariantPart variantPart, string parameterName) => inner.GetParameterByName(variantPart, parameterName);

        public HashSet<string> GetParameterEntities(IComponent component, IParameter parameter) => inner.GetParameterEntities(component, parameter);

        public void ShowProperties() => inner.ShowProperties();

        /// <summary>
        /// Choosing an option for a variant's component counts as an edit.
        /// </summary>
        public void SetOptionForVariantComponent(IVariantComponent component, IVariant variant, IOption option)
        {
            inner.SetOptionForVariantComponent(component, variant, option);
            Modified();
        }

        /// <summary>
        /// Each flag setter sends a message on every call, even when the value passed matches the
        /// current one.
        /// </summary>
        public void SetAllowForFabricationOutputsForVariant(IVariant variant, bool value)
        {
            inner.SetAllowForFabricationOutputsForVariant(variant, value);
            Modified();
        }

        public void SetAllowForPasteMaskForVariant(IVariant variant, bool value)
        {
            inner.SetAllowForPasteMaskForVariant(variant, value);
            Modified();
        }

        /// <summary>
        /// An availability query only; no message is sent.
        /// </summary>
        public bool GetIsPasteMaskForVariantsAvailable() => inner.GetIsPasteMaskForVariantsAvailable();

        /// <summary>
        /// The one place messages come from: a DocumentModifiedMessage whose sender is this
        /// decorator, not the wrapped repository.
        /// </summary>
        private void Modified()
        {
            messenger.Send(new DocumentModifiedMessage(this, true));
        }
    }
}
