/*
 * Hosts an external query-expression form from the PCB server module inside a WPF control and
 * keeps its text in sync with ExpressionQuery. Setting DataProvider fetches a form for the
 * provider's board, hands it to an ExternalFormComponent and replays ExpressionQuery and
 * IsReadOnly into it. Two thread-level Windows hooks follow the native side: the CBT hook tracks
 * focus entering and leaving the form to maintain PcbFrameFocused, and the keyboard hook turns
 * Enter and Escape into Submit and CancelEdit. The isUpdating flag stops text read from the form
 * being written straight back, and Unload removes the hooks and disposes the hosted controls.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Melnotro.ConstraintsManager.Abstractions.DataProviders;
using Melnotro.ConstraintsManager.UI.Utils;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.UI.Controls;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.ExpressionQueryFrame
{
    /// <summary>
    /// Defines the ExpressionQueryFrameHost control.
    /// </summary>
    public class ExpressionQueryFrameHost : System.Windows.Controls.UserControl
    {
      /// <summary>
      /// Overrides the default style key so the control's look comes from a style keyed on this
      /// type rather than on UserControl.
      /// </summary>
      static ExpressionQueryFrameHost()
      {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpressionQueryFrameHost),
                    new FrameworkPropertyMetadata(typeof(ExpressionQueryFrameHost)));
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ExpressionQueryFrameHost"/> class.
      /// </summary>
      public ExpressionQueryFrameHost()
      {
        // The two text commands act only when their parameter equals this control's Tag. The focus
        // command acts only while the form is marked focused.
        TextExternalyChanging = new RelayCommand<string>(OnTextExternalyChanging);
        TextExternalyChanged = new RelayCommand<string>(OnTextExternalyChanged);
        FocusExternalyClear = new SimpleCommand(OnFocusExternalyClear);

        // The control and the component that embeds the external form in it are created once.
        // PcbFrame is get-only, so every later form swap goes through SetExternalForm on this same
        // component.
        PcbControl = new UserControl();
        PcbFrame = new DXP.ExternalFormComponent(PcbControl);
        
        DataProviderChanged();
        // The delegates are held in fields so they stay referenced for as long as the native hooks
        // may call them. A delegate reachable only from native code could be collected.
        callback = CallBack;
        keyboardCallBack = KeyboardCallBack;
        // Both hooks are installed for the current thread only, with no module handle and this
        // thread's id. They therefore see focus and key messages for windows on this thread,
        // including the hosted form's.
        hook = NativeMethods.SetWindowsHookEx(NativeMethods.HookType.WH_CBT, callback, IntPtr.Zero, NativeMethods.GetCurrentThreadId());
        keyboardHook = NativeMethods.SetWindowsHookEx(NativeMethods.HookType.WH_KEYBOARD, keyboardCallBack, IntPtr.Zero, NativeMethods.GetCurrentThreadId());
      }

      /// <summary>
      /// Raised from the keyboard hook when Enter commits a changed expression. CancelEditEvent is
      /// raised when Escape reverts the edit. Both bubble to ancestors.
      /// </summary>
      public static readonly RoutedEvent SubmitEvent = EventManager.RegisterRoutedEvent(
        "Submit", RoutingStrategy.Bubble, typeof (RoutedEventArgs), typeof (ExpressionQueryFrameHost));

      public static readonly RoutedEvent CancelEditEvent = EventManager.RegisterRoutedEvent(
        "CancelEdit", RoutingStrategy.Bubble, typeof (RoutedEventArgs), typeof (ExpressionQueryFrameHost));

      /// <summary>
      /// DependencyProperty for the PcbControl property.
      /// </summary>
      public static readonly DependencyProperty PcbControlProperty = DependencyProperty.Register(
          "PcbControl",
          typeof(Control),
          typeof(ExpressionQueryFrameHost),
          new PropertyMetadata(null));

      /// <summary>
      /// DependencyProperty for the DataProvider property.
      /// </summary>
      public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register(
          "DataProvider",
          typeof(IDataProvider),
          typeof(ExpressionQueryFrameHost),
          new UIPropertyMetadata(null, OnDataProviderChanged));

      /// <summary>
      /// Forwards each new IsReadOnly value to the hosted form. When no form exists, nothing
      /// happens, and DataProviderChanged reapplies the value later.
      /// </summary>
      private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
        if(d is ExpressionQueryFrameHost frameHost)
        {
          if(e.NewValue is bool value)
          {
            frameHost.SetReadOnly(value);
          }
        }
      }
      /// <summary>
      /// Pushes the new expression into the form, unless the change came from reading the form
      /// itself, which SetExpressionQuery detects through isUpdating.
      /// </summary>
      private static void OnExpressionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
        (d as ExpressionQueryFrameHost)?.SetExpressionQuery(e.NewValue as string);
      }

      /// <summary>
      /// DependencyProperty for the PcbFrameHandle property.
      /// </summary>
      public static readonly DependencyPropertyKey PcbFrameHandlePropertyKey = DependencyProperty.RegisterReadOnly("PcbFrameHandle", typeof(IntPtr), typeof(ExpressionQueryFrameHost),
                                                                                                                   new PropertyMetadata(IntPtr.Zero));
      
      public static readonly DependencyProperty PcbFrameHandleProperty = PcbFrameHandlePropertyKey.DependencyProperty;

      /// <summary>
      /// DependencyProperty for the BackgroundColor property.
      /// </summary>
      public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register(
          "BackgroundColor",
          typeof(Brush),
          typeof(ExpressionQueryFrameHost),
          new PropertyMetadata(Brushes.Transparent));

      /// <summary>
      /// DependencyProperty for the ExpressionQuery property.
      /// </summary>
      public static readonly DependencyProperty ExpressionQueryProperty = DependencyProperty.Register(
          "ExpressionQuery",
          typeof(string),
          typeof(ExpressionQueryFrameHost),
          new UIPropertyMetadata(null, OnExpressionChanged));

      /// <summary>
      /// DependencyProperty for the PcbFrameFocusedProperty property.
      /// </summary>
      public static readonly DependencyProperty PcbFrameFocusedProperty = DependencyProperty.Register(
          "PcbFrameFocused",
          typeof(bool),
          typeof(ExpressionQueryFrameHost),
          new PropertyMetadata(false));

      public static readonly RoutedEvent PcbFrameFocusChangedEvent = EventManager.RegisterRoutedEvent(
        "PcbFrameFocusChanged", RoutingStrategy.Bubble, typeof (RoutedEventHandler),
        typeof (ExpressionQueryFrameHost));


      public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
        "IsReadOnly",
        typeof (bool),
        typeof (ExpressionQueryFrameHost),
        new PropertyMetadata(false, OnIsReadOnlyChanged));

      public event RoutedEventHandler Submit
      {
        add { AddHandler(SubmitEvent, value); }
        remove { RemoveHandler(SubmitEvent, value); }
      }

      public event RoutedEventHandler CancelEdit
      {
        add { AddHandler(CancelEditEvent, value); }
        remove { RemoveHandler(CancelEditEvent, value); }
      }

      public event RoutedEventHandler PcbFrameFocusChanged
      {
        add { AddHandler(PcbFrameFocusChangedEvent, value); }
        remove { RemoveHandler(PcbFrameFocusChangedEvent, value); }
      }

      /// <summary>
      /// Gets or sets a value indicating whether the query expression is read-only.
      /// </summary>
      public bool IsReadOnly
      {
          get { return (bool)GetValue(IsReadOnlyProperty); }
          set { SetValue(IsReadOnlyProperty, value); }
      }

      /// <summary>
      /// Gets or sets the query expression shown in the PCB frame.
      /// </summary>
      public string ExpressionQuery
      {
          get { return (string)GetValue(ExpressionQueryProperty); }
          set { SetValue(ExpressionQueryProperty, value); }
      }

      /// <summary>
      /// Gets or sets the DataProvider property.  This dependency property 
      /// indicates the DataProvider object this control is bound to.
      /// </summary>
      public IDataProvider DataProvider
      {
          get { return (IDataProvider)GetValue(DataProviderProperty); }
          set { SetValue(DataProviderProperty, value); }
      }

      /// <summary>
      /// Gets or sets the BackgroundColor property.  This dependency property 
      /// indicates the BackgroundColor property of the control.
      /// </summary>
      public Brush BackgroundColor
      {
          get { return (Brush)GetValue(BackgroundColorProperty); }
          set { SetValue(BackgroundColorProperty, value); }
      }

      /// <summary>
      /// Gets or sets the PcbControl property.  This dependency property 
      /// indicates the Control, to which the PCB frame is bound to.
      /// </summary>
      public Control PcbControl
      {
          get
          {
              return (Control)GetValue(PcbControlProperty);
          }
          set
          {
              SetValue(PcbControlProperty, value);
          }
      }

      /// <summary>
      /// Gets or sets the handle of the PCB frame. This dependency property 
      /// indicates the handle.
      /// </summary>
      public IntPtr PcbFrameHandle
      {
          get
          {
              return (IntPtr)GetValue(PcbFrameHandleProperty);
          }
          private set
          {
              SetValue(PcbFrameHandlePropertyKey, value);
          }
      }

      /// <summary>
      /// Gets or sets the bool if the PcbFrameHandle is focused. This dependency property 
      /// indicates the focus state.
      /// </summary>
      public bool PcbFrameFocused
      {
          get { return (bool)GetValue(PcbFrameFocusedProperty); }
          set
          {
            SetValue(PcbFrameFocusedProperty, value);
            // The event fires on every assignment through this setter, even when the value stays
            // the same, as happens when the CBT hook sets true repeatedly. A binding or a direct
            // SetValue call bypasses this setter and raises nothing.
            RaiseEvent(new RoutedEventArgs(PcbFrameFocusChangedEvent, this));
          }
      }

      public ICommand TextExternalyChanging { get; private set; }
      public ICommand TextExternalyChanged { get; private set; }
      public ICommand FocusExternalyClear { get; private set; }

      private DXP.ExternalFormComponent PcbFrame { get; }

      /// <summary>
      /// Called when the value of the DataProvider property changed.
      /// </summary>
      /// <param name="d">The target object that caused the method to be invoked.</param>
      /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
      private static void OnDataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
        (d as ExpressionQueryFrameHost)?.DataProviderChanged();
      }

      /// <summary>
      /// Removes each hook whose installation returned a non-zero handle, then disposes the hosted
      /// controls. The hooks stay installed on the thread until this runs.
      /// </summary>
      public void Unload()
      {
        if (hook != IntPtr.Zero)
        {
          NativeMethods.UnhookWindowsHookEx(hook);
        }

        if(keyboardHook != IntPtr.Zero)
        {
          NativeMethods.UnhookWindowsHookEx(keyboardHook);
        }

        // The forms host inside the template is found by type and name. Either it or PcbControl
        // may be missing, hence the null-conditional calls.
        FindChildHelper.FindChild<ScrollViewerWindowsFormsHost>(this, "ScrollViewerWindowsFormsHost")?.Dispose();
        PcbControl?.Dispose();
      }

    /// <summary>
    /// Ends the form's focus state from outside. When the form is marked focused, its text is
    /// copied into ExpressionQuery and PcbFrameFocused becomes false, just as when focus leaves
    /// through the CBT hook.
    /// </summary>
    private void OnFocusExternalyClear()
    {
      if(!PcbFrameFocused)
        return;

      var externalForm = PcbFrame.GetExternalForm();
      if(externalForm != null)
      {
        ClearFocus(externalForm);
      }
    }

    /// <summary>
    /// Keyboard hook. On the first press of Enter or Escape while focus is inside the form, it
    /// commits or reverts the expression. Every path still passes the message on with
    /// CallNextHookEx, so the form also receives the key.
    /// </summary>
    private IntPtr KeyboardCallBack(
      int code,
      IntPtr wparam,
      IntPtr lparam)
    {
      // Bit 30 of lParam is the previous key state and is set for auto-repeats of a held key, so
      // each press acts once. Negative codes are passed on untouched.
      var repeatedMessage = ((long) lparam & 0x40000000) != 0;

      if (code >= 0 && !repeatedMessage)
      {
        // For this hook, wParam carries the virtual-key code, whose values match the Keys
        // enumeration.
        Keys key = (Keys)wparam.ToInt32();
        if (key == Keys.Return || key == Keys.Escape)
        {
          var externalForm = PcbFrame.GetExternalForm();
          // Both the tracked flag and the live Win32 focus must agree. The focused window has to
          // be a descendant of the form, so Enter pressed elsewhere on the thread is ignored here.
          if (PcbFrameFocused &&  IsQueryFrameFocused(externalForm.GetHandle(), NativeMethods.GetFocus()))
          {
            RT_PCB.IPCB_ExternalQueryExpressionForm queryForm = externalForm as RT_PCB.IPCB_ExternalQueryExpressionForm;
            if (queryForm == null)
            {
              return NativeMethods.CallNextHookEx(IntPtr.Zero, code, wparam, lparam);
            }
            try
            {
              // isUpdating stays set until the finally block. Assigning ExpressionQuery below
              // therefore does not make OnExpressionChanged write the same text back into the
              // form.
              isUpdating = true;

              if (key == Keys.Return)
              {
                var value = queryForm.GetState_QueryExpression();
                string currentExpression = ExpressionQuery;

                // No Submit is raised when nothing changed, and null and empty count as equal.
                // Example: with ExpressionQuery null and form text empty it returns at once; with
                // "A" and "B" it sets "B" and raises Submit.
                if(string.Equals(value, currentExpression) || string.IsNullOrEmpty(currentExpression) && string.IsNullOrEmpty(value))
                  return NativeMethods.CallNextHookEx(IntPtr.Zero, code, wparam, lparam);

                ExpressionQuery = value;

                RaiseEvent(new RoutedEventArgs(SubmitEvent));
              }
              else
              {
                // Escape writes the last committed ExpressionQuery back into the form, discarding
                // the edit, and then reports the cancel.
                queryForm?.SetState_QueryExpression(ExpressionQuery);
                RaiseEvent(new RoutedEventArgs(CancelEditEvent));
              }
            }
            finally
            {
              isUpdating = false;              
            }
          }
        }
      }

      return NativeMethods.CallNextHookEx(IntPtr.Zero, code, wparam, lparam);
    }

    /// <summary>
    /// CBT hook. On each focus change it checks whether the window gaining focus (wParam) or losing
    /// it (lParam) lies inside the form, and updates PcbFrameFocused accordingly.
    /// </summary>
    private IntPtr CallBack(
      int code,
      IntPtr wparam,
      IntPtr lparam)
    {
      var externalForm = PcbFrame.GetExternalForm();
      if(externalForm != null)
      {
        // A zero lParam means no window lost focus, and such messages are ignored.
        if(code == NativeMethods.HCBT_SETFOCUS && lparam != IntPtr.Zero)
        {
          if(IsQueryFrameFocused(externalForm.GetHandle(), wparam) || IsQueryFrameFocused(externalForm.GetHandle(), lparam))
          {
            // Focus moving to the remembered window, or to any window inside the form, marks the
            // form focused and remembers the new window.
            if(currentQueryFrameHandle == wparam || IsQueryFrameFocused(externalForm.GetHandle(), wparam))
            {
              PcbFrameFocused = true;
              currentQueryFrameHandle = wparam;
            }
            else if(PcbFrameFocused && IsQueryFrameFocused(externalForm.GetHandle(), lparam) && !IntelliSense(wparam))
            {
              // Focus is leaving the form for an outside window. If that window or one of its
              // ancestors has the popup class checked by IntelliSense, focus still counts as the
              // editor's. Otherwise the form's text is taken into ExpressionQuery and the flag is
              // cleared.
              ClearFocus(externalForm);
            }
          }
        }
      }


      return NativeMethods.CallNextHookEx(IntPtr.Zero, code, wparam, lparam);
    }

    /// <summary>
    /// Copies the form's text into ExpressionQuery when it is a query-expression form. It then
    /// clears the focus flag in every case, which raises PcbFrameFocusChanged.
    /// </summary>
    private void ClearFocus(RT_ClientServerInterface.IExternalForm externalForm)
    {
      RT_PCB.IPCB_ExternalQueryExpressionForm queryForm = externalForm as RT_PCB.IPCB_ExternalQueryExpressionForm;
      if(queryForm != null)
      {
        SetExpressionQueryByFormData(queryForm);
      }
      PcbFrameFocused = false;
    }

    /// <summary>
    /// Walks from the given window up through its ancestors, starting with the window itself. It
    /// returns true at the first window whose class name matches the fixed popup name, ignoring
    /// case, and false once no parent remains.
    /// </summary>
    private bool IntelliSense(IntPtr wparam)
    {
      IntPtr tmpWindow = wparam;
      StringBuilder windowClassName = new StringBuilder(256);

      while(tmpWindow != IntPtr.Zero)
      {
        if (NativeMethods.GetClassName(tmpWindow, windowClassName, windowClassName.Capacity) != 0 && string.Equals(windowClassName.ToString(), "TMelnotroEasyPopupWindow", StringComparison.InvariantCultureIgnoreCase))
          return true;

        tmpWindow = NativeMethods.GetParent(tmpWindow);
      }
      return false;
    }

    /// <summary>
    /// Moves keyboard focus into the form, but only for the host whose Tag equals the command
    /// parameter.
    /// </summary>
    private void OnTextExternalyChanged(string parameter)
    {
        if (Equals(Tag, parameter))
        {
            PcbFrame.GetExternalForm()?.SetFocus();
        }
    }

    /// <summary>
    /// Takes the form's current text into ExpressionQuery for the host whose Tag matches the
    /// parameter, without changing focus.
    /// </summary>
    private void OnTextExternalyChanging(string parameter)
    {
        if (Equals(Tag, parameter))
        {
          RT_PCB.IPCB_ExternalQueryExpressionForm queryForm = PcbFrame.GetExternalForm() as RT_PCB.IPCB_ExternalQueryExpressionForm;
            if(queryForm != null)
            {
              SetExpressionQueryByFormData(queryForm);
            }
        }
    }

    /// <summary>
    /// isUpdating blocks the echo back into the form and is cleared in finally, even if the form
    /// call throws.
    /// </summary>
    private void SetExpressionQueryByFormData(RT_PCB.IPCB_ExternalQueryExpressionForm queryForm)
    {
      try
      {
        isUpdating = true;
        var expression = queryForm.GetState_QueryExpression();

        if(!string.Equals(expression, ExpressionQuery))
        {
          // Values that differ only as null versus empty are not assigned, so they raise no
          // property change. Example: ExpressionQuery null and form text empty sets nothing.
          if(!string.IsNullOrEmpty(ExpressionQuery) || !string.IsNullOrEmpty(expression))
          {
            ExpressionQuery = expression;
          }
        }
      }
      finally
      {
        isUpdating = false;
      }
    }

    /// <summary>
    /// Counts only strict descendants, because the walk starts from the window's parent. Example:
    /// for edit box, then panel, then form, it returns true on the second GetParent call; the
    /// form's own handle returns false.
    /// </summary>
    private bool IsQueryFrameFocused(IntPtr externalFormHandle, IntPtr lparam)
    {
      IntPtr parentHandle = lparam;
      while(parentHandle != IntPtr.Zero)
      {
        parentHandle = NativeMethods.GetParent(parentHandle);
        if(parentHandle == externalFormHandle)
        {
          return true;
        }
      }
  
      return false;
    }

    /// <summary>
    /// The server module is looked up by name on every access. ExternalRuleHost is null when that
    /// module does not implement the rule-host interface.
    /// </summary>
    private RT_ClientServerInterface.IServerModule PcbServerModule => DXP.GlobalVars.Client.GetServerModuleByName("PCB");
    private RT_PCB.IPCB_ExternalRuleHost ExternalRuleHost => PcbServerModule as RT_PCB.IPCB_ExternalRuleHost;

    /// <summary>
    /// Runs when DataProvider changes and once from the constructor. With a provider, it fetches a
    /// query form for DataSource cast to a board, which is null if it is not one, and installs it.
    /// It then replays ExpressionQuery and IsReadOnly, which may have been set before the form
    /// existed. A null provider leaves the current form in place.
    /// </summary>
    private void DataProviderChanged()
    {
      if(DataProvider != null)
      {
        var externalForm = ExternalRuleHost.GetRuleQueryExpressionForm(DataProvider.DataSource as RT_PCB.IPCB_Board);              
        
        PcbFrame.SetExternalForm(externalForm);
        SetExpressionQuery(ExpressionQuery);
        SetReadOnly(IsReadOnly);
      }
    }


    private void SetExpressionQuery(string expression)
    {
      // While set, the value was just read from the form, so writing it back is skipped.
      if(isUpdating)
        return;

      RT_PCB.IPCB_ExternalQueryExpressionForm queryForm = PcbFrame.GetExternalForm() as RT_PCB.IPCB_ExternalQueryExpressionForm;
        queryForm?.SetState_QueryExpression(expression);
    }
    private void SetReadOnly(bool readOnly)
    {
      RT_PCB.IPCB_ExternalQueryExpressionForm queryForm = PcbFrame.GetExternalForm() as RT_PCB.IPCB_ExternalQueryExpressionForm;
      queryForm?.SetState_ReadOnly(readOnly);
    }

    /// <summary>
    /// Publishes the embedding component's handle through the read-only PcbFrameHandle each time
    /// the template is applied; this is the only place it is set.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        PcbFrameHandle = PcbFrame.Handle;
    }

    /// <summary>
    /// Like OnFocusExternalyClear but without the focus check. Whenever a form exists, it pulls the
    /// form's text and clears PcbFrameFocused.
    /// </summary>
    public void ResetFocusState()
    {
      var externalForm = PcbFrame.GetExternalForm();
      if(externalForm != null)
      {
        ClearFocus(externalForm);
      }
    }
    /// <summary>
    /// Hook for messages
    /// </summary>
    private IntPtr hook;

    /// <summary>
    /// Hook for messages
    /// </summary>
    private IntPtr keyboardHook;

    /// <summary>
    /// True only while the host itself copies the form's text into ExpressionQuery.
    /// SetExpressionQuery reads it to avoid writing that value back.
    /// </summary>
    private bool isUpdating;

    /// <summary>
    /// Handle of PCB frame if focused and not event is raised
    /// </summary>
    private IntPtr currentQueryFrameHandle = IntPtr.Zero;
    /// <summary>
    /// Callback for hook
    /// </summary>
    private readonly NativeMethods.HookProc callback;

    /// <summary>
    /// Callback for keyboard key hook
    /// </summary>
    private readonly NativeMethods.HookProc keyboardCallBack;
  }
}
