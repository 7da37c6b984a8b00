namespace Melnotro.Sch.Compilation.Compiler.Configuration
{
    /// <summary>
    /// Marks which unified data model set-up the compiler runs with (on, off, or the Ark product's).
    /// </summary>
    public interface IUdmConfiguration
    {
    }
}
