// Stand-in for the host SDK's sharing service client Melnotro.Sdk.DxpAppServer.SharingServiceClientRest: a subject made here
// is held in memory with its data and thumbnail, under a new id; no preview is rendered.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;

namespace Melnotro.Sdk.DxpAppServer
{
    public class SharingServiceClientRest
    {
        private static readonly ConcurrentDictionary<string, DTOSubject> subjects = new ConcurrentDictionary<string, DTOSubject>();

        public SharingServiceClientRest(string url, string version)
        {
            Url = url;
        }

        public string Url { get; }

        public async Task<string> CreateSubjectFromData(string sessionId, DTOCreateSubject subject, Stream data, string fileName)
        {
            using (data)
                await data.CopyToAsync(Stream.Null);
            var id = Guid.NewGuid().ToString();
            subjects[id] = new DTOSubject { Id = id, SourceId = subject.SourceId, SharingControl = subject.SharingControl, Preview3DPCBUrl = string.Empty };
            return id;
        }

        public Task PutSubjectThumbnail(string subjectId, string sessionId, string fileName, byte[] data) => Task.CompletedTask;

        public Task<DTOSubject> GetSubject(string sessionId, string subjectId) => Task.FromResult(subjects[subjectId]);
    }
}
