/*
 * Keeps the client and document passed in through the callback interface and builds netlist text
 * for that document on request. Initialize and SetDocument must both run before GenerateNetlist,
 * which otherwise returns an empty string.
 */
using DXP;
using EDP;
using EDP.DMInterfaces;
using NetlistGenerator.Generators;

namespace NetlistGenerator
{
    public class Callback : ICallback
    {
        private IDocument document;

        public void Initialize(IClient client)
        {
            GlobalVars.Client = client;
        }

        public void SetDocument(IDocument document)
        {
            this.document = document;
        }

        public string GenerateNetlist(string parameters)
        {
            if (GlobalVars.Client == null || document == null)
            {
                return string.Empty;
            }
            var netlistGenerator = new NetlistGenerator.Generators.NetlistGenerator
            {
                Document = document,
                Parameters = parameters
            };
            var text = netlistGenerator.GeteratedText;

            // An empty string comes back both when setup is incomplete and when the generator
            // reports Success as false.
            if (!netlistGenerator.Success)
            {
                return string.Empty;
            }
            return text;
        }
    }
}
