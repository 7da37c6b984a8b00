/*
 * Decides which rows of a PCB component's property panel are shown and which can be edited, using
 * other values read by name from the view model. SetInitialState asks once for the state of every
 * row that has a rule here. UpdateDependentProperties and ViewModelPropertyChanged then ask again
 * only for the rows whose rules read the property that changed. The GetPropertyVisible and
 * GetPropertyEnabled overrides hold the rules for those rows. Placement rows also depend on the
 * board behind the first selected data object: they are hidden when that board reports being 3D
 * routed.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Rows with no rule here fall back to the base behaviour for enabled state, and are shown.
    /// </summary>
    public class PcbComponentBehavior : BaseBehavior
    {
        public PcbComponentBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Rows are grouped by the rule that decides them: 3D-routing placement rows, font rows,
        /// rows enabled by a capability flag, coordinate-system rows and reuse-block rows.
        /// SourceFootprintLibrary and BodyOpacity3D appear twice because both their visibility and
        /// their enabled state have rules.
        /// </summary>
        public override void SetInitialState()
        {
            UpdatePropertyVisible("Locked");

            UpdatePropertyVisible("X");
            UpdatePropertyVisible("Y");

            UpdatePropertyVisible("Rotation");
            UpdatePropertyVisible("Layer");

            UpdatePropertyVisible("DesignatorTrueTypeSettingsFont");
            UpdatePropertyVisible("DesignatorStrokeSettingsFont");
            UpdatePropertyVisible("DesignatorFontInvertedTTTextBorder");
            UpdatePropertyVisible("CommentTrueTypeSettingsFont");
            UpdatePropertyVisible("CommentStrokeSettingsFont");
            UpdatePropertyVisible("CommentFontInvertedTTTextBorder");
            UpdatePropertyVisible("BodyOpacity3D");

            UpdatePropertyEnabled("Pattern");
            UpdatePropertyEnabled("SourceFootprintLibrary");
            UpdatePropertyEnabled("FootprintDescription");
            UpdatePropertyEnabled("BodyOpacity3D");

            UpdatePropertyVisible("SourceFootprintLibrary");

            UpdatePropertyVisible("PolarCoordAngle");
            UpdatePropertyVisible("PolarCoordRadius");
            UpdatePropertyVisible("PolarCoordRotation");
            UpdatePropertyVisible("CartesianX");
            UpdatePropertyVisible("CartesianY");
            UpdatePropertyVisible("GridName");

            // These three rows are enabled only while Locked is false, so they must be evaluated
            // at start as well as when Locked changes.
            UpdatePropertyEnabled("PolarCoordAngle");
            UpdatePropertyEnabled("PolarCoordRadius");
            UpdatePropertyEnabled("PolarCoordRotation");

            // These two rows take their visibility straight from their own boolean values.
            UpdatePropertyVisible("IsVisibleReuseBlock");
            UpdatePropertyVisible("IsDesignReuseVisible");
        }

        /// <summary>
        /// Maps a changed property to the rows whose rules read it. A property not listed here
        /// triggers no refresh from this method.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "DesignatorFontInverted":
                    UpdatePropertyVisible("DesignatorFontInvertedTTTextBorder");
                    return;
                case "CommentFontInverted":
                    UpdatePropertyVisible("CommentFontInvertedTTTextBorder");
                    return;
                case "IsVisibleVaultSource":
                    UpdatePropertyVisible("SourceFootprintLibrary");
                    return;
                // Locked drives only the enabled state of the polar rows. The placement rows
                // hidden for 3D-routed boards are not refreshed on a Locked change.
                case "Locked":
                    UpdatePropertyEnabled("PolarCoordAngle");
                    UpdatePropertyEnabled("PolarCoordRadius");
                    UpdatePropertyEnabled("PolarCoordRotation");
                    return;
                // The row is refreshed when its own value changes, because its visibility is that
                // value.
                case "IsVisibleReuseBlock":
                    UpdatePropertyVisible("IsVisibleReuseBlock");
                    return;
                case "IsDesignReuseVisible":
                    UpdatePropertyVisible("IsDesignReuseVisible");
                    return;
            }
        }

        /// <summary>
        /// The text-kind changes are handled here rather than in UpdateDependentProperties. Each
        /// one refreshes both of its font rows, so exactly one of the pair can show.
        /// </summary>
        public override void ViewModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "DesignatorTextKind":
                    UpdatePropertyVisible("DesignatorTrueTypeSettingsFont");
                    UpdatePropertyVisible("DesignatorStrokeSettingsFont");
                    return;
                case "CommentTextKind":
                    UpdatePropertyVisible("CommentTrueTypeSettingsFont");
                    UpdatePropertyVisible("CommentStrokeSettingsFont");
                    return;
            }
        }

        /// <summary>
        /// Capability flags gate the footprint rows, HasComponentBody gates the 3D opacity row, and
        /// Locked disables the polar rows. Any other property is left to the base class.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "Pattern":
                    return this.GetPropertyValue<bool>("CanEditPattern");

                case "SourceFootprintLibrary":
                    return this.GetPropertyValue<bool>("CanEditSourceFootprintLibrary");

                case "FootprintDescription":
                    return this.GetPropertyValue<bool>("CanEditFootprintDescription");

                case "BodyOpacity3D":
                    return this.GetPropertyValue<bool>("HasComponentBody");

                case "PolarCoordAngle":
                case "PolarCoordRadius":
                case "PolarCoordRotation":
                    return !this.GetPropertyValue<bool>("Locked");
                default:
                    return base.GetPropertyEnabled(propertyName);
            }
        }

        /// <summary>
        /// Starts from true, so a row without a case, or whose controlling value reads as null,
        /// stays shown.
        /// </summary>
        public override bool GetPropertyVisible(string propertyName)
        {
            bool retVal = true;
            switch (propertyName)
            {
                case "Locked":
                case "Rotation":
                case "Layer":
                case "BodyOpacity3D":
                case "X":
                case "Y":
                    // Hidden only when the board of the first selected object is 3D routed;
                    // otherwise these rows keep true.
                    if (Is3DRoutedBoard())
                        retVal = false;
                    break;
                case "DesignatorTrueTypeSettingsFont":
                    {
                        bool isDesignatorDefined = this.IsPropertyValueDefined("DesignatorTextKind");
                        TTextKind? tKind = this.GetPropertyValue<TTextKind?>("DesignatorTextKind");
                        // When the text kind reads as null, the method returns true at once and
                        // the row shows.
                        if (tKind == null)
                            return retVal;
                        // A defined kind of eTextStroke hides this row and shows the stroke row.
                        // When the kind is not defined, both font rows hide.
                        retVal &= (isDesignatorDefined && tKind == TTextKind.eTextTrueType);
                        break;
                    }
                case "DesignatorStrokeSettingsFont":
                    {
                        bool isDesignatorDefined = this.IsPropertyValueDefined("DesignatorTextKind");
                        TTextKind? tKind = this.GetPropertyValue<TTextKind?>("DesignatorTextKind");
                        if (tKind == null)
                            return retVal;
                        retVal &= (isDesignatorDefined && tKind == TTextKind.eTextStroke); 
                        
                        break;
                    }
                case "DesignatorFontInvertedTTTextBorder":
                    {
                        bool? isDesignatorInverted = this.GetPropertyValue<bool?>("DesignatorFontInverted");
                        if (isDesignatorInverted == null)
                            return retVal;
                        // Shown only when the inverted flag and the text kind are both defined and
                        // the flag is true. For example, a defined inverted value of false hides
                        // the border row.
                        retVal = this.IsPropertyValueDefined("DesignatorFontInverted") && IsPropertyValueDefined("DesignatorTextKind") && (bool)isDesignatorInverted;
                        break;
                    }
                case "CommentTrueTypeSettingsFont":
                    {
                        bool isCommentDefined = this.IsPropertyValueDefined("CommentTextKind");
                        TTextKind? tKind = this.GetPropertyValue<TTextKind?>("CommentTextKind");
                        if (tKind == null)
                        {
                            return retVal;
                        }
                        retVal &= (isCommentDefined && tKind == TTextKind.eTextTrueType);
                        break;
                    }
                case "CommentStrokeSettingsFont":
                    {
                        bool isCommentDefined = this.IsPropertyValueDefined("CommentTextKind");
                        TTextKind? tKind = this.GetPropertyValue<TTextKind?>("CommentTextKind");
                        if (tKind == null)
                            return retVal;
                        retVal &= (isCommentDefined && tKind == TTextKind.eTextStroke); 
                        break;
                    }
                case "CommentFontInvertedTTTextBorder":
                    {
                        bool? isCommentInverted = this.GetPropertyValue<bool?>("CommentFontInverted");
                        if (isCommentInverted == null)
                        {
                            return retVal;
                        }
                        retVal = this.IsPropertyValueDefined("CommentFontInverted") && IsPropertyValueDefined("CommentTextKind") && (bool)isCommentInverted;
                        break;
                    }
                // The library row hides while IsVisibleVaultSource is true, which is why it is
                // refreshed when that flag changes.
                case "SourceFootprintLibrary":
                    {
                        retVal = !this.GetPropertyValue<bool>("IsVisibleVaultSource");
                        break;
                    }
                case "PolarCoordAngle":
                case "PolarCoordRadius":
                case "PolarCoordRotation":
                    {
                        retVal = this.GetPropertyValue<bool>("PolarCoordAvailable");
                        break;
                    }
                case "GridName":
                    {
                        // The grid name shows if either polar or Cartesian coordinates are
                        // available. The three polar rows and the two Cartesian rows each follow
                        // only their own flag.
                        retVal = this.GetPropertyValue<bool>("PolarCoordAvailable") || this.GetPropertyValue<bool>("CartesianCoordAvailable");
                        break;
                    }
                case "CartesianX":
                case "CartesianY":
                    {
                        retVal = this.GetPropertyValue<bool>("CartesianCoordAvailable");
                        break;
                    }
                case "IsVisibleReuseBlock":
                    {
                        retVal = this.GetPropertyValue<bool>("IsVisibleReuseBlock");
                        break;
                    }
                case "IsDesignReuseVisible":
                    {
                        retVal = this.GetPropertyValue<bool>("IsDesignReuseVisible");
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the board only from the first data object of the selection, so a multi-selection
        /// is judged by that one object.
        /// </summary>
        private bool Is3DRoutedBoard()
        {
            RT_PCB.IPCB_Board board = null;
            if (ViewModel is PcbComponentViewModel)
            {
                board = (ViewModel as PcbComponentViewModel)?.DataObjects?.FirstOrDefault()?.GetBoard();
            }
            else
            {
                // In a combined selection, a first object that is not a BasePcbDataObject leaves
                // the board null.
                if (ViewModel is BaseCombinedSelectionViewModel)
                {
                    IDataObject dataObject = (ViewModel as BaseCombinedSelectionViewModel)?.DataObjects?.FirstOrDefault();
                    var obj = dataObject as BasePcbDataObject;
                    if (obj != null)
                        board = obj.GetBoard();
                }
            }

            // A null board, or one that does not implement IPCB_Board3D, counts as not 3D routed.
            return (board as RT_PCB.IPCB_Board3D)?.Is3DRouted() ?? false;
        }
    }
}
