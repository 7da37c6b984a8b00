// Stand-in for the host's interop interface RT_Outputs.IOutputGenerator: one output job's generator.

namespace RT_Outputs
{
    public interface IOutputGenerator
    {
        string GetName();
        string GetDocumentPath();
        string GetExplicitTargetFileName();
        void SetExplicitTargetFileName(string fileName);
        void PredictOutputFileNames(RT_CommonInterfaces.IStrings fileNames);
        bool RunGenerator();
    }
}
