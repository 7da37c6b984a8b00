/*
 * Pairs a source parameter name with a mapped flag, and compares and hashes by name alone, so two
 * entries with the same name but different IsMapped count as equal.
 */
using LibraryMigrator.Contracts;

namespace InteractiveProperties.LibraryMigrator.DataModel.Classes;

public class SourceParameterInfo
{
    public string Name { get; }    
    public bool IsMapped { get; }

    public SourceParameterInfo(string name, bool isMapped)
    {
        // Null becomes empty, so ToString and the hash never receive null.
        Name = name ?? string.Empty;        
        IsMapped = isMapped;
    }

    public override string ToString()
    {
        return Name;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is SourceParameterInfo i))
            return false;

        return Utils.IsSameText(i.Name, Name);
    }

    public override int GetHashCode()
    {
        return System.StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    }
}
