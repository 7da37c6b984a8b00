/*
 * Manages COM wrapper lifetimes and hosts the variant manager's WPF view inside a WinForms editor
 * form. ComObjectReleaser is a disposable struct with static helpers that release runtime callable
 * wrappers, read a COM object's IUnknown identity and check wrapper reference counts.
 * VariantManagerDocumentEditorForm docks an ElementHost and keeps a KeyDown handler on whichever
 * WPF element it holds, passing shortcut keys to the host client. VariantManagerDocumentEditorView
 * ties the document's attachment to the form's window handle: it attaches on HandleCreated and
 * detaches on HandleDestroyed, and clearing the host child in turn moves the key handler off the
 * old view.
 */
using Melnotro.Controls.Wpf;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autofac;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.UI.ViewModels;
using Melnotro.VariantManager.UI.Views;
using System.Windows;
using System.Windows.Input;
using RT_ClientServerInterface;
using DXP;
using DXP.DxpThemeManager;
using Infrastructure.Messaging.Interfaces;
using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.DxpIntegration
{
    /// <summary>
    /// Used in a using block, Dispose releases the wrapped COM object once, unless the owner passed
    /// to the constructor was a non-COM object.
    /// </summary>
    public struct ComObjectReleaser : IDisposable
    {
        private readonly object comObject;
        private readonly bool isOwnerComObject;

        public ComObjectReleaser(object comObject) : this(comObject, null) { }

        public ComObjectReleaser(object comObject, object ownerObject)
        {
            this.comObject = comObject;
            // An absent owner counts as a COM owner, so the one-argument constructor releases on
            // Dispose whenever the wrapped object is itself a COM object.
            this.isOwnerComObject = ownerObject == null || Marshal.IsComObject(ownerObject);
        }

        /// <summary>
        /// Returns the address of the object's IUnknown, which COM treats as the object's identity,
        /// so two wrappers of the same object give the same number; null gives 0.
        /// </summary>
        public static long GetComObjectHashCode(object comObject)
        {
            if (null == comObject)
            {
                return 0L;
            }

            IntPtr iUnknown = Marshal.GetIUnknownForObject(comObject);
            try
            {
                return (long)iUnknown;
            }
            finally
            {
                // Balances the reference that GetIUnknownForObject added; only the address is
                // kept.
                Marshal.Release(iUnknown);
            }
        }

        public static void ReleaseComObject(object comObject)
        {
            ReleaseComObject(comObject, true);
        }

        /// <summary>
        /// Nothing happens for null, for non-COM objects, or when the caller does not own the
        /// object.
        /// </summary>
        public static void ReleaseComObject(object comObject, bool isOwnerComObject)
        {
            if (null == comObject || !Marshal.IsComObject(comObject) || !isOwnerComObject)
            {
                return;
            }

            Marshal.ReleaseComObject(comObject);
        }

        /// <summary>
        /// ReleaseComObject returns the wrapper's count after the release; for example
        /// expectedCount 0 asserts this was the last reference, and any other result throws.
        /// </summary>
        public static void ReleaseComObjectCheckCount(object comObject, int expectedCount)
        {
            if (null == comObject || !Marshal.IsComObject(comObject))
            {
                return;
            }

            if (Marshal.ReleaseComObject(comObject) != expectedCount)
            {
                throw new Exception("Invalid ref count");
            }
        }

        /// <summary>
        /// Takes a temporary IUnknown, adds one wrapper reference through GetObjectForIUnknown,
        /// forces a collection, then releases once and reports the count left; a wrapper holding 1
        /// reference goes to 2 and reports 1.
        /// </summary>
        public static int DEBUG_GetRefCount(object comObject)
        {
            IntPtr iUnknown = Marshal.GetIUnknownForObject(comObject);
            Marshal.GetObjectForIUnknown(iUnknown);
            GC.Collect();
            GC.WaitForFullGCComplete(5000);
            int refCount = Marshal.ReleaseComObject(comObject);
            try
            {
                return refCount;
            }
            finally
            {
                Marshal.Release(iUnknown);
            }
        }

        public static void DEBUG_CheckRefCount(object comObject, int expectedCount)
        {
            if (DEBUG_GetRefCount(comObject) != expectedCount)
            {
                throw new Exception("Invalid ref count");
            }
        }

        /// <summary>
        /// GetObjectForIUnknown returns the existing wrapper for the object and adds one to its
        /// wrapper count, so each call needs a matching ReleaseComObject; the raw IUnknown
        /// reference is dropped in finally.
        /// </summary>
        public static T AddRcwRef<T>(T t)
        {
            IntPtr iUnknown = Marshal.GetIUnknownForObject(t);
            try
            {
                return (T)Marshal.GetObjectForIUnknown(iUnknown);
            }
            finally
            {
                Marshal.Release(iUnknown);
            }
        }

        public void Dispose()
        {
            ReleaseComObject(comObject, isOwnerComObject);
        }
    }

    public class VariantManagerDocumentEditorForm : ServerEditorForm
    {
        /// <summary>
        /// Public so the view can set and clear the hosted WPF child.
        /// </summary>
        public ElementHost WpfHost;

        public VariantManagerDocumentEditorForm()
        {
            InitializeComponent();

            // Each change of the hosted child moves the KeyDown subscription, so only the current
            // view routes keys.
            this.WpfHost.ChildChanged += this.WpfHost_ChildChanged;
        }

        private void WpfHost_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            UnsubscribeKeyDown(e.PreviousChild);
            SubscribeKeyDown(this.WpfHost.Child);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Handlers are removed before closing so the last hosted child no longer routes keys
            // to the client.
            this.WpfHost.ChildChanged -= this.WpfHost_ChildChanged;
            UnsubscribeKeyDown(this.WpfHost.Child);
            base.OnClosed(e);
        }

        private void UnsubscribeKeyDown(object element)
        {
            var wpfElement = element as System.Windows.UIElement;
            if (wpfElement != null)
            {
                wpfElement.KeyDown -= WpfHostUiElementKeyDown;
            }
        }

        private void SubscribeKeyDown(object element)
        {
            var wpfElement = element as System.Windows.UIElement;
            if (wpfElement != null)
            {
                wpfElement.KeyDown += WpfHostUiElementKeyDown;
            }
        }

        /// <summary>
        /// Only the first press of a key is routed; auto-repeat events and key releases are
        /// ignored.
        /// </summary>
        private void WpfHostUiElementKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e != null && !e.IsRepeat && e.IsDown)
            {
                RouteKeystrokeToClientIfNeeded(e);
            }
        }

        private void RouteKeystrokeToClientIfNeeded(System.Windows.Input.KeyEventArgs e)
        {
            // Routes Ctrl or Alt chords and F1 to F12 only; plain typing stays in the WPF view.
            // For example Ctrl+S is sent as virtual key 0x53 and F5 as 0x74.
            if (0 != (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) ||
                0 != (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Alt) ||
                (e.Key >= Key.F1 && e.Key <= Key.F12)
            )
            {
                var keyCode = Convert.ToUInt16(KeyInterop.VirtualKeyFromKey(e.Key));
                // Marking the event handled when the client consumed the key stops WPF from
                // routing it further.
                e.Handled = Utils.ProcessKeyByClient(keyCode);
            }
        }        

        /// <summary>
        /// Builds the ElementHost docked to fill the form with no child yet; KeyPreview lets the
        /// form see keys before its controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.WpfHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            this.WpfHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WpfHost.Location = new System.Drawing.Point(0, 0);
            this.WpfHost.Name = "wpfHost";
            this.WpfHost.Size = new System.Drawing.Size(300, 300);
            this.WpfHost.TabIndex = 0;
            this.WpfHost.Text = "wpfHost";
            this.WpfHost.Child = null;
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(552, 416);
            this.Controls.Add(this.WpfHost);
            this.KeyPreview = true;
            this.Name = "CstrPainterForm";
            this.ResumeLayout(false);

        }
    }

    internal partial class VariantManagerDocumentEditorView : ServerDocumentEditorView
    {
        /// <summary>
        /// True while the document's view is attached; the Document setter and
        /// DetachVariantManagerDocument read it.
        /// </summary>
        private bool isAttached;
        private IMessenger messenger;
        private IVariantManagerDocument document;

        /// <summary>
        /// Handle events drive attachment, so the document follows the lifetime of the form's
        /// window handle.
        /// </summary>
        public VariantManagerDocumentEditorView(VariantManagerDocumentEditorForm argForm, string argViewName, IServerDocument argOwnerDocument) : base((ServerEditorForm)argForm, argViewName, argOwnerDocument)
        {
            this.EditorForm = argForm;
            this.EditorForm.HandleCreated += EditorForm_HandleCreated;
            this.EditorForm.HandleDestroyed += EditorForm_HandleDestroyed;
        }

        private VariantManagerDocumentEditorForm EditorForm
        {
            get;
        }

        private IVariantManagerDocument Document
        {
            get => this.document;

            // Setting the same instance is ignored while attached; otherwise the old document is
            // detached before the new one is attached.
            set
            {
                // Checking isAttached lets a reassignment of the same document reattach it after a
                // detach, as happens when the form gets a new handle.
                if (ReferenceEquals(this.document, value) && this.isAttached)
                {
                    return;
                }
                
                if (this.document != null)
                {
                    this.DetachVariantManagerDocument();
                }
                
                this.document = value;
                if (this.document != null)
                {
                    this.AttachVariantManagerDocument();
                }
            }
        }

        private void EditorForm_HandleCreated(object sender, EventArgs e)
        {
            // An owner that is not a VariantManagerServerDocument gives null, which detaches any
            // current document and attaches nothing.
            this.Document = (this.GetOwnerDocument() as VariantManagerServerDocument)?.Document;
        }

        private void EditorForm_HandleDestroyed(object sender, EventArgs e)
        {
            // The document field is kept, so the next HandleCreated reattaches the same instance
            // through the setter.
            if (this.EditorForm.WpfHost.Child != null)
            {
                this.DetachVariantManagerDocument();
            }
        }

        /// <summary>
        /// Mirrors the message's Changed flag onto the owner document's modified state; with no
        /// owner nothing is recorded.
        /// </summary>
        private void SetDocumentModified(DocumentDataChangedMessage message)
        {
            this.OwnerDocument?.SetModified(message.Changed);
        }

        /// <summary>
        /// The current UI theme id is placed on the view model before the view is built from it;
        /// the view model comes from the server document's container and the view merges the shared
        /// resource dictionary.
        /// </summary>
        private UIElement CreateView()
        {
            var currentUiThemeValue = ThemeManager.CurrentUITheme().GetHRID();
            var serverDocument = this.OwnerDocument as VariantManagerServerDocument;
            var viewModel = serverDocument?.Container.Resolve<IMainViewModel>();
            viewModel.CurrentUiTheme = currentUiThemeValue;
            return new MainDocumentView(viewModel)
            {
                Resources =
                {
                    MergedDictionaries =
                    {
                        new SharedResourceDictionary { Source = new Uri("pack://application:,,,/Melnotro.VariantManager.UI;component/Resources/Resources.xaml") }
                    }
                }
            };
        }

        private void DetachVariantManagerDocument()
        {
            if (!this.isAttached)
            {
                return;
            }

            // The host child is only touched while the form is not disposed; clearing it raises
            // ChildChanged, which unsubscribes the old view's KeyDown handler.
            if (!this.EditorForm.IsDisposed)
            {
                this.EditorForm.WpfHost.Child = null;
            }

            this.isAttached = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (this.EditorForm != null)
            {
                // Unhooked before the form is disposed so the handle teardown during disposal no
                // longer reaches this view.
                this.EditorForm.HandleCreated -= EditorForm_HandleCreated;
                this.EditorForm.HandleDestroyed -= EditorForm_HandleDestroyed;

                this.EditorForm.Dispose();
            }
            
            base.Dispose(disposing);
        }
    }
}
