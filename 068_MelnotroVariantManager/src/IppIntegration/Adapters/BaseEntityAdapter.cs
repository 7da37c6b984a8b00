/*
 * Answers the summary queries of the properties panel for one variant document. Most counts are
 * read live from the document on every call. The varied count, the not-in-group count and the
 * project parameter list are computed by UpdateValues, which Initialize calls. They stay fixed
 * until UpdateValues runs again.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.Contracts.Repositories;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.IppIntegration.Adapters
{
    /// <summary>
    /// The summary of the document that every entity adapter shows: counts and project parameters.
    /// </summary>
    internal abstract class BaseEntityAdapter : IVariantManagerEntity
    {
        private readonly ObjectType objectType;
        private readonly List<IProjectParameter> projectParameters = new List<IProjectParameter>();
        /// <summary>
        /// This count and notInGroupCount stay zero until Initialize or UpdateValues runs.
        /// </summary>
        private int variedComponentsCount;
        private int notInGroupCount;

        protected BaseEntityAdapter(ObjectType objectType, IVariantManagerDocument document, IVariantManagerRepository repository, IMessenger messenger)
        {
            this.objectType = objectType;
            Document = document;
            Repository = repository;
            Messenger = messenger;
        }

        protected IVariantManagerDocument Document { get; }

        protected IVariantManagerRepository Repository { get; }

        protected IMessenger Messenger { get; }

        public void Initialize()
        {
            UpdateValues();
        }

        public ObjectType GetEntityType() => objectType;

        public int GetState_VariantsCount() => Document.Variants.Count;

        public int GetState_ComponentsCount() => Document.Components.Count;

        public int GetState_VariedComponentsCount() => variedComponentsCount;

        public int GetState_GroupsCount() => Document.Groups.Count;

        /// <summary>
        /// The option counts of all groups are summed; with no groups the result is zero.
        /// </summary>
        public int GetState_OptionsCount() => Document.Groups.Sum(group => group.Options.Count);

        public int GetState_NotInGroupCount() => notInGroupCount;

        public int GetState_ProjectParametersCount() => projectParameters.Count;

        public IProjectParameter GetState_ProjectParameter(int index)
        {
            // An index out of range gives null instead of throwing.
            return index >= 0 && index < projectParameters.Count ? projectParameters[index] : null;
        }

        /// <summary>
        /// A component is varied when a variant fits another part than the component itself; it is
        /// in a group when one of the groups has a member with its identity.
        /// </summary>
        public virtual void UpdateValues()
        {
            // A component mapped to {null, a Fitted part} is not varied. Adding a mapping to a
            // part of any other kind makes it varied.
            variedComponentsCount = Document.Components.Count(component =>
                component.VariantToPartMapping.Values.Any(part => part != null && part.Kind != VariationKind.Fitted));
            // Identities go into a set with the default case-sensitive comparer. A component whose
            // identity appears in any group counts as grouped.
            var grouped = new HashSet<string>(Document.Groups.SelectMany(group => group.Components).Select(component => component.Identity));
            notInGroupCount = Document.Components.Count(component => !grouped.Contains(component.Identity));

            // The list is rebuilt each time, and each name and value is passed to a new adapter,
            // so panel indexes always refer to the latest snapshot.
            projectParameters.Clear();
            projectParameters.AddRange(Document.ProjectParameters.Select(parameter => new ProjectParameterAdapter(parameter.Name, parameter.Value)));
        }
    }
}
