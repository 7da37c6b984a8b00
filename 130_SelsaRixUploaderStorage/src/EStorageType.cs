namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// Values match ECloudType and the uploader contract's EStorageType; FileSystem marks files,
    /// such as thumbnails, that stay where they are; Thumbnails names a request of thumbnails.
    /// </summary>
    public enum EStorageType
    {
        Undefined = 0,
        Dropbox = 1,
        GoogleDrive = 2,
        Onshape = 5,
        OnshapeDemoC = 6,
        A360 = 10,
        OneDrive = 15,
        BoxCom = 20,
        SelsaRix = 30,
        ForgeSelsaRix = 40,
        SelsaRixStorage = 45,
        FileSystem = 50,
        Thumbnails = 55
    }
}
