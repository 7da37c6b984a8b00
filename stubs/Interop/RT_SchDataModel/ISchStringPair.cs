// Stand-in for the host's interop interface RT_SchDataModel.ISchStringPair.
namespace RT_SchDataModel
{
    public interface ISchStringPair
    {
        string GetFirst();
        string GetSecond();
    }
}
