/*
 * Lazily reads two side-bar sizes from the current UI theme and caches them scaled by the DPI
 * factor, so factor 2 and a theme size of 3 give 6. The first getter call does the work with its
 * helper, and later calls with any helper return the cached values.
 */
using DXP;
using RT_SchDataModel;
using RT_UIThemes;
using DxpThemeManager = DXP.DxpThemeManager;

namespace Melnotro.Har.Base
{
	public static class UiElementResources
	{
		private static bool isInitialized;
		private static int barExtra;
		private static int dropShift;

		private static void Initialize(IHarnessCoreHelper harnessHelper)
		{
			if (isInitialized)
			{
				return;
			}

			// The flag is set before reading, so a missing theme or size leaves the value at 0 and
			// is never retried.
			isInitialized = true;

			barExtra = 0;
			dropShift = 0;
			IUITheme currentTheme = DxpThemeManager.ThemeManager.CurrentUITheme();
			if (currentTheme == null)
			{
				return;
			}

			int dpiFactor = harnessHelper.GetDpiScalingFactor();

			if (currentTheme.GetElementSize("SideBar.BarExtra", string.Empty, out int barExtraSize))
			{
				barExtra = dpiFactor * barExtraSize;
			}

			if (currentTheme.GetElementSize("SideBar.DropShift", string.Empty, out int dropShiftSize))
			{
				dropShift = dpiFactor * dropShiftSize;
			}
		}

		public static int GetBarExtra(IHarnessCoreHelper harnessHelper)
		{
			Initialize(harnessHelper);
			return barExtra;
		}

		public static int GetDropShift(IHarnessCoreHelper harnessHelper)
		{
			Initialize(harnessHelper);
			return dropShift;
		}
	}
}
