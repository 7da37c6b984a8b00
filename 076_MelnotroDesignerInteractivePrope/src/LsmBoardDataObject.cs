/*
 * Exposes a board-stack entity for property editing by passing each value straight through to an
 * ILayerStackBoardEntity parent. Setters write only when the new value differs from the parent's
 * current one. Identifier setters also ignore null, so those fields cannot be cleared from here.
 * Match status, selection flags and the lists of available parent layers, layers and sub-stacks
 * are read-only views of the parent.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations.Board;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class LsmBoardDataObject : BaseLSMDataObject
    {
        public LsmBoardDataObject() : base()
        {
        }

        public LsmBoardDataObject(ILayerStackBoardEntity parentObject, IDataObjectHelper dataObjectHelper) :
            base(parentObject, dataObjectHelper)
        {
        }

        /// <summary>
        /// Re-casts the inherited parent to ILayerStackBoardEntity. No member checks for null, so
        /// every access needs a parent of that type, like the one the typed constructor passes on.
        /// </summary>
        protected ILayerStackBoardEntity ParentObject => base.ParentObject as ILayerStackBoardEntity;

        public override int ObjectId => 5;

        public string BranchName
        {
            get => ParentObject.BranchName;
            // The inequality check keeps an unchanged assignment from reaching the parent, and the
            // text properties below follow the same rule.
            set { if (ParentObject.BranchName != value) ParentObject.BranchName = value; }
        }

        public Guid? TemplateId
        {
            get => ParentObject.TemplateId;
            set {
                // Only a non-null id is written, and it is not compared with the current one, so
                // assigning the same id still reaches the parent.
                if (value != null) ParentObject.TemplateId = value;
            }
        }

        public string SectionName
        {
            get => ParentObject.SectionName;
            set { if (ParentObject.SectionName != value) ParentObject.SectionName = value; }
        }

        public string StackName
        {
            get => ParentObject.StackName;
            set { if (ParentObject.StackName != value) ParentObject.StackName = value; }
        }

        public string Description
        {
            get => ParentObject.Description;
            set { if (ParentObject.Description != value) ParentObject.Description = value; }
        }

        public LayerId? ParentLayerId
        {
            get => ParentObject.ParentLayerId;
            set {
                // A null id is ignored and an equal one is skipped, so only a different, non-null
                // layer is assigned. LayerId below works the same way.
                if (value != null && ParentObject.ParentLayerId != value) ParentObject.ParentLayerId = value;
            }
        }

        public LayerId? LayerId
        {
            get => ParentObject.LayerId;
            set
            {
                if (value != null && ParentObject.LayerId != value) ParentObject.LayerId = value;
            }
        }


        public MaterialUsage MaterialUsage
        {
            get => ParentObject.MaterialUsage;
            set { if (ParentObject.MaterialUsage != value) ParentObject.MaterialUsage = value; }
        }

        /// <summary>
        /// Each side has a link flag beside its top and bottom intrusion lengths. These members
        /// only pass the flag and the lengths through, and nothing here keeps linked values in
        /// step.
        /// </summary>
        public bool IsLeftIntrusionsLinked
        {
            get => ParentObject.IsLeftIntrusionsLinked;
            set { if (ParentObject.IsLeftIntrusionsLinked != value) ParentObject.IsLeftIntrusionsLinked = value; }
        }

        public Melnotro.Data.Dimensional.LengthValue IntrusionLeftTop
        {
            get => ParentObject.IntrusionLeftTop;
            set { if (ParentObject.IntrusionLeftTop != value) ParentObject.IntrusionLeftTop = value; }
        }

        public Melnotro.Data.Dimensional.LengthValue IntrusionLeftBottom
        {
            get => ParentObject.IntrusionLeftBottom;
            set { if (ParentObject.IntrusionLeftBottom != value) ParentObject.IntrusionLeftBottom = value; }
        }

        public bool IsRightIntrusionsLinked
        {
            get => ParentObject.IsRightIntrusionsLinked;
            set { if (ParentObject.IsRightIntrusionsLinked != value) ParentObject.IsRightIntrusionsLinked = value; }
        }

        public Melnotro.Data.Dimensional.LengthValue IntrusionRightTop
        {
            get => ParentObject.IntrusionRightTop;
            set { if (ParentObject.IntrusionRightTop != value) ParentObject.IntrusionRightTop = value; }
        }

        public Melnotro.Data.Dimensional.LengthValue IntrusionRightBottom
        {
            get => ParentObject.IntrusionRightBottom;
            set { if (ParentObject.IntrusionRightBottom != value) ParentObject.IntrusionRightBottom = value; }
        }


        /// <summary>
        /// From here down every member is read-only and returns whatever the parent currently
        /// reports.
        /// </summary>
        public int SharedLayers => ParentObject.SharedLayers;

        public bool RealisticRatio
        {
            get => ParentObject.RealisticRatio;
            set { if (ParentObject.RealisticRatio != value) ParentObject.RealisticRatio = value; }
        }

        public BoardStacksMatchStatus MatchStatus => ParentObject.MatchStatus;

        public bool HasParent => ParentObject.HasParent;

        public bool IsRootForSection => ParentObject.IsRootForSection;

        public SubStackSource StackSource => ParentObject.StackSource;

        public SubStackLayerItem[] AvailableParentLayers => ParentObject.AvailableParentLayers;

        public SubStackLayerItem[] AvailableLayers => ParentObject.AvailableLayers;

        public SubStackItem[] AvailableSubStacks => ParentObject.AvailableSubStacks;

        public bool IsSectionSelected => ParentObject.IsSectionSelected;

        public bool IsStackSelected => ParentObject.IsStackSelected;
    }
}
