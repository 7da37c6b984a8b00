/*
 * Presents a linked component together with its vault state: revision status and its description,
 * lifecycle state and colour, and whether the component is managed or unavailable. The object
 * constructor starts an asynchronous load that fills those properties and raises change events for
 * them when it ends. The string constructor starts no load, so those properties keep their
 * defaults. UpdateToVaultItemRevision moves the object to the latest revision of its item and
 * starts the same load again.
 */
using System;
using System.Threading;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces;
using PCBMedia;
using Rt_EDMS;
using Rt_SystemDesign;
using VaultItemRevisionStatus = Melnotro.Edp.Interfaces.VaultItemRevisionStatus;


namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdLinkedComponentWrapper : BaseExtrernalInterfaceWrapper, ISdLinkedComponent
   {
      private VaultItemService VaultItemService { get; } = new VaultItemService();
      public SdLinkedComponentWrapper(object wrappedObject) : base(wrappedObject)
      {
         ReloadData();
      }

      public SdLinkedComponentWrapper(string emptyValue) : base(emptyValue)
      {
         
      }

      protected new ILinkedComponentDrawingObject ParentObject => WrappedObject as ILinkedComponentDrawingObject;

      public int Id => ParentObject?.GetPartId() ?? 0;

      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Part));
         NotifyPropertyChanged(nameof(RevisionStatus));
         NotifyPropertyChanged(nameof(IsUnavailable));
         NotifyPropertyChanged(nameof(LifecycleState));
         NotifyPropertyChanged(nameof(RevisionStatusDescription));
         NotifyPropertyChanged(nameof(LifecycleColor));
      }

      public string Part => ParentObject?.GetPart();

      public VaultItemRevisionStatus RevisionStatus { get; private set; }

      /// <summary>
      /// Managed means the object carries a non-empty item GUID. With no ParentObject the GUID is
      /// null, so the wrapper counts as unmanaged.
      /// </summary>
      public bool IsManaged => string.IsNullOrEmpty(ParentObject?.GetItemGuid()) == false;

      public bool IsUnavailable { get; private set; }

      public string LifecycleState { get; private set; }

      public string RevisionStatusDescription { get; private set; }

      public Color LifecycleColor{get; private set; }
      

      protected void ReloadData()
      {
         // The load is not awaited, so the constructor returns before the status properties are
         // filled. They are announced later from the load's finally block.
         LoadDataAsync();
      }

      /// <summary>
      /// Returns true only when a different latest revision was found and written back. It returns
      /// false when no revision GUID is set, the vault can't be resolved, no latest revision
      /// exists, or the current revision already is the latest. A true result comes back before the
      /// reload has finished.
      /// </summary>
      public bool UpdateToVaultItemRevision()
      {
         var vaultItemService = new VaultItemService();
         if (ParentObject?.GetRevisionGuid() != null)
         {
            if (VaultUtils.TryGetVaultByGuid(ParentObject?.GetVaultGuid(), out IEDMS_Vault vault, out string message))
            {
               IULB_ItemRevision latestRevision = vaultItemService.GetLatestRevisionByItemGuid(ParentObject?.GetVaultGuid(), ParentObject?.GetItemGuid());
               if (latestRevision is not {})
               {
                  return false;
               }
               if (string.Equals(ParentObject?.GetRevisionGuid(), latestRevision.GetGUID()) == false)
               {
                  ParentObject?.SetRevisionGuid(latestRevision.GetGUID());
                  // Passes the resolved vault so the load skips looking it up again.
                  LoadDataAsync(vault);
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Sets the status properties in order of precedence. A managed object lacking a vault or
      /// revision GUID is unavailable, and an unmanaged one shows "[Not Managed]". Otherwise the
      /// revision is fetched and described, and any exception marks it "Unavailable". The finally
      /// block raises the change events on every exit, early returns included.
      /// </summary>
      private async void LoadDataAsync(IEDMS_Vault vault = null,CancellationToken cancellationToken = new ())
      {
         // Cleared first so an earlier unavailable result doesn't carry over. The branches below
         // set it again where needed.
         IsUnavailable = false;
         try
         {
            if (string.IsNullOrEmpty(ParentObject?.GetVaultGuid()) || string.IsNullOrEmpty(ParentObject?.GetRevisionGuid()))
            {
               if (IsManaged)
               {
                  IsUnavailable = true;
                  RevisionStatusDescription = string.Empty;
                  RevisionStatus = VaultItemRevisionStatus.eNA;
                  LifecycleState = string.Empty;
                  LifecycleColor = Colors.Black;
                  return;
               }
            }

            // Also reached when a GUID is missing but the object is unmanaged, so such an object
            // shows as not managed.
            if (IsManaged == false)
            {
               IsUnavailable = false;
               RevisionStatusDescription = string.Empty;
               RevisionStatus = VaultItemRevisionStatus.eNA;
               LifecycleState = "[Not Managed]";
               LifecycleColor = Colors.Black;
               return;
            }

            try
            {
               vault ??= VaultItemService.GetVaultByGuid(ParentObject?.GetVaultGuid());
               if (vault == null)
               {
                  // Stops here without a vault. The status fields keep their earlier values,
                  // though the finally block still notifies.
                  return;
               }

               var itemRevision =
                  await VaultItemService.GetItemRevisionByGuidAsync(ParentObject?.GetVaultGuid(),
                     ParentObject?.GetRevisionGuid());
               if (itemRevision != null)
               {
                  if (cancellationToken.IsCancellationRequested)
                  {
                     return;
                  }
                  
                  UserInfo userInfo = EDP.Utils.GetDXPServerManager()?.GetUserInfo();
                  bool afsLicenced = userInfo?.FeatureAllowed(@"Melnotro_AFS_Lifecycle") == true;
                  // Lifecycle state and colour are set only when the named feature is allowed for
                  // the current user. Otherwise they keep their earlier values.
                  if (afsLicenced)
                  {
                     if (itemRevision.GetIsActive() == false)
                     {
                        IsUnavailable = true;
                        RevisionStatus = VaultItemRevisionStatus.eNA;
                        RevisionStatusDescription = string.Empty;
                        LifecycleState = "Deleted";
                        LifecycleColor = Colors.Red;
                        return;
                     }

                     var lifeCycleState = vault.LifeCycleStateByGUID(itemRevision.GetLifeCycleStateGUID());
                     if (lifeCycleState is not null)
                     {
                        // The colour text is parsed as hexadecimal, so for example "FF" becomes
                        // 255, and the result is then converted by PcbColorToColor.
                        LifecycleColor = PcbColorToColor(int.Parse(lifeCycleState.GetTextColor(),
                           System.Globalization.NumberStyles.HexNumber));
                        LifecycleState = lifeCycleState.GetHRID();
                     }
                  }


                  var revisionStatus =
                     await VaultItemService.GetItemRevisionStatusAsync(ParentObject?.GetVaultGuid(), itemRevision);
                  RevisionStatus = revisionStatus;
                  RevisionStatusDescription =
                     VaultItemRevisionStatusUtils.RevisionStatusToString(RevisionStatus);
               }
            }
            catch
            {
               IsUnavailable = true;
               RevisionStatusDescription = "Unavailable";
               RevisionStatus = VaultItemRevisionStatus.eNA;
               LifecycleState = string.Empty;
               LifecycleColor = Colors.Black;
               return;
            }
         }
         finally
         {
            NotifyPropertiesChanged();
         }
      }

      /// <summary>
      /// Reads the integer as ARGB and builds the colour with its blue and red bytes swapped. For
      /// example, 0x0000FF gives B = 255, which becomes red 255, so the result is pure red.
      /// </summary>
      private Color PcbColorToColor(int pcbColor)
      {
         var argbColor = System.Drawing.Color.FromArgb(pcbColor);
         return Color.FromRgb(argbColor.B,argbColor.G,argbColor.R);
      }
   }
}
