/*
 * Keeps a set of document annotation settings in memory behind the IDocumentAnnotationOptions
 * interface. The constructor fills in default values. Each Get/Set pair then reads or overwrites
 * one private property with no validation, so a getter returns exactly what its matching setter
 * last stored.
 */
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class DocumentAnnotationOptionsAdapter : IDocumentAnnotationOptions
    {
        #region Public Life Cycle
        /// <summary>
        /// Sets the defaults, so a new adapter reports annotation enabled across all documents,
        /// index control off, a start value of 1, an empty suffix and an order of -1.
        /// </summary>
        public DocumentAnnotationOptionsAdapter()
        {
            this.AnnotationEnabled = true;
            this.AnnotationScope = TDocAnnotationScope.TDocAnnotationScope_AllDocuments;
            this.AnnotationIndexControlEnabled = false;
            this.AnnotationStartValue = 1;
            this.AnnotationSuffix = string.Empty;
            this.AnnotationOrder = -1;
        }
        #endregion
        //
        // IDocumentAnnotationOptions interface implementation
        //
        #region Public Implementation - IDocumentAnnotationOptions
        public int GetAnnotationStartValue()
        {
            return this.AnnotationStartValue;
        }

        public string GetAnnotationSuffix()
        {
            return this.AnnotationSuffix;
        }

        public bool GetAnnotationEnabled()
        {
            return this.AnnotationEnabled;
        }

        public TDocAnnotationScope GetAnnotationScope()
        {
            return this.AnnotationScope;
        }

        public bool GetAnnotationIndexControlEnabled()
        {
            return this.AnnotationIndexControlEnabled;
        }

        public int GetAnnotationOrder()
        {
            return this.AnnotationOrder;
        }

        /// <summary>
        /// There is no range check: zero or negative start values are stored and returned
        /// unchanged.
        /// </summary>
        public void SetAnnotationStartValue(int argValue)
        {
            this.AnnotationStartValue = argValue;
        }

        /// <summary>
        /// Stores the value as given; passing null replaces the empty-string default, so
        /// GetAnnotationSuffix then returns null.
        /// </summary>
        public void SetAnnotationSuffix(string argValue)
        {
            this.AnnotationSuffix = argValue;
        }

        public void SetAnnotationEnabled(bool argValue)
        {
            this.AnnotationEnabled = argValue;
        }

        public void SetAnnotationScope(TDocAnnotationScope argValue)
        {
            this.AnnotationScope = argValue;
        }

        public void SetAnnotationIndexControlEnabled(bool argValue)
        {
            this.AnnotationIndexControlEnabled = argValue;
        }

        public void SetAnnotationOrder(int argValue)
        {
            this.AnnotationOrder = argValue;
        }

        #endregion
        #region Private Properties
        /// <summary>
        /// These private auto-properties hold all of the adapter's state; each is set only by the
        /// constructor default and by its own Set method.
        /// </summary>
        private int AnnotationOrder { get; set; }
        private string AnnotationSuffix { get; set; }
        private int AnnotationStartValue { get; set; }
        private bool AnnotationIndexControlEnabled { get; set; }
        private TDocAnnotationScope AnnotationScope { get; set; }
        private bool AnnotationEnabled { get; set; }
        #endregion
    }
}
