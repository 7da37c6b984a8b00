using System;
using Melnotro.Sch.Data.Project.Interfaces;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// The options a project file keeps for one of its documents.
    /// </summary>
    public class DocumentOptions : IDocumentOptions
    {
        private const string ScopePrefix = "eDocNetClassScope_";

        public DocumentOptions()
        {
        }

        /// <summary>
        /// A copy of the given options.
        /// </summary>
        public DocumentOptions(IDocumentOptions documentOptions)
        {
            IsDeviceSheet = documentOptions.IsDeviceSheet;
            DocumentFullPath = documentOptions.DocumentFullPath;
            DocumentUniqueId = documentOptions.DocumentUniqueId;
            CompClassAutoEnabled = documentOptions.CompClassAutoEnabled;
            CompClassAutoRoomEnabled = documentOptions.CompClassAutoRoomEnabled;
            NetClassAutoScope = documentOptions.NetClassAutoScope;
            GenerateClassCluster = documentOptions.GenerateClassCluster;
        }

        public bool IsDeviceSheet { get; set; }
        public string DocumentFullPath { get; set; } = string.Empty;
        public string DocumentUniqueId { get; set; } = string.Empty;
        public bool CompClassAutoEnabled { get; set; }
        public bool CompClassAutoRoomEnabled { get; set; }
        public TDocAutoNetClassScope NetClassAutoScope { get; set; }
        public bool GenerateClassCluster { get; set; }

        /// <summary>
        /// The scope written as its number or as its name without the prefix, such as "AllNets";
        /// anything else is no scope.
        /// </summary>
        public static TDocAutoNetClassScope NetClassScopeFromString(string value)
        {
            if (int.TryParse(value, out int number) && Enum.IsDefined(typeof(TDocAutoNetClassScope), number))
                return (TDocAutoNetClassScope)number;
            if (Enum.TryParse(ScopePrefix + value, true, out TDocAutoNetClassScope scope))
                return scope;
            return TDocAutoNetClassScope.eDocNetClassScope_None;
        }
    }
}
