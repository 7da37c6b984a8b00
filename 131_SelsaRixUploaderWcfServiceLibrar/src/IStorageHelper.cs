using System;
using SelsaRix.GarmeTia;
using SelsaRix.UploaderStorage;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// Makes the storage a queue uploads to, from the settings stored with its files: cloud storages
    /// take the token JSON, the SelsaRix 3D view storage signs in with the SelsaRix account.
    /// </summary>
    internal static class IStorageHelper
    {
        public static IStorage CreateStorage(EStorageType storageType, Db.UploadConfiguration configuration)
        {
            switch (storageType)
            {
                case EStorageType.FileSystem:
                    return new FileSystemStorage();
                case EStorageType.ForgeSelsaRix:
                    return new ForgeOssStorage(configuration.SelsaRixLogin, configuration.SelsaRixPassword, configuration.SelsaRixUrl);
                case EStorageType.Dropbox:
                    return new DropboxStorage(Cloud(configuration));
                case EStorageType.GoogleDrive:
                    return new GoogleDriveStorage(Cloud(configuration));
                case EStorageType.A360:
                    return new A360Storage(Cloud(configuration));
                case EStorageType.BoxCom:
                    return new BoxComStorage(Cloud(configuration));
                default:
                    throw new NotSupportedException($"Storage '{storageType}' is not supported");
            }
        }

        private static CloudConfiguration Cloud(Db.UploadConfiguration configuration)
        {
            return configuration.StorageToken.DeserializeJSON<CloudConfiguration>()
                ?? throw new ArgumentException("Storage settings are missing or not valid JSON");
        }
    }
}
