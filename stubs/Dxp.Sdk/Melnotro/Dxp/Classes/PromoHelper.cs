// Stand-in for the host SDK's Melnotro.Dxp.Classes.PromoHelper: the product's promotion service is not reached here, so
// loading a promotion ends at once with an error and no image.
using System;

namespace Melnotro.Dxp.Classes
{
    public class PromoHelper
    {
        public static PromoHelper Instance { get; } = new PromoHelper();

        public event EventHandler MaoSuccessPromoLoadingFinished;

        public bool IsPromoOnlineProjectBenefitsAllowed => false;

        public bool IsMaoSuccessPromoLoaded { get; private set; }

        public bool IsMaoSuccessPromoLoading => false;

        public bool IsMaoSuccessPromoLoadingError { get; private set; }

        public string GetMaoSuccessPromoPath() => string.Empty;

        public void LoadMaoSuccessPromo()
        {
            IsMaoSuccessPromoLoadingError = true;
            MaoSuccessPromoLoadingFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
