/*
 * Implements the "Properties" server panel as a WinForms form that can show one of two WPF
 * workflows. The old workflow is an IndexedElementHost supplied through SetView and parented into
 * ContentPresenterView. The new workflow is a MainView in a second ElementHost, which exists only
 * when the constructor receives a non-null view. SwitchToNewWorkflow and SwitchToOldWorkflow
 * toggle which host is visible, track the state in IsNewWorkflowActive, and save or restore the
 * object count panel's visibility. While the old workflow is shown, the bottom panel text is
 * rebuilt from the current view model on every CountChanged event.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;
using DXP;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using Melnotro.Controls.Wpf.Editors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    /// <summary>
#pragma warning disable CA1001
    /// This form is used for main Server Panel "Properties...".
    /// </summary>
    public class InteractivePropertiesPanelForm : ServerPanelForm
    {
        /// <summary>
        /// Gets a value indicating whether is the new workflow should be displayed instead of the old one.
        /// </summary>
        public bool IsNewWorkflowActive { get; private set; }

        /// <summary>
        /// This is the old-workflow host most recently passed to SetView. It stays null until then,
        /// so CurrentView, CurrentViewModel and the forwarding methods do nothing before the first
        /// SetView call.
        /// </summary>
        private IndexedElementHost elementHost;
        /// <summary>
        /// This field stays null when the constructor received no MainView. Every new-workflow
        /// method reads its Child, so those methods rely on the constructor having received a view.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHostNewWorkflow;
        /// <summary>
        /// This callback is set from outside and is invoked on Return or Escape in the new
        /// workflow. When it is null, those keys do nothing here.
        /// </summary>
        private Action escapeReturnKeyDownHandler;
        /// <summary>
        /// Holds the object count panel's visibility while the new workflow hides the panel, so
        /// that SwitchToOldWorkflow can put it back. It starts as true.
        /// </summary>
        private bool objectCountPanelVisibleTemp = true;

        /// <summary>
        /// This panel contains two kind of workflows. initializes a new instance of the <see cref="InteractivePropertiesPanelForm"/> class.
        /// </summary>
        public InteractivePropertiesPanelForm(MainView newWorkflowMainView)
        {
            // The designer controls must exist first, because SwitchToNewWorkflow and SetView
            // later use ContentPresenterView and ObjectCountPanel.
            this.InitializeComponent();
            if (newWorkflowMainView != null)
            {
                this.InitializeNewWorkflowControl(newWorkflowMainView);
            }

            // The style is applied last, after both hosts have been added to Controls.
            this.ApplyStyle();
        }

        /// <summary>
        /// The new-workflow host fills the form and starts hidden. It becomes visible only through
        /// SwitchToNewWorkflow.
        /// </summary>
        private void InitializeNewWorkflowControl(MainView newWorkflowMainView)
        {
            this.SuspendLayout();

            this.elementHostNewWorkflow = new ElementHost();
            this.elementHostNewWorkflow.Dock = DockStyle.Fill;
            this.elementHostNewWorkflow.Location = new System.Drawing.Point(0, 0);
            this.elementHostNewWorkflow.Name = "elementHostNewWorkflow";
            this.elementHostNewWorkflow.Size = new System.Drawing.Size(300, 300);
            this.elementHostNewWorkflow.TabIndex = 0;
            this.elementHostNewWorkflow.Text = "elementHostNewWorkflow";
            this.elementHostNewWorkflow.Child = newWorkflowMainView;
            // PreviewKeyDown is a tunneling WPF event, so Return and Escape reach the form's
            // handler before any control inside the view handles them.
            newWorkflowMainView.PreviewKeyDown += this.NewWorkflowMainView_PreviewKeyDown;
            this.elementHostNewWorkflow.Visible = false;
            this.Controls.Add(this.elementHostNewWorkflow);
            this.ResumeLayout(false);
        }

        public void ApplyStyle()
        {
            // With no skin name set, the default style is applied; otherwise the named skin is
            // applied.
            if (string.IsNullOrEmpty(Melnotro.Controls.Style.SkinName))
            {
                Melnotro.Controls.Style.ApplyDefaultStyle(this);
            }
            else
            {
                Melnotro.Controls.Style.ApplySkin(this);
            }
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public void Init()
        {
            // Turns on double buffering and takes the panel background colour from the DXP theme.
            DoubleBuffered = true;
            this.BackColor = DxpThemeManager.ColorPanelBody;
        }

        /// <summary>
        /// Cleans up external objects to resolve memory leaks.
        /// </summary>
        public void ImmediateCleanupExternalObjects()
        {
            this.CurrentView?.ImmediateCleanupExternalObjects();
        }

        /// <summary>
        /// Sets focus to a control that was previously focused, optionally setting focus to an object in a tree.
        /// </summary>
        /// <param name="nestedObject">The object to activate.</param>
        public void ViewResetFocus(object nestedObject = null)
        {
            // Both ResetFocus overloads do nothing while no old-workflow view is set.
            this.CurrentView?.ResetFocus(nestedObject);
        }

        /// <summary>
        /// Sets focus to a control that was previously focused, optionally setting focus to a named control.
        /// </summary>
        /// <param name="focusTarget">The name of the control to activate.</param>
        public void ViewResetFocus(string focusTarget)
        {
            this.CurrentView?.ResetFocus(focusTarget);
        }

        /// <summary>
        /// Gets the current view.
        /// </summary>
        public IView CurrentView => (IView)this.elementHost?.CurrentView;

        /// <summary>
        /// Gets the current view model.
        /// </summary>
        public IViewModel CurrentViewModel => this.elementHost?.CurrentViewModel;

        /// <summary>
        /// Gets or sets the HWND identifier of the form that requests to focus this form when it returns.
        /// </summary>
        public int OwnerId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the object count panel should be visible.
        /// </summary>
        public bool ObjectCountPanelVisible
        {
            // This property proxies ObjectCountPanel.Visible. The WinForms getter also reports
            // false while the form itself is hidden, and the saved value in SwitchToNewWorkflow
            // comes from this getter.
            get => this.ObjectCountPanel.Visible;

            set => this.ObjectCountPanel.Visible = value;
        }

        /// <summary>
        /// Throws InvalidOperationException unless the new workflow is shown. That means
        /// SetViewNewWorkflow must have completed its core step, with no SetView call since.
        /// </summary>
        public void SetDefaultFocusNewWorkflow(string customPropertyTabName)
        {
            if (!this.IsNewWorkflowActive)
            {
                throw new InvalidOperationException($"{nameof(SetDefaultFocusNewWorkflow)} can be called when {nameof(this.IsNewWorkflowActive)} is true");
            }

            this.GetNewWorkflowView().SetDefaultFocus(customPropertyTabName);
        }

        public void SetViewNewWorkflow(
            IDataObject[] dataObjects,
            string documentKind,
            bool isPlacing,
            Action beginLoadingPropertiesAction,
            Action<string> propertiesLoadedAction,
            bool isPostSelectionFilterExpanded)
        {
            MainView view = this.GetNewWorkflowView();

            // When the view does not allow an immediate reset, the setup is queued on the WPF
            // dispatcher at Normal priority. In that case IsNewWorkflowActive stays false until
            // the queued call runs, so a SetDefaultFocusNewWorkflow call made straight after would
            // throw.
            if (view.AllowImmediateDataContextReset)
            {
                SetViewNewWorkflowCore(dataObjects, documentKind, isPlacing, beginLoadingPropertiesAction, propertiesLoadedAction, view, isPostSelectionFilterExpanded);
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    SetViewNewWorkflowCore(dataObjects, documentKind, isPlacing, beginLoadingPropertiesAction, propertiesLoadedAction, view, isPostSelectionFilterExpanded);
                },
                System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        private void SetViewNewWorkflowCore(IDataObject[] dataObjects, string documentKind, bool isPlacing, Action beginLoadingPropertiesAction, Action<string> propertiesLoadedAction, MainView view, bool isPostSelectionFilterExpanded)
        {
            // The data context is set up before the switch, so the host becomes visible with its
            // data already in place.
            view.SetupDataContext(dataObjects, documentKind, isPlacing, beginLoadingPropertiesAction, propertiesLoadedAction, isPostSelectionFilterExpanded);
            this.SwitchToNewWorkflow();
        }

        public void SetEscapeReturnKeyDownHandler(Action newEscapeReturnKeyDownHandler)
        {
            this.escapeReturnKeyDownHandler = newEscapeReturnKeyDownHandler;
        }

        private void NewWorkflowMainView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return and Escape trigger the handler. The event is not marked handled, so the
            // key still reaches the view.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                this.escapeReturnKeyDownHandler?.Invoke();
            }
        }

        public void UpdateViewNewWorkflow()
        {
            // Does nothing while the old workflow is shown.
            if (!this.IsNewWorkflowActive)
            {
                return;
            }

            this.GetNewWorkflowView().Update();
        }

        /// <summary>
        /// The cast assumes the Child set in InitializeNewWorkflowControl is still a MainView.
        /// </summary>
        private MainView GetNewWorkflowView() => (MainView)this.elementHostNewWorkflow.Child;

        private void SwitchToNewWorkflow()
        {
            // A repeated call returns early. Without this, a second switch would overwrite the
            // saved count panel visibility with false.
            if (this.IsNewWorkflowActive)
            {
                return;
            }

            this.SuspendLayout();
            this.elementHostNewWorkflow.Visible = true;
            this.ContentPresenterView.Visible = false;

            // The visibility is saved before the panel is hidden, so SwitchToOldWorkflow restores
            // the value the user had.
            this.objectCountPanelVisibleTemp = this.ObjectCountPanelVisible;
            this.ObjectCountPanelVisible = false;

            this.ResumeLayout();
            this.IsNewWorkflowActive = true;
        }

        /// <summary>
        /// Undoes SwitchToNewWorkflow and does nothing if the old workflow is already shown. The
        /// view is cleared only after the form has switched away from it.
        /// </summary>
        private void SwitchToOldWorkflow()
        {
            if (!this.IsNewWorkflowActive)
            {
                return;
            }

            this.SuspendLayout();
            this.elementHostNewWorkflow.Visible = false;
            this.ContentPresenterView.Visible = true;

            this.ObjectCountPanelVisible = this.objectCountPanelVisibleTemp;

            this.ResumeLayout();
            this.IsNewWorkflowActive = false;

            this.GetNewWorkflowView().Clear();
        }

        public void SetView(IndexedElementHost host)
        {
            // Leaves the new workflow first, so the host being installed is actually visible.
            this.SwitchToOldWorkflow();

            // The previous host is detached only if it differs from the new one and is still
            // parented here. Because elementHost has not been reassigned yet, CurrentView on the
            // next lines still refers to the old host's view, so the correct CountChanged handler
            // is removed.
            if (this.elementHost != null && this.elementHost != host && this.elementHost.Parent == this.ContentPresenterView)
            {
                this.elementHost.Parent = null;
                if (this.CurrentView != null)
                {
                    this.CurrentView.CountChanged -= this.OnObjectCountChanged;
                }
            }

            // The handler is subscribed only when the host's parent changes. Calling SetView again
            // with the same attached host therefore does not add a second subscription.
            if (host.Parent != this.ContentPresenterView)
            {
                host.Parent = this.ContentPresenterView;
                if (host.CurrentView != null)
                {
                    host.CurrentView.CountChanged += this.OnObjectCountChanged;
                }
            }

            this.elementHost = host;
            if (this.elementHost?.Child != null)
            {
                this.SetRenderOptions(this.elementHost.Child);
            }

            // The label is refreshed at once for the new view, without waiting for a CountChanged
            // event.
            this.OnObjectCountChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Example: with the post-selection filter active, ObjectCount 3, SelectedObjectCount 10,
        /// and multi-document mode over 2 documents, the label reads "3 of 10 objects are selected
        /// in 2 document(s).". With ObjectCount 0 it reads "Nothing selected" and has no document
        /// suffix. When the view model does not need a count, the panel is hidden and the label
        /// emptied.
        /// </summary>
        private void OnObjectCountChanged(object sender, EventArgs e)
        {
            if (this.CurrentView == null || this.CurrentViewModel == null)
            {
                return;
            }

            if (!this.CurrentViewModel.NeedsDisplayObjectCount)
            {
                this.ObjectCountLabel.Text = string.Empty;
                this.ObjectCountPanel.Visible = false;
                return;
            }

            this.ObjectCountPanel.Visible = true;
            var sb = new StringBuilder();
            if (this.CurrentView.IsPostSelectionFilterActive && this.CurrentViewModel.ObjectCount != this.CurrentViewModel.SelectedObjectCount)
            {
                sb.Append($"{this.CurrentViewModel.ObjectCount} of {this.CurrentViewModel.SelectedObjectCount} objects are selected");
                sb.Append(this.GetDocumentCount());
                this.ObjectCountLabel.Text = sb.ToString();
                return;
            }

            if (this.CurrentViewModel.ObjectCount == 0)
            {
                this.ObjectCountLabel.Text = "Nothing selected";
                return;
            }

            if (this.CurrentViewModel.ObjectCount == 1)
            {
                sb.Append($"{this.CurrentViewModel.ObjectCount} object is selected");
            }
            else if (this.CurrentViewModel.ObjectCount > 1)
            {
                sb.Append($"{this.CurrentViewModel.ObjectCount} objects are selected");
            }

            sb.Append(this.GetDocumentCount());
            this.ObjectCountLabel.Text = sb.ToString();
        }

        private string GetDocumentCount()
        {
            // Outside multi-document selection mode there is no suffix. Inside it, the suffix is
            // the view's document count, for example " in 2 document(s).".
            if (this.CurrentView.MultiDocumentSelectionMode)
            {
                var documentCount = this.CurrentView.MultiDocumentSelectionMode ? this.CurrentView.MultiDocumentSelectionModeDocumentCount : 1;
                return $" in {documentCount} document(s).";
            }

            return string.Empty;
        }

        /// <summary>
        /// Releases any unmanaged or managed objects.
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Removing the supplied host from ContentPresenterView keeps it out of the form's
            // child controls, so base.Dispose does not dispose a host that SetView received from
            // elsewhere.
            if (disposing && this.elementHost != null && this.elementHost.Parent == this.ContentPresenterView)
            {
                this.elementHost.Parent = null;
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            // When disposing, the new-workflow view is cleared and its data objects
            // released.
            if (disposing && this.elementHostNewWorkflow != null)
            {
                var view = this.GetNewWorkflowView();
                view.Clear();
                view.ReleaseDataObjects();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Opens the <paramref name="tabName"/>.
        /// </summary>
        /// <param name="tabName">Name of the tab to open.</param>
        public void OpenCustomTab(string tabName)
        {
            // Forwards to the old-workflow view only. It does nothing when no view is set.
            this.CurrentView?.OpenCustomTab(tabName);
        }

        #region Generated Code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ContentPresenterView fills the form and parents the old-workflow host. ObjectCountPanel
        /// is docked at the bottom and holds ObjectCountLabel.
        /// </summary>
        private Panel ContentPresenterView;
        private Label ObjectCountLabel;
        private Panel ObjectCountPanel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ContentPresenterView = new Panel();
            this.ObjectCountLabel = new Label();
            this.ObjectCountPanel = new Panel();
            this.ObjectCountPanel.SuspendLayout();
            this.SuspendLayout();
            this.ContentPresenterView.Dock = DockStyle.Fill;
            this.ContentPresenterView.Location = new System.Drawing.Point(0, 0);
            this.ContentPresenterView.Name = "ContentPresenterView";
            this.ContentPresenterView.Size = new System.Drawing.Size(348, 846);
            this.ContentPresenterView.TabIndex = 1;
            this.ObjectCountLabel.AutoEllipsis = true;
            this.ObjectCountLabel.AutoSize = true;
            this.ObjectCountLabel.Dock = DockStyle.Fill;
            this.ObjectCountLabel.ForeColor = System.Drawing.Color.White;
            this.ObjectCountLabel.Location = new System.Drawing.Point(0, 0);
            this.ObjectCountLabel.Name = "ObjectCountLabel";
            this.ObjectCountLabel.Size = new System.Drawing.Size(0, 37);
            this.ObjectCountLabel.TabIndex = 0;
            this.ObjectCountPanel.AutoSize = true;
            this.ObjectCountPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ObjectCountPanel.BackColor = System.Drawing.SystemColors.Control;
            this.ObjectCountPanel.Controls.Add(this.ObjectCountLabel);
            this.ObjectCountPanel.Dock = DockStyle.Bottom;
            this.ObjectCountPanel.Location = new System.Drawing.Point(0, 846);
            this.ObjectCountPanel.Name = "ObjectCountPanel";
            this.ObjectCountPanel.Size = new System.Drawing.Size(348, 37);
            this.ObjectCountPanel.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(15f, 37f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 883);
            this.Controls.Add(this.ContentPresenterView);
            this.Controls.Add(this.ObjectCountPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.KeyPreview = true;
            this.Margin = new Padding(4);
            this.Name = "InteractivePropertiesPanelForm";
            this.Text = "Properties";
            this.ObjectCountPanel.ResumeLayout(false);
            this.ObjectCountPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
#pragma warning restore CA1001
}
