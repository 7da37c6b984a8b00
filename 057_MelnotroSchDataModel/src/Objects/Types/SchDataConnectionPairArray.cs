/*
 * A table of connected flags for every unordered pair of codes in
 * WorkspaceConsts.ConnectionCodeSet, including each code paired with itself. The entries are built
 * in set order, with the first code never later in the set than the second, and lookups accept
 * either order. Flags can be set one at a time or all at once, copied from another array, compared
 * with one, and converted to and from text. In that text each pair is written as two short code
 * names joined by an underscore, and connected pairs are separated by commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.Objects.Types
{
    public class SchDataConnectionPairArray : ISchDataConnectionPairArray
    {
        /// <summary>
        /// Holds n(n+1)/2 entries for n codes, for example 10 entries for 4 codes; every lookup
        /// scans it linearly.
        /// </summary>
        private readonly List<SchDataConnectionPair> list;

        public SchDataConnectionPairArray()
        {
            list = new List<SchDataConnectionPair>();

            InitData();
        }

        /// <summary>
        /// Rebuilds the entries from the code set rather than copying the source's entries, and
        /// reads each flag through argSource.GetValue. A null source fails at the first GetValue
        /// call, after the list has already been cleared.
        /// </summary>
        public void Assign(ISchDataConnectionPairArray argSource)
        {
            list.Clear();

            var connectionCodeSet = WorkspaceConsts.ConnectionCodeSet;
            for (int i = 0; i < connectionCodeSet.Length; i++)
            {
                for (int j = i; j < connectionCodeSet.Length; j++)
                {
                    var code1 = connectionCodeSet[i];
                    var code2 = connectionCodeSet[j];

                    var item = new SchDataConnectionPair(code1, code2, argSource.GetValue(code1, code2));
                    list.Add(item);
                }
            }
        }

        public ISchDataConnectionPairArray Replicate()
        {
            var result = new SchDataConnectionPairArray();
            result.Assign(this);

            return result;
        }

        /// <summary>
        /// Checks each local pair against argArray.GetValue in the stored code order; pairs held
        /// only by argArray are never visited.
        /// </summary>
        public bool Equals(ISchDataConnectionPairArray argArray)
        {
            if (argArray == null) return false;

            foreach (SchDataConnectionPair item in list)
            {
                if (item.Connected != argArray.GetValue(item.Code1, item.Code2)) return false;
            }

            return true;
        }

        public int ConnectedCount()
        {
            return list.Count(item => item.Connected);
        }

        public ISchDataConnectionPairArray CreateNew()
        {
            return new SchDataConnectionPairArray();
        }

        public bool GetValue(TConnectionCode argIndex1, TConnectionCode argIndex2)
        {
            return GetItem(argIndex1, argIndex2).Connected;
        }

        /// <summary>
        /// Overwrites every flag from the text, so pairs the text does not name become false and a
        /// null text clears them all. Matching is a case-insensitive substring search in either
        /// order, so "pnb_pni" marks the Pad_Net and Pad_Bridge pair.
        /// </summary>
        public void ImportFromString(string argData)
        {
            foreach (var item in list)
            {
                item.Connected = IsConnectionPairInString(item.Code1, item.Code2, argData);
            }
        }

        public void SetValue(TConnectionCode argIndex1, TConnectionCode argIndex2, bool argValue)
        {
            GetItem(argIndex1, argIndex2).Connected = argValue;
        }

        /// <summary>
        /// Unlike ImportFromString, only the pairs named in the text change, each to argValue, and
        /// all other pairs keep their flags.
        /// </summary>
        public void ImportValueFromString(string argData, bool argValue)
        {
            foreach (var item in list)
            {
                if (IsConnectionPairInString(item.Code1, item.Code2, argData))
                {
                    item.Connected = argValue;
                }
            }
        }

        /// <summary>
        /// Names follow the stored code order. If Pad_Net comes before Pad_Bridge in the set and
        /// only that pair is connected, the result is "PNI_PNB". An empty string means no pair is
        /// connected.
        /// </summary>
        public string ExportToString()
        {
            return string.Join(",",
                list.Where(i => i.Connected).Select(item => GetConnectionPairNameByCode(item.Code1, item.Code2)));
        }

        public void SetValueToAll(bool argValue)
        {
            foreach (SchDataConnectionPair item in list)
            {
                item.Connected = argValue;
            }
        }

        private void InitData()
        {
            var connectionCodeSet = WorkspaceConsts.ConnectionCodeSet;
            for (var i = 0; i < connectionCodeSet.Length; i++)
            {
                for (var j = i; j < connectionCodeSet.Length; j++)
                {
                    SchDataConnectionPair item = new SchDataConnectionPair(connectionCodeSet[i], connectionCodeSet[j], false);
                    list.Add(item);
                }
            }
        }

        /// <summary>
        /// Finds a pair in either code order. A code outside the set throws a plain Exception,
        /// which then propagates out of GetValue and SetValue.
        /// </summary>
        private SchDataConnectionPair GetItem(TConnectionCode argIndex1, TConnectionCode argIndex2)
        {
            foreach (SchDataConnectionPair item in list)
            {
                if ((item.Code1 == argIndex1 && item.Code2 == argIndex2) || (item.Code1 == argIndex2 && item.Code2 == argIndex1))
                {
                    return item;
                }
            }

            throw new Exception("Item not found");
        }
        
        /// <summary>
        /// Maps each code to its short text name. A code not listed here throws, which would make
        /// export and any non-null import fail if the code set held such a code.
        /// </summary>
        private string GetConnectionNameByCode(TConnectionCode argCode)
        {
            switch (argCode)
            {
                case TConnectionCode.eConnectionCode_Pad_Net:
                    return "PNI";
                case TConnectionCode.eConnectionCode_Pad_Bridge:
                    return "PNB";
                case TConnectionCode.eConnectionCode_Pad_OpenStub:
                    return "PNO";
                case TConnectionCode.eConnectionCode_Pad_Net_OpenStub:
                    return "PNC";
                case TConnectionCode.eConnectionCode_Pad_InPlane:
                    return "PNP";
                case TConnectionCode.eConnectionCode_Pad_PowerPlane:
                    return "PNZ";
                case TConnectionCode.eConnectionCode_Pad_Embedded:
                    return "PNE";
                case TConnectionCode.eConnectionCode_Pad_NeckReliefs:
                    return "PNR";
                case TConnectionCode.eConnectionCode_PadTrack_InPlane:
                    return "PTI";
                case TConnectionCode.eConnectionCode_PadTrack_OpenStub:
                    return "PTO";
                case TConnectionCode.eConnectionCode_PadTrack_Bridge:
                    return "PTB";
                case TConnectionCode.eConnectionCode_PadTrack_Union:
                    return "PTU";
                case TConnectionCode.eConnectionCode_Strip_InPlane:
                    return "SEI";
                case TConnectionCode.eConnectionCode_Strip_OpenStub:
                    return "SEO";
                case TConnectionCode.eConnectionCode_Strip_Bridge:
                    return "SEB";
                case TConnectionCode.eConnectionCode_Strip_Union:
                    return "SEU";
                case TConnectionCode.eConnectionCode_UNC:
                    return "UNC";
                default:
                    throw new Exception("Connection code is unsupported");
            }
        }

        private string GetConnectionPairNameByCode(TConnectionCode argCode1, TConnectionCode argCode2)
        {
            return GetConnectionNameByCode(argCode1) + "_" + GetConnectionNameByCode(argCode2);
        }

        /// <summary>
        /// A null text matches nothing. Otherwise the pair counts as present when either code order
        /// appears anywhere in the text, with case ignored and separators not checked.
        /// </summary>
        private bool IsConnectionPairInString(TConnectionCode argCode1, TConnectionCode argCode2, string argData)
        {
            if (argData == null) return false;

            var pairName = GetConnectionPairNameByCode(argCode1, argCode2);
            var reversedPairName = GetConnectionPairNameByCode(argCode2, argCode1);

            return argData.IndexOf(pairName, StringComparison.OrdinalIgnoreCase) != -1 ||
                   argData.IndexOf(reversedPairName, StringComparison.OrdinalIgnoreCase) != -1;
        }

        public override string ToString()
        {
            return ExportToString();
        }
    }
}
