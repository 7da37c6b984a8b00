/*
 * Wraps another view notifier and forwards each notification to it through a context switcher
 * built for the main thread. The wrapped notifier comes from a provider function that runs only
 * when a forwarded call first reads it through Lazy, so building this object does not create it.
 * Begin and end update calls are counted so that only the outermost pair is forwarded. Passing a
 * null document to SetOwner, or calling Dispose, releases the wrapped notifier, after which Notify
 * forwards nothing.
 */
using Melnotro.Edp.Classes.Utils;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Preferences;
using Basic;
using RT_InteractiveProcess;
using RT_SafeInterfaceList;
using RT_SchDataModel;
using SCHInterfaces;
using System;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class ViewNotifier : IViewNotifier, IDisposable
    {
        /// <summary>
        /// Built for ExecutionContext.MainThread; SetOwner is the only place that changes its
        /// context, and it puts the old one back.
        /// </summary>
        private readonly ContextSwitcher contextSwitcher;
        /// <summary>
        /// Set to null by Dispose; Notify checks it to drop calls after release.
        /// </summary>
        private Lazy<IViewNotifier> viewNotifier;

        /// <summary>
        /// Depth of Notify_BeginUpdate calls still waiting for their matching end.
        /// </summary>
        private int inUpdate;


        public ViewNotifier(Func<IViewNotifier> provider)
        {
            contextSwitcher = new ContextSwitcher(ExecutionContext.MainThread);
            viewNotifier = new Lazy<IViewNotifier>(provider);
        }

        /// <summary>
        /// Reading viewNotifier.Value inside the switched call is what runs the provider on first
        /// use, so the provider runs wherever the switcher executes the action.
        /// </summary>
        protected void Notify(Action<IViewNotifier> action)
        {
            if (viewNotifier != null)
            {
                contextSwitcher.Invoke(() =>
                {
                    action(viewNotifier.Value);
                });
            }
        }

        protected void Notify(Action<ILibraryViewNotifier> action)
        {
            if (viewNotifier != null)
            {
                contextSwitcher.Invoke(() =>
                {
                    // The as cast hands null to action when the wrapped notifier is not an
                    // ILibraryViewNotifier.
                    action(viewNotifier.Value as ILibraryViewNotifier);
                });
            }
        }

        public void Notify_BeginUpdate()
        {
            // Only the step from 0 to 1 is forwarded; e.g. three nested begins send one begin.
            if (++inUpdate == 1)
            {
                Notify(n => n.Notify_BeginUpdate());
            }
        }

        public void Notify_EndUpdate()
        {
            // Forwarded when the count drops to 0, and also when an end arrives with no open
            // begin, where the count stays at 0 rather than going negative; after three begins
            // only the third end is sent.
            if (inUpdate == 0 || --inUpdate == 0)
            {
                Notify(n => n.Notify_EndUpdate());
            }
        }

        public void Notify_ZoomRedraw()
        {
            Notify(n => n.Notify_ZoomRedraw());
        }

        public void Notify_FullUpdate()
        {
            Notify(n => n.Notify_FullUpdate());
        }

        public void Notify_FilterChanging()
        {
            Notify(n => n.Notify_FilterChanging());
        }

        public void Notify_Export_ToScreen_Show(IGraphicalObject argGrafObject, Rt_Schematic.TDrawQuality argDrawQuality, bool argllowHandles, bool argllowGuideLines)
        {
            Notify(n => n.Notify_Export_ToScreen_Show(argGrafObject, argDrawQuality, argllowHandles, argllowGuideLines));
        }

        public void Notify_AddGrafObject(IGraphicalObject argGrafObject)
        {
            Notify(n => n.Notify_AddGrafObject(argGrafObject));
        }

        public void Notify_DeleteGrafObject(IGraphicalObject argGrafObject)
        {
            Notify(n => n.Notify_DeleteGrafObject(argGrafObject));
        }

        public void Notify_ZoomOnBoundingRectangle(IGraphicalObject argGrafObject)
        {
            Notify(n => n.Notify_ZoomOnBoundingRectangle(argGrafObject));
        }

        public void Notify_RedrawGrafObject(IGraphicalObject argGrafObject)
        {
            Notify(n => n.Notify_RedrawGrafObject(argGrafObject));
        }

        public void Notify_Update_ForGrafObject(IGraphicalObject argGrafObject)
        {
            Notify(n => n.Notify_Update_ForGrafObject(argGrafObject));
        }

        public void Notify_SelectionChanged(IGraphicalObject argGrafObject)
        {
            Notify(n => n.Notify_SelectionChanged(argGrafObject));
        }

        public void Notify_SetStateVirtualWorld(TCoordRect argCoordRect)
        {
            Notify(n => n.Notify_SetStateVirtualWorld(argCoordRect));
        }

        public void Notify_ZoomOnRectangle(TCoordRect argCoordRect)
        {
            Notify(n => n.Notify_ZoomOnRectangle(argCoordRect));
        }

        public void Notify_ZoomOnCursor(TCoordRect argCoordRect)
        {
            Notify(n => n.Notify_ZoomOnCursor(argCoordRect));
        }

        public void Notify_InvalidateRectangle(TCoordRect argCoordRect)
        {
            Notify(n => n.Notify_InvalidateRectangle(argCoordRect));
        }

        public void Notify_BatchFastCrossSelectBegin()
        {
            Notify(n => n.Notify_BatchFastCrossSelectBegin());
        }

        public void Notify_BatchFastCrossSelectEnd()
        {
            Notify(n => n.Notify_BatchFastCrossSelectEnd());
        }

        public void Notify_SysBatchFastCrossSelectBegin()
        {
            Notify(n => n.Notify_SysBatchFastCrossSelectBegin());
        }

        public void Notify_SysBatchFastCrossSelectEnd()
        {
            Notify(n => n.Notify_SysBatchFastCrossSelectEnd());
        }

        public void Notify_PinChange()
        {
            Notify(n => n.Notify_PinChange());
        }

        public void Notify_YieldToView()
        {
            Notify(n => n.Notify_YieldToView());
        }

        public void LockNotifications()
        {
            Notify(n => n.LockNotifications());
        }

        public void UnLockNotifications()
        {
            Notify(n => n.UnLockNotifications());
        }

        public void InteractiveProcessBegin(TInteractiveProcessType argInteractiveProcessType, object argWorkingObject)
        {
            Notify(n => n.InteractiveProcessBegin(argInteractiveProcessType, argWorkingObject));
        }

        public void InteractiveProcessEnd(TInteractiveProcessType argInteractiveProcessType, object argWorkingObject)
        {
            Notify(n => n.InteractiveProcessEnd(argInteractiveProcessType, argWorkingObject));
        }

        public void Notify_UnitsChanged()
        {
            Notify(n => n.Notify_UnitsChanged());
        }

        public void Notify_SchLibraryCurrentPartChanged()
        {
            Notify(n => n.Notify_SchLibraryCurrentPartChanged());
        }

        public void PointerProcessBegin()
        {
            Notify(n => n.PointerProcessBegin());
        }

        public void PointerProcessEnd()
        {
            Notify(n => n.PointerProcessEnd());
        }

        public void Notify_ScopeChanged()
        {
            Notify(n => n.Notify_ScopeChanged());
        }

        public void DraggingBegin()
        {
            Notify(n => n.DraggingBegin());
        }

        public void DraggingEnd()
        {
            Notify(n => n.DraggingEnd());
        }

        public void Notify_BatchUpdateBegin()
        {
            Notify(n => n.Notify_BatchUpdateBegin());
        }

        public void Notify_BatchUpdateEnd()
        {
            Notify(n => n.Notify_BatchUpdateEnd());
        }

        public void Notify_InteractiveProcess(TInteractiveProcessType argInteractiveProcessType, int argNotificationCode)
        {
            Notify(n => n.Notify_InteractiveProcess(argInteractiveProcessType, argNotificationCode));
        }

        public void Notify_ShowObjectsProperties(object argData, string argViewProperties)
        {
            Notify(n => n.Notify_ShowObjectsProperties(argData, argViewProperties));
        }

        public void SetOwner(RT_ClientServerInterface.IServerDocument argServerDocument)
        {
            // A null document releases the wrapped notifier through Dispose rather than forwarding
            // the call.
            if (argServerDocument == null)
            {
                Dispose();
                return;
            }

            var o = contextSwitcher.Context;
            // This one call runs in the DataModel context rather than the main thread; the
            // previous context is restored right after.
            contextSwitcher.Context = ExecutionContext.DataModel;
            Notify(n => n.SetOwner(argServerDocument));
            contextSwitcher.Context = o;
        }

        #region IDisposable

        public void Dispose()
        {

            // If the provider never ran there is nothing to free, so the Lazy is just dropped.
            if (viewNotifier != null && viewNotifier.IsValueCreated)
            {
                var v = viewNotifier.Value;
                // Cleared before the wrapper is freed, so Notify calls that check the field from
                // then on forward nothing.
                viewNotifier = null;
                // Frees the helper's wrapper first, then releases the COM reference.
                SchDataModel.Instance.Helper.FreeWrapper(v);
                ComObjectReleaser.ReleaseComObject(v);
            }

            viewNotifier = null;
        }

        #endregion
    }
}
