/*
 * Binding converter that turns a TLConfig into an application resource, chosen by a string key
 * that describes the line's dielectric build-up. GetImageKey reduces the config to a few counts:
 * coating and non-coating dielectrics above and below the traces, dielectrics between broadside
 * traces, and coplanar dielectrics between traces. It then walks a decision tree on the
 * differential flag, the presence of TopRef and the traces' AtTop flags to reach a fixed key. Any
 * config the tree does not cover gets a null key, which Convert replaces with
 * "Unsupported_line_structure".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

using Melnotro.ImpedanceCalculator;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Converters
{
    public class TLImageConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// A null value, or one that is not a TLConfig, skips GetImageKey and goes straight to the
        /// fallback key.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tlconfig = value as TLConfig;
            var resourceKey = tlconfig != null ? GetImageKey(tlconfig) : null;

            if (string.IsNullOrEmpty(resourceKey))
                resourceKey = "Unsupported_line_structure";

            // Application.Current must be set. FindResource throws when the chosen key is not
            // defined; a missing image resource does not fall back to the unsupported key.
            var appResource = Application.Current.FindResource(resourceKey);
            return appResource;
        }

        /// <summary>
        /// Only one-way conversion is supported; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null for every build-up without a matching key. A config with no BottomRef is
        /// rejected before any counting.
        /// </summary>
        private string GetImageKey(TLConfig tlconfig)
        {
            if (tlconfig.BottomRef == null)
                return null;

            // The dielectrics above the traces are split by IsCoating: non-coating ones go into
            // aboveAirGapCount and coating ones into aboveCoatingCount. The below counts follow
            // the same split.
            var aboveAirGapCount = tlconfig.DielectricsAbove.Count(x => !x.IsCoating);
            var aboveCoatingCount = tlconfig.DielectricsAbove.Count(x => x.IsCoating);
            var belowAirGapCount = tlconfig.DielectricsBelow.Count(x => !x.IsCoating);
            var belowCoatingCount = tlconfig.DielectricsBelow.Count(x => x.IsCoating);
            // Broadside dielectrics are counted only when the config is broadside-coupled
            // differential; otherwise the count is 0.
            var broadsideLayerCount = tlconfig.IsBroadsideCoupledDifferential ? tlconfig.GetDielectricsBetweenSignalTraceLayer().Count() : 0;
            // A null coplanar array counts as zero gaps.
            var coplanarGapCount = tlconfig.CoplanarDielectricsBetweenTraces == null ? 0 : tlconfig.CoplanarDielectricsBetweenTraces.Length;
            // After this, a gate returns null unless all of these hold: at most two of each kind
            // above, never both kinds above at once, one or two non-coating and no coating
            // dielectrics below, and at most two coplanar gaps. For example, one coating and one
            // non-coating dielectric above fails the gate.
            bool singleEnded = !tlconfig.IsDifferential;

            //Max 2E coating and 2A air only
            if (aboveAirGapCount > 2 || aboveCoatingCount > 2 || (aboveAirGapCount > 0 && aboveCoatingCount > 0) || belowAirGapCount < 1 || belowAirGapCount > 2 || belowCoatingCount > 0 || coplanarGapCount > 2)
                return null;

            //Single ended
            if (singleEnded)
            {
                // Single-ended lines allow neither broadside nor coplanar dielectrics.
                if (broadsideLayerCount > 0 || coplanarGapCount > 0)
                    return null;

                // Only the first signal trace is read, so at least one trace must exist.
                if (tlconfig.TopRef == null)
                {
                    if (tlconfig.SignalTraces[0].AtTop)
                    {
                        // The gate leaves exactly ten count combinations here: one or two below,
                        // times nothing, one or two coatings, or one or two non-coating above.
                        // Each has its own key, so every config reaching this branch gets one; two
                        // below and one coating above gives "CoatedMicrostrip_2B".
                        if(belowAirGapCount == 1 && aboveAirGapCount == 0 && aboveCoatingCount == 0)
                            return "Surface_Microstrip_1B";
                        else if(belowAirGapCount==2 && aboveAirGapCount==0 && aboveCoatingCount==0)
                            return "Surface_Microstrip_2B";
                        else if(belowAirGapCount==1 && aboveAirGapCount==0 && aboveCoatingCount==1)
                            return "CoatedMicrostrip_1B";
                        else if(belowAirGapCount==2 && aboveAirGapCount==0 && aboveCoatingCount==1)
                            return "CoatedMicrostrip_2B";
                        else if(belowAirGapCount==1 && aboveAirGapCount==0 && aboveCoatingCount==2)
                            return "Dual_CoatedMicrostrip_1B";
                        else if(belowAirGapCount==2 && aboveAirGapCount==0 && aboveCoatingCount==2)
                            return "Dual_CoatedMicrostrip_2B";
                        else if(belowAirGapCount==1 && aboveAirGapCount==1 && aboveCoatingCount==0)
                            return "Embedded_Microstrip_1B1A";
                        else if(belowAirGapCount==1 && aboveAirGapCount==2 && aboveCoatingCount==0)
                            return "Embedded_Microstrip_1B2A";
                        else if(belowAirGapCount==2 && aboveAirGapCount==1 && aboveCoatingCount==0)
                            return "Embedded_Microstrip_2B1A";
                        else if(belowAirGapCount==2 && aboveAirGapCount==2 && aboveCoatingCount==0)
                            return "Embedded_Microstrip_2B2A";
                    }
                    else
                    {
                        // With the trace not at the top, only one below with one or two
                        // non-coating above matches. Anything else, such as two below, falls
                        // through to null.
                        if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                            return "Embedded_Microstrip_1E1B1A";
                        else if (belowAirGapCount == 1 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                            return "Embedded_Microstrip_1E1B2A";
                    }
                }
                else
                {
                    // With a TopRef only a trace at the top is handled, and it needs one or two
                    // non-coating dielectrics above and no coating. For example, one coating above
                    // returns null.
                    if (tlconfig.SignalTraces[0].AtTop)
                    {
                        if(belowAirGapCount==1 && aboveAirGapCount==1 && aboveCoatingCount==0)
                            return "Offset_Stripline_1B1A";
                        else if(belowAirGapCount==1 && aboveAirGapCount==2 && aboveCoatingCount==0)
                            return "Offset_Stripline_1B2A";
                        else if(belowAirGapCount==2 && aboveAirGapCount==1 && aboveCoatingCount==0)
                            return "Offset_Stripline_2B1A";
                        else if(belowAirGapCount==2 && aboveAirGapCount==2 && aboveCoatingCount==0)
                            return "Offset_Stripline_2B2A";
                    }
                }
            }
            //Differential
            else
            {
                // Without a TopRef, any broadside dielectric rejects the pair.
                if (tlconfig.TopRef == null)
                {
                    if (broadsideLayerCount > 0)
                        return null;

                    // Both traces are indexed, so differential configs need at least two. A pair
                    // with one trace at the top and one not matches neither branch and returns
                    // null.
                    if (tlconfig.SignalTraces[0].AtTop && tlconfig.SignalTraces[1].AtTop)
                    {
                        // With no coplanar gap, the same ten combinations as the single-ended top
                        // case each map to an Edge_Coupled key.
                        if (coplanarGapCount == 0)
                        {
                            if (belowAirGapCount == 1 && aboveAirGapCount == 0 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Surface_Microstrip_1B";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 0 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Surface_Microstrip_2B";
                            else if (belowAirGapCount == 1 && aboveAirGapCount == 0 && aboveCoatingCount == 1)
                                return "Edge_Coupled_Coated_Microstrip_1B";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 0 && aboveCoatingCount == 1)
                                return "Edge_Coupled_Coated_Microstrip_2B";
                            else if (belowAirGapCount == 1 && aboveAirGapCount == 0 && aboveCoatingCount == 2)
                                return "Edge_Coupled_Dual_Coated_Microstrip_1B";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 0 && aboveCoatingCount == 2)
                                return "Edge_Coupled_Dual_Coated_Microstrip_2B";
                            else if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_1B1A";
                            else if (belowAirGapCount == 1 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_1B2A";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_2B1A";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_2B2A";
                        }
                        else if (coplanarGapCount == 1)
                        {
                            // One coplanar gap allows only non-coating dielectrics above. Two gaps
                            // pass the gate but match no branch here and return null.
                            if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_1B1A1R";
                            else if (belowAirGapCount == 1 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_1B2A1R";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_2B1A1R";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                return "Edge_Coupled_Embedded_Microstrip_2B2A1R";
                        }
                    }
                    else if (!tlconfig.SignalTraces[0].AtTop && !tlconfig.SignalTraces[1].AtTop)
                    {
                        // When neither trace is at the top, any coplanar gap rejects the pair.
                        if (coplanarGapCount > 0)
                            return null;

                        if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                            return "Edge_Coupled_Embedded_Microstrip_1E1B1A";
                        else if (belowAirGapCount == 1 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                            return "Edge_Coupled_Embedded_Microstrip_1E1B2A";
                    }
                }
                else
                {
                    // With a TopRef the broadside count picks the layout. Counts above 1 match
                    // neither branch and return null.
                    if (broadsideLayerCount == 0)
                    {
                        if (tlconfig.SignalTraces[0].AtTop && tlconfig.SignalTraces[1].AtTop)
                        {
                            if (coplanarGapCount == 0)
                            {
                                if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Offset_Stripline_1B1A";
                                else if (belowAirGapCount == 1 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Offset_Stripline_1B2A";
                                else if (belowAirGapCount == 2 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Offset_Stripline_2B1A";
                                else if (belowAirGapCount == 2 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Offset_Stripline_2B2A";
                            }
                            else if (coplanarGapCount == 1)
                            {
                                if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Embedded_Microstrip_1B1A1R";
                                else if (belowAirGapCount == 1 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Embedded_Microstrip_1B2A1R";
                                else if (belowAirGapCount == 2 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                    return "Edge_Coupled_Embedded_Microstrip_2B1A1R";
                            }
                        }
                    }
                    else if (broadsideLayerCount == 1)
                    {
                        // A broadside pair needs both traces at the top and no coplanar gap. Only
                        // equal counts of non-coating dielectrics above and below give a key: one
                        // each gives "Broadside_Coupled_Stripline_2S", and two each gives
                        // "Broadside_Coupled_Stripline_3S".
                        if (tlconfig.SignalTraces[0].AtTop && tlconfig.SignalTraces[1].AtTop)
                        {
                            if (coplanarGapCount > 0)
                                return null;

                            if (belowAirGapCount == 1 && aboveAirGapCount == 1 && aboveCoatingCount == 0)
                                return "Broadside_Coupled_Stripline_2S";
                            else if (belowAirGapCount == 2 && aboveAirGapCount == 2 && aboveCoatingCount == 0)
                                return "Broadside_Coupled_Stripline_3S";
                        }
                    }
                }
            }

            // Every combination not matched above lands here, and Convert then uses the
            // unsupported-structure key.
            return null;
        }
    }
}
