using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.Images;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rt_Util;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Image class - uses ISch_Rectangle interface.
    /// </summary>
    public class SchImage : SchRectangle, Rt_Schematic.ISch_Image, SCHInterfaces.ISchImage
    {
        /// <summary>
        /// Holds the loaded bitmap; created in Init and disposed in DestroyObject, and each copy
        /// gets its own clone.
        /// </summary>
        private ImageContainer imageContainer;

        //! Image temporary file name. 
        /*!
          The image tooltip uses the temp image file name to display the image in the tooltip.
        */
        private string tempFileName;

        private SchDataImage DataObject { get; }

        #region Construction

        protected SchImage(SchDataImage dataObject)
            : base(dataObject)
        {
            DataObject = dataObject ?? base.DataObject as SchDataImage;
        }

        //! Create an instance of the SchImage.
        public static SchImage Create(SchDataImage dataObject)
        {
            var o = new SchImage(dataObject);
            o.Init();
            return o;
        }

        //! Create an instance of the SchImage.
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataImage);
        }

        protected override void Init()
        {
            base.Init();

            // The container is built after base.Init so that it wraps the data object that is
            // already set up.
            imageContainer = new ImageContainer(DataObject);
        }

        public override void DestroyObject()
        {
            base.DestroyObject();

            imageContainer.Dispose();
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eImage;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | makes every parameter get processed even after an earlier
            // one reports a change.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "FileName", SetState_FileName)
                | ParameterUtils.Process(parameters, "Orientation", (int v) => SetState_Orientation((TRotationBy90)v))
                | ParameterUtils.Process(parameters, "KeepAspect", SetState_KeepAspect, GetState_KeepAspect)
                | ParameterUtils.Process(parameters, "Embedded", SetState_EmbedImage, GetState_EmbedImage);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "FileName", DataObject.GetFileName());
            this.AddFieldToHash(parameters, "EmbedImage", DataObject.GetEmbedImage());
            this.AddFieldToHash(parameters, "Orientation", (int) DataObject.GetOrientation());
            this.AddFieldToHash(parameters, "KeepAspect", DataObject.GetKeepAspect());

            // Store image hash into file
            this.AddFieldToHash(parameters, "Picture", imageContainer.Hash);
        }


        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);

            if (container is SchImage image)
            {
                 // The copy gets a clone bound to its own data object, so the two images never
                 // share one bitmap container.
                 image.imageContainer = this.imageContainer.Clone(image.DataObject);
            }
        }

        private bool LoadImage(bool displayError, bool rotate = false)
        {
            string path = FullPath();
            
            // On failure the corner is left untouched and the container's error message explains
            // why.
            if (!imageContainer.LoadFromFile(path))
            {
                if (displayError)
                {
                    DXP.Utils.ShowError(imageContainer.ErrorMessage);
                }
                return false;
            }

            TRotationBy90 orientation = GetState_Orientation();
            // Rotation is applied only when asked for, because a freshly loaded file is still
            // unrotated while the stored orientation may already include the rotation.
            if (rotate && orientation != TRotationBy90.eRotate0)
            {
                imageContainer.Rotate(orientation);
            }

            ForceCornerPosition();

            return true;
        }

        //! Change the file name for this image.
        public void SetState_FileName(string value)
        {
            value = value ?? string.Empty;
            // The comparison ignores case. An embedded image keeps its bitmap when only the name
            // changes.
            if (!string.Equals(DataObject.GetFileName(), value, StringComparison.OrdinalIgnoreCase))
            {
                DataObject.SetFileName(value);
                if (!DataObject.GetEmbedImage())
                {
                    LoadImage(false, true);
                }
            }
        }

        //! Change the embed image flag for this image.
        public void SetState_EmbedImage(bool value)
        {
            if (DataObject.GetEmbedImage() != value)
            {
                DataObject.SetEmbedImage(value);
            }
        }

        //! Change the keep aspect flag for this image.
        public void SetState_KeepAspect(bool value)
        {
            DataObject.SetKeepAspect(value);
            ForceCornerPosition();
        }

        //! Change the orientation of this image.
        public void SetState_Orientation(TRotationBy90 value)
        {
            var oldState = DataObject.GetOrientation();
            if (oldState == value)
            {
                return;
            }
            DataObject.SetOrientation(value);
            // The rotation applied is the difference between the new and old orientation. If the
            // bitmap can't be rotated, the old orientation is restored so that the data matches
            // the pixels.
            if (!imageContainer.Rotate(EnumsExtensions.RotateRight(value, oldState)))
            {
                DataObject.SetOrientation(oldState);
                DXP.Utils.ShowError(imageContainer.ErrorMessage);
            }
        }

        // Getters.

        //! Returns the image's path. 
        public string GetState_FileName()
        {
            return DataObject.GetFileName();
        }

        //! Returns embed image flag. 
        public bool GetState_EmbedImage()
        {
            return DataObject.GetEmbedImage();
        }

        //! Returns keep aspect flag. 
        public bool GetState_KeepAspect()
        {
            return DataObject.GetKeepAspect();
        }

        /// <summary>
        /// No bitmap handle is exposed through this getter; it always returns 0.
        /// </summary>
        public uint GetState_Picture()
        {
            return 0;
        }

        public void SetState_Picture(uint bitmap)
        {
            throw new NotImplementedException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        //! Returns any error message associated with image manipulation or loading.
        public string GetState_ErrorText()
        {
            return imageContainer.ErrorMessage;
        }

        //! Returns the image's orientation. 
        public TRotationBy90 GetState_Orientation()
        {
            return DataObject.GetOrientation();
        }

        // Callbacks.

        //! Prompt user to specify file name. 
        public bool InsertPicture()
        {
            string path = SchDataModel.Instance.Helper.Image_InsertPicture(DataObject.GetFileName() ?? string.Empty);
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            DataObject.SetFileName(path);
            return LoadImage(true, true);
        }

        // Bitmap.

        //! This member clears the Image. 
        public void FreeAndNilBitmap()
        {
            imageContainer.Clear();
        }

        //! This member clears the Image. 
        public void CreateNewBitmap()
        {
            imageContainer.Clear();
        }

        /*!
            This method forces the size of the bounding rectangle inorder to take the KeepAspect property
            into account.
        */
        public void ForceCornerPosition()
        {
            // Does nothing unless KeepAspect is on and a bitmap is loaded.
            if (!DataObject.GetKeepAspect() || !imageContainer.IsLoaded)
            {
                return;
            }

            Basic.TCoordRect rect = GetState_OwnBoundingRectangle();
            int width = Math.Abs(rect.Width());
            int height = Math.Abs(rect.Height());

            if (imageContainer.Width > 0 && imageContainer.Height > 0 && width > 0 && height > 0)
            {
                // The smaller of the two ratios scales the image to cover the current box. For
                // example, a 100x50 image in a 400x400 box gives ratio min(0.25, 0.125) = 0.125,
                // which becomes 800x400.
                double ratio = Math.Min((double)imageContainer.Width / width, (double)imageContainer.Height / height);
                width = (int)(imageContainer.Width / ratio);
                height = (int)(imageContainer.Height / ratio);
            }

            // Normalizing the corners puts the anchor at the lower left before the new size is
            // added.
            GeometryUtils.ConvertToPositiveSlope(ref rect.Location1, ref rect.Location2);
            var location = new rt_basic.TLocation
            {
                X = rect.Left,
                Y = rect.Bottom
            };
            SetState_Location(location);

            location.X += width;
            location.Y += height;
            SetState_Corner(location);
        }

        //! Load the image in order to force the size of the object. 
        /*!
            This method loads the image in order to trigger ForceCornerPosition.
        */
        public override void SetState_xSizeySize()
        {
            // A missing bitmap, or one of at most 1x1, counts as not loaded, so the file is read
            // again and the size re-forced.
            if (!imageContainer.IsLoaded || imageContainer.Width <= 1 && imageContainer.Height <= 1)
            {
                LoadImage(false);
            }
        }

        //! Copy a bitmap. 
        /*!
            This method copies a bitmap from the clipboard.
        */
        public void CopyPicture(uint bitmap)
        {
            imageContainer.Import((IntPtr) bitmap);
        }

        //! Loads an image placed in the specified file. 
        public void LoadFromFile(string fileName)
        { 
            imageContainer.LoadFromFile(fileName ?? string.Empty);
        }

        public void SetState_TempFileName(string value)
        {
            // Setting a new temp name deletes the previous temp file from disk.
            if (System.IO.File.Exists(tempFileName))
            {
                System.IO.File.Delete(tempFileName);
            }
            tempFileName = value ?? string.Empty;
        }

        /// <summary>
        /// Gets temporary file name.
        /// </summary>
        /// <returns></returns>
        public string GetState_TempFileName()
        {
            // The tooltip falls back to the real file name when no temp file is set.
            if (!string.IsNullOrEmpty(tempFileName))
            {
                return tempFileName;
            }
            else
            {
                return GetState_FileName();
            }
        }

        //! Gets text for the tooltip.
        /*!
          This method gets image name for tooltip.
        */
        public override string GetState_Text()
        {
            return DataObject.GetFileName();
        }

        //! Gets Identifier for image.
        public override string GetState_IdentifierString()
        {
            return DataObject.GetFileName();
        }

        //! Sets default image's parameters. 
        /*!
            This member sets default image's parameters.
        */
        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            tempFileName = string.Empty;
        }

        /// <summary>
        /// This member draws the object to the specified device context. 
        /// </summary>
        /// <param name="handle">Device context identifier</param>
        /// <param name="x">Draw left</param>
        /// <param name="y">Draw top</param>
        /// <param name="width">Draw width</param>
        /// <param name="height">Draw height</param>
        /// <param name="colorMode">Draw color mode</param>
        public void DrawToHDC(IntPtr handle, int x, int y, int width, int height, TPaintColorMode colorMode)
        {
            // A zero-sized target draws nothing; so does a missing bitmap.
            if (width == 0 || height == 0)
            {
                return;
            }
            if (!imageContainer.IsLoaded)
            {
                return;
            }

            // Only normal color mode is drawn through GDI+ here; other color modes go through the
            // metafile path, which receives the color mode.
            if (colorMode == TPaintColorMode.eColorMode_Normal)
            {
                using (Graphics graphics = Graphics.FromHdc(handle))
                {
                    // Make sure the same algorithm is always used for drawing the image.
                    graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    imageContainer.Draw(graphics, x, y, width, height);
                }
            }
            else
            {
                DrawToMetafileHDC(handle, x, y, width, height, colorMode);
            }
        }

        //! Calculates the width and height so as to preserve the ratio.
        protected override void ApplyResizingRatio(SCHInterfaces.TSizeChangeDirection sizeChangeDirection, ref int width, ref int height)
        {
            if (!GetState_KeepAspect())
            {
                return;
            }

            // Each candidate is computed from the other axis so that the box keeps the image
            // ratio. Long is used so the conversions hold values beyond int.
            long correctHeight = (long)(height * imageContainer.ImageRatio);
            long correctWidth = (long)(width / imageContainer.ImageRatio);
            bool widthModification = sizeChangeDirection == SCHInterfaces.TSizeChangeDirection.eSizeIncreaseX ||
                                     sizeChangeDirection == SCHInterfaces.TSizeChangeDirection.eSizeDecreaseX;
            bool heightModification = sizeChangeDirection == SCHInterfaces.TSizeChangeDirection.eSizeIncreaseY ||
                                      sizeChangeDirection == SCHInterfaces.TSizeChangeDirection.eSizeDecreaseY;

            // Width is recalculated when the drag is horizontal, or, for a diagonal drag, when the
            // product test favors it; otherwise height follows width.
            if (widthModification || (!heightModification && (width * correctWidth < correctHeight * height)))
            {
                width = (int)correctHeight;
            }
            else
            {
                height = (int)correctWidth;
            }
        }

        public override bool Import_FromUser()
        {
            throw new NotImplementedException(GetType().Name +"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        //! Gets original image size.
        public void GetImageOriginalSize(ref int width, ref int height)
        {
            width = imageContainer.Width;
            height = imageContainer.Height;
        }

        /*!
            This member supports the functionality to ExportSchToMetafile and
            PrintSchObjectsToMetafile in the Melnotro.
        */
        public void DrawToMetafileHDC(IntPtr handle, int x, int y, int width, int height, TPaintColorMode colorMode)
        {
            if (width == 0 || height == 0)
            {
                return;
            }
            if (!imageContainer.IsLoaded)
            {
                return;
            }

            imageContainer.Draw(handle, x, y, width, height, colorMode);
        }

        //! Rotate this object by 90 degrees. 
        /*!
            This function rotates this object by 90 degrees.

            \param centerLocation The location from which the object will rotate.
            \param rotateBy The rotation in clokwise degrees.
        */
        public override void RotateBy90(rt_basic.TLocation centerLocation, TRotationBy90 rotateBy)
        {
            // An unloaded image is not rotated at all, so its box and orientation stay in step.
            if (rotateBy == TRotationBy90.eRotate0 || !imageContainer.IsLoaded)
            {
                return;
            }
            base.RotateBy90(centerLocation, rotateBy);

            if (!imageContainer.Rotate(rotateBy))
            {
                // If the bitmap rotation fails, the box is turned back by the mirrored rotation,
                // leaving geometry and pixels consistent.
                base.RotateBy90(centerLocation, rotateBy.Mirror());
                DXP.Utils.ShowError(imageContainer.ErrorMessage);
                return;
            }

            var oldOrient = DataObject.GetOrientation();

            // The stored orientation is updated only after the bitmap rotated successfully.
            DataObject.SetOrientation(oldOrient.RotateLeft(rotateBy));
        }

        /// <summary>
        /// Gets the full path to the image file.
        /// </summary>
        public string FullPath()
        {
            // Lookup order: the path as given, the document search path (against the working
            // directory and then the document folder), the document folder, the project folder,
            // and then three special folders by file name only. If nothing is found, the original
            // string is returned.
            string path;
            string relativePath = DataObject.GetFileName() ?? string.Empty;

            //If it is an invalid file 
            if (!relativePath.IsValidPath())
            {
                return relativePath;
            }

            //Its already a absolute path or relative to the current directory.
            if (System.IO.File.Exists(relativePath))
            {
                return relativePath;
            }

            //Figure out the slashing convention
            if (!string.IsNullOrEmpty(relativePath) && relativePath.StartsWith("\\"))
            {
                // A single leading backslash is dropped so that Path.Combine treats the name as
                // relative instead of rooted.
                relativePath = relativePath.Substring(1);
            }

            //Is it relative to the current dir?
            if (!System.IO.File.Exists(relativePath))
            {
                //Look at the Document's Search Path parameter
                SCHInterfaces.ISchParameter documentSearchPath = GetOwnerDocumentExt()?.GetState_ParameterByName(RT_Workspace.Consts.cSystemParameterNames[RT_Workspace.TSystemParameterKind.eSystemParameter_SchDocumentSearchPath]);
                if (documentSearchPath != null)
                {
                    string documentSearchPathValue = documentSearchPath.GetState_Text();
                    if (documentSearchPathValue.IsValidPath())
                    {
                        if (documentSearchPathValue == "*")
                        {
                            // A search path of "*" means the current directory.
                            documentSearchPathValue = ".\\";
                        }

                        path = System.IO.Path.Combine(documentSearchPathValue, relativePath);
                        if (path.IsValidPath() && System.IO.File.Exists(path))
                        {
                            return path;
                        }

                        //If not exists try to relative from project path
                        path = RtWorkspaceExt.GetOwnerDocumentFullPath(this);
                        if (path.IsValidPath())
                        {
                            path = System.IO.Path.GetDirectoryName(path);
                            if (!string.IsNullOrEmpty(documentSearchPathValue) && documentSearchPathValue.StartsWith("\\"))
                            {
                                documentSearchPathValue = documentSearchPathValue.Substring(1);
                            }
                            path = System.IO.Path.GetFullPath(System.IO.Path.Combine(path, documentSearchPathValue, relativePath));
                            if (System.IO.File.Exists(path))
                            {
                                return path;
                            }
                        }
                    }
                }
            }

            //Relative to the Schematic ProjectFile Path
            path = RtWorkspaceExt.GetOwnerDocumentFullPath(this);
            if (path.IsValidPath())
            {
                path = System.IO.Path.GetDirectoryName(path);
                path = System.IO.Path.GetFullPath(System.IO.Path.Combine(path, relativePath));
                if (System.IO.File.Exists(path))
                {
                    return path;
                }
            }

            //Relative to the Project FileName
            try
            {
                // The project lookup may throw; it is treated as having no project path.
                path = RtWorkspaceExt.GetOwnerProjectFullPath(this);
            }
            catch
            {
                path = null;
            }

            if (path.IsValidPath())
            {
                path = System.IO.Path.GetDirectoryName(path);
                path = System.IO.Path.GetFullPath(System.IO.Path.Combine(path, relativePath));
                if (System.IO.File.Exists(path))
                {
                    return path;
                }
            }

            //Relative to the Melnotro System directory
            path = ClientUtils.Instance.SpecialFolder_MelnotroSystem();
            // Special folders are searched by bare file name, ignoring any subfolders in the
            // stored path.
            path = System.IO.Path.Combine(path, System.IO.Path.GetFileName(relativePath));
            if (System.IO.File.Exists(path))
            {
                return path;
            }

            //Relative to the Design Templates directory
            path = ClientUtils.Instance.SpecialFolder_DesignTemplates();
            path = System.IO.Path.Combine(path, System.IO.Path.GetFileName(relativePath));
            if (System.IO.File.Exists(path))
            {
                return path;
            }

            //Relative to the Melnotro System Templates directory
            path = ClientUtils.Instance.SpecialFolder_MelnotroSystemTemplates();
            path = System.IO.Path.Combine(path, System.IO.Path.GetFileName(relativePath));
            if (System.IO.File.Exists(path))
            {
                return path;
            }

            return relativePath;
        }

        //! Saves an image that is currently loaded on the schematic document to a bitmap file.
        public void SaveImageToFile(string fileName)
        {
            imageContainer.SaveToFile(fileName ?? string.Empty);
        }

        public override void HandleAfterImportEvent(RT_SchDataModel.TFileFormatVersion fileFormatVersion)
        {
            switch (fileFormatVersion)
            {
                // Go ahead and save the ratio, then reload the image and stretch per its specified corner.
                case RT_SchDataModel.TFileFormatVersion.eMelnotro_Format_Version_1:
                    // Version 1 files have their size forced to the aspect ratio before a linked
                    // image is reloaded.
                    ForceCornerPosition();
                    if (!DataObject.GetEmbedImage())
                    {
                        LoadImage(false);
                    }
                    break;
                
                case RT_SchDataModel.TFileFormatVersion.eMelnotro_Format_Version_2:
                    // Original Import behavior modified to save and restore the KeepAspect property
                    // when reloading this field: KeepAspect should never affect changes to image size
                    // (other than the Component Library Description dialog.)
                    bool keepAspect = DataObject.GetKeepAspect();
                    // KeepAspect is switched off during the reload so that loading cannot resize
                    // the stored box, and is restored afterwards.
                    SetState_KeepAspect(false);

                    // Before version 7 the image was rotated, and bitmap was rotated back.
                    // Version 7 rotates the actual bitmap and keeps the orientation property.
                    // Only rotate the image if we're using a saved bitmap. The rotation is retained in the new version 10 file.
                    if (!DataObject.GetEmbedImage())
                    {
                        // Only linked files are rotated on load; embedded bitmaps are kept in
                        // their stored orientation.
                        LoadImage(false, true);
                    }

                    DataObject.SetKeepAspect(keepAspect);
                    break;

                default:
                    break;
            }
        }
    }
}
