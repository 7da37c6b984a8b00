/*
 * One generated output file, with its relative path and its format as text.
 */
namespace Melnotro.Comparison.Serialization
{
    public class OutputResult
    {
        public string FilePath { get; set; }

        public string Format { get; set; }
    }
}
