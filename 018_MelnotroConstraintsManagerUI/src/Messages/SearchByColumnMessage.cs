using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.ConstraintsManager.UI.Messages
{
    /// <summary>
    /// A grid column's menu asked to search by that column: its field, header and band header.
    /// </summary>
    public class SearchByColumnMessage : MessageBase
    {
        public SearchByColumnMessage(object sender, string fieldName, string header, string bandHeader)
            : base(sender)
        {
            FieldName = fieldName;
            Header = header;
            BandHeader = bandHeader;
        }

        public string FieldName { get; }

        public string Header { get; }

        public string BandHeader { get; }
    }
}
