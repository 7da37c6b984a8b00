/*
 * Base trait that describes a health check to the PCB host: whether it is active, navigable or
 * fixable, how its records are shown, and how to create it. The constructor stores the product
 * features and the board. It throws if the features are missing or the board is not live. Whether
 * a check is active depends on the product's health-check monitor mode combined with
 * IsDebugModeOnly. Navigation is off by default, with an empty NavigateTo.
 * CanNavigateToPcbNavigator is a helper for derived traits that opens the navigator panel.
 */
using DXP;
using PCBInterfaces;
using RT_ClientServerInterface;
using RT_PCB;
using System;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckTraitBase : IHealthCheckTypeTrait, RT_PCB.IPCB_HealthCheckTypeTrait
    {
        private readonly RT_ProductFeatureInterfaces.IProductFeatures productFeatures;
        protected readonly IPCB_Board Board;

        /// <summary>
        /// Finds the server document by the board's file name, then its "PCBNavigator" view. When
        /// the view exists, the panel is made visible if hidden and true is returned; otherwise
        /// navigable is null and the result is false.
        /// </summary>
        protected static bool CanNavigateToPcbNavigator(IPCB_Board2 currentBoard, out IPCBNavigatable navigable)
        {
            IServerDocument doc = GlobalVars.Client.GetDocumentByPath(currentBoard.GetState_FileName());
            navigable = doc?.GetViewByName("PCBNavigator") as IPCBNavigatable;

            if (navigable != null)
            {
                if(!GlobalVars.Client.GetGUIManager().IsPanelVisibleInCurrentForm("PCBNavigator"))
                {
                    GlobalVars.Client.GetGUIManager().SetPanelVisibleInCurrentForm("PCBNavigator", true);
                }

                return true;
            }

            return false;
        }

        public HealthCheckTraitBase(RT_ProductFeatureInterfaces.IProductFeatures argProductFeatures, RT_PCB.IPCB_Board argBoard)
        {
            this.productFeatures = argProductFeatures;
            this.Board = argBoard;

            if (this.productFeatures == null)
            {
                throw new ArgumentNullException("productFeatures");
            }

            // Liveness is tested after assignment, so a null board, or one whose native address is
            // zero, throws ArgumentException.
            if (!IsBoardAlive())
            {
                throw new ArgumentException("Board");
            }
        }

        public virtual IHealthCheck Create()
        {
            throw new NotImplementedException();
        }

        public virtual string GetHealthCheckDescription()
        {
            throw new NotImplementedException();
        }

        public virtual RT_PCB.IPCB_HealthCheckRecordRepresentation GetHealthCheckRecordRepresentation(RT_PCB.IPCB_HealthCheckRecord argHealthCheckRecord)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsDebugModeOnly()
        {
            return false;
        }

        public bool IsHealthCheckActive()
        {
            // The mode is read on every call, so a change in the product's mode applies without
            // recreating the trait.
            RT_ProductFeatures.Types.THealthCheckMonitor_Mode mode = this.productFeatures.GetPCBFeatures().HealthCheckMonitor();

            if (mode == RT_ProductFeatures.Types.THealthCheckMonitor_Mode.eHealthCheckMonitor_Inactive)
            {
                return false;
            }

            // Example: Mature mode with IsDebugModeOnly true gives false, while Mature with false
            // gives true. Any mode other than Inactive otherwise leaves the check active.
            if (mode == RT_ProductFeatures.Types.THealthCheckMonitor_Mode.eHealthCheckMonitor_Mature && this.IsDebugModeOnly())
            {
                return false;
            }

            return true;
        }

        public virtual bool IsNavigatable()
        {
            return false;
        }

        public virtual bool IsFixable()
        {
            return false;
        }

        public virtual void NavigateTo(RT_PCB.IPCB_HealthCheckRecord argRecord, int argPos)
        {
        }

        protected bool IsBoardAlive()
        {
            // Both a null board and a zero native address count as not alive.
            if (this.Board == null || this.Board.I_ObjectAddress() == IntPtr.Zero)
            {
                return false;
            }

            return true;
        }
    }
}
