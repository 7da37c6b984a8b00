/*
 * Exposes a document dash pattern's name and dash array to the property view. Each read and write
 * goes to the wrapped IDrawingDocumentDashPattern, and each write is followed by a change event.
 * Without a suitable wrapped object, reads give 0, false or null and writes do nothing.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdDashPatternWrapper : BaseWrapper, ISdDashPattern
   {
      public SdDashPatternWrapper(object wrappedObject) : base(wrappedObject)
      {
      }

      public SdDashPatternWrapper(string emptyValue) : base(emptyValue)
      {
      }

      #region Base properties

      protected new IDrawingDocumentDashPattern ParentObject => WrappedObject as IDrawingDocumentDashPattern;

      public int Id => ParentObject?.GetId() ?? 0;

      public bool IsSystem => ParentObject?.GetIsSystem() ?? false;

      public string Name
      {
         get => ParentObject?.GetName();
         set
         {
            ParentObject?.SetName(value);
            NotifyPropertyChanged(nameof(Name));
         }
      }

      public double[] Pattern
      {
         get => ParentObject?.GetPattern();
         set
         {
            ParentObject?.SetPattern(value);
            NotifyPropertyChanged(nameof(Pattern));
         }
      }

      #endregion

      /// <summary>
      /// Raises only the two writable properties. Id and IsSystem are read-only and get no event
      /// here.
      /// </summary>
      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Name));
         NotifyPropertyChanged(nameof(Pattern));
      }
   }
}
