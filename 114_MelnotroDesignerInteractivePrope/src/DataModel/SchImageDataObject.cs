/*
 * Exposes a schematic image's file name, embedding flag, aspect lock and line visibility as
 * properties that read from and write to the wrapped ISch_Image. Each setter passes the new value
 * through the base class's domain-call helpers and then reports the change by property name.
 * Changing the file name also toggles the embedding flag around the write.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchImageDataObject : SchRectangleDataObject
{
    public SchImageDataObject() { }

    public SchImageDataObject(ISch_Image parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper) { }

    /// <summary>
    /// Hides the base ParentObject with a typed cast, which yields null when the wrapped object is
    /// not an ISch_Image.
    /// </summary>
    protected new ISch_Image ParentObject => base.ParentObject as ISch_Image;

    public override int ObjectId => 11;

    public string FileName
    {
        get => GetFileName();
        set => SetFileName(value);
    }

    private string GetFileName() => ParentObject.GetState_FileName();

    private void SetFileName(string newValue) {
        // Embedding is switched off while the file name is written and restored afterwards only if
        // it ended up different. For example, with EmbedImage true it is set to false, the name is
        // stored, and the true-versus-false mismatch sets it back to true. All of this runs inside
        // one InvokeDomainMethod call.
        InvokeDomainMethod(() =>
        {
            bool tmpEmbedImage = EmbedImage;
            EmbedImage = false;
            ParentObject.SetState_FileName(newValue);
            if (tmpEmbedImage != EmbedImage)
            {
                EmbedImage = tmpEmbedImage;
            }
        });
        OnPropertyChanged(nameof(FileName));
    }

    public override bool ShowLineStyleVisible => true;

    public override bool IsLineVisible
    {
        // Line visibility is stored as the solid flag inherited from the rectangle wrapper.
        get => IsSolid;
        set => IsSolid = value;
    }

    public bool EmbedImage
    {
        get => GetEmbedImage();
        set => SetEmbedImage(value);
    }

    public bool KeepAspect
    {
        get => GetKeepAspect();
        set => SetKeepAspect(value);
    }

    #region private accessors

    private bool GetEmbedImage() => ParentObject.GetState_EmbedImage();

    private void SetEmbedImage(bool newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_EmbedImage(val), newValue);
        OnPropertyChanged(nameof(EmbedImage));
    }

    private bool GetKeepAspect() => ParentObject.GetState_KeepAspect();

    private void SetKeepAspect(bool newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_KeepAspect(val), newValue);
        OnPropertyChanged(nameof(KeepAspect));
    }

    #endregion
}
