using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A picture drawn in its rectangle. It holds the id of its picture in the image cache.
	/// </summary>
	public class SchDataImage : SchDataRectangle, Melnotro.Sch.Interfaces.Objects.ISchDataImage
	{
		public SchDataImage(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public ImageId GetImageId() => imageId;

		public void SetImageId(ImageId value) => imageId = value ?? ImageId.Empty;

		public bool GetEmbedImage() => embedImage;

		public void SetEmbedImage(bool value) => embedImage = value;

		public string GetFileName() => fileName;

		public void SetFileName(string value) => fileName = value ?? string.Empty;

		public TRotationBy90 GetOrientation() => orientation;

		public void SetOrientation(TRotationBy90 value) => orientation = value;

		public bool GetKeepAspect() => keepAspect;

		public void SetKeepAspect(bool value) => keepAspect = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataImage image)
			{
				image.imageId = imageId;
				image.embedImage = embedImage;
				image.fileName = fileName;
				image.orientation = orientation;
				image.keepAspect = keepAspect;
			}
		}

		/// <summary>
		/// Whether the image cache holds a picture for this image.
		/// </summary>
		public bool DataExists() => !ImageId.Empty.Equals(imageId);

		private ImageId imageId = ImageId.Empty;
		private bool embedImage;
		private string fileName = string.Empty;
		private TRotationBy90 orientation;
		private bool keepAspect;
	}
}
