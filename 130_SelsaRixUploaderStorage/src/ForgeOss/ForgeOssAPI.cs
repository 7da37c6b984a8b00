using System;
using System.IO;
using RestSharp;
using SelsaRix.GarmeTia;

namespace SelsaRix.UploaderStorage.ForgeOss
{
    /// <summary>
    /// Object storage calls: put a file into a bucket.
    /// </summary>
    public class ForgeOssAPI : CloudApi
    {
        public const string BaseUrl = "https://developer.api.autodesk.com/";

        public ForgeOssAPI(string token) : base(BaseUrl, token)
        {
        }

        /// <summary>
        /// Null when the service refuses the file; LastResponse then tells why. A refused token is
        /// still an APIUnauthorizedException.
        /// </summary>
        public ForgeBucketObject UploadFile(string fileName, string bucketName, string filePath)
        {
            var request = Request($"oss/v2/buckets/{bucketName}/objects/{Uri.EscapeDataString(fileName)}", Method.PUT);
            request.AddParameter("application/octet-stream", File.ReadAllBytes(filePath), ParameterType.RequestBody);
            try
            {
                return Execute<ForgeBucketObject>(request);
            }
            catch (APIException e) when (!(e is APIUnauthorizedException))
            {
                return null;
            }
        }
    }
}
