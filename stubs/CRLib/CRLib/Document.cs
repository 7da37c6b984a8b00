// Stand-in for CRLib.Document: a Zuken CR-5000 design file that the library reads and writes out as a Melnotro document.
using System.IO;

namespace CRLib
{
    public abstract class Document
    {
        protected Document(string fileName)
        {
            FileName = fileName;
            Name = Path.GetFileNameWithoutExtension(fileName);
        }

        public string FileName { get; }

        public string Name { get; set; }

        /// <summary>The library reads the file; the stand-in only checks that it is there.</summary>
        public virtual void Load()
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("File not found: " + FileName, FileName);
            }
        }

        /// <summary>The library writes the document in Melnotro's format; the stand-in writes nothing.</summary>
        public virtual void Import(string dstFileName)
        {
        }
    }
}
