/*
 * Exercises the uploader service. Its queue and worker live in static state, so each simulated
 * service start runs in a fresh app domain. ServiceRun derives from MarshalByRefObject, so its
 * methods execute inside that domain, and only their results come back across the boundary. Each
 * test points DbFactory.BasePath at its own temp folder. Because of that, a request queued in one
 * run is visible to a later run only through the SQLite database kept in that folder. One test
 * instead starts the host executable under mono and queries it over a basic HTTP WCF binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SelsaRix.UploaderWcfServiceLibrary;
using DbFactory = SelsaRix.UploaderWcfServiceLibrary.Db.DbFactory;
using Xunit;

namespace SelsaRix.Tests
{
    public class UploaderServiceTests
    {
        // Each run of the service is its own app domain, as each start of the service process is:
        // the service keeps its queue and worker in static state.
        private static T InNewRun<T>(Func<ServiceRun, T> action)
        {
            // Not shadow-copied, so SQLite finds its native library beside its assembly.
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ShadowCopyFiles = "false";
            // The domain is not unloaded: Mono cannot unload one that holds the service's threads.
            var domain = AppDomain.CreateDomain("uploader-run", null, setup);
            // CreateInstanceAndUnwrap creates ServiceRun in the new domain and returns a proxy to
            // it, so every call on run executes there. Whatever the action returns must cross
            // back; these tests return enum arrays and bools.
            var run = (ServiceRun)domain.CreateInstanceAndUnwrap(typeof(ServiceRun).Assembly.FullName, typeof(ServiceRun).FullName);
            return action(run);
        }

        [Fact]
        public void QueuedRequestIsKeptInSQLiteAndRestoredAfterRestart()
        {
            // A fresh GUID folder gives each test an empty database.
            var folder = Path.Combine(Path.GetTempPath(), "uploader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var thumbnail = Path.Combine(folder, "R1.png");
            // Three arbitrary bytes, only so the thumbnail file named in the request exists.
            File.WriteAllBytes(thumbnail, new byte[] { 1, 2, 3 });

            // Two separate runs share only the folder. The first queues a request with the service
            // stopped; the second starts a new service against the same database.
            var queued = InNewRun(run => run.QueueWhileStopped(folder, thumbnail));
            var restored = InNewRun(run => run.StatesAfterStart(folder));

            // The request waits as New while the service is stopped, and it is Uploaded after the
            // restarted service's worker has handled it.
            Assert.Equal(new[] { EUploadStatus.New }, queued);
            Assert.Equal(new[] { EUploadStatus.Uploaded }, restored);
        }

        [Fact]
        public void RestartAfterAStopThatCancelledTheWorkerBeforeItRanSucceeds()
        {
            var folder = Path.Combine(Path.GetTempPath(), "uploader-" + Guid.NewGuid().ToString("N"));

            Assert.True(InNewRun(run => run.StopRestartAndStopBeforeTheWorkerRunsThenRestart(folder)));
        }

        [Fact]
        public void HostProcessAnswersUploadState()
        {
            // The host takes its listening address as its command-line argument, and the port
            // comes from ApiServerFixture.FreePort.
            var address = $"http://127.0.0.1:{ApiServerFixture.FreePort()}/SelsaRix/UploaderService";
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "131_SelsaRixUploaderWcfServiceLibrar.exe");
            // Stdout is redirected so the test can read the host's first line. Stdin is redirected
            // so the test can end the host by writing to it.
            var start = new System.Diagnostics.ProcessStartInfo("mono", $"\"{exe}\" {address}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (var host = System.Diagnostics.Process.Start(start))
            {
                try
                {
                    // ReadLine blocks until the host prints its first line, and only after that
                    // does the test call the service. The line must contain the address.
                    Assert.Contains(address, host.StandardOutput.ReadLine());
                    var factory = new System.ServiceModel.ChannelFactory<IUploaderService>(new System.ServiceModel.BasicHttpBinding(), address);
                    var state = factory.CreateChannel().GetUploads();

                    Assert.True(state.activeStatus);
                    Assert.False(string.IsNullOrEmpty(state.serviceVersion));
                }
                finally
                {
                    // The host is sent an empty line to end it. If it has not exited within 10
                    // seconds it is killed, so no process outlives the test.
                    host.StandardInput.WriteLine();
                    if (!host.WaitForExit(10000))
                        host.Kill();
                }
            }
        }

        [Fact]
        public void RequestWithoutBomDocumentIsRefused()
        {
            var folder = Path.Combine(Path.GetTempPath(), "uploader-" + Guid.NewGuid().ToString("N"));

            // The request has a null bomDocumentId, and UploadFiles must report it as not
            // accepted.
            var accepted = InNewRun(run => run.Send(folder, null, Path.Combine(folder, "R1.png")));

            Assert.False(accepted);
        }
    }

    /// <summary>
    /// Runs inside the domain created by InNewRun. Every public method first sets
    /// DbFactory.BasePath and only then constructs an UploaderService, so the service opens the
    /// database in the given folder.
    /// </summary>
    public class ServiceRun : MarshalByRefObject
    {
        public EUploadStatus[] QueueWhileStopped(string dbFolder, string filePath)
        {
            DbFactory.BasePath = dbFolder;
            var service = new UploaderService();
            // Stopping the service before sending keeps the request queued rather than handed to a
            // worker.
            service.SetActiveState(false);
            // A refused request returns null instead of states, which makes the test's equality
            // assertion fail.
            if (!Send(service, "bom-1", filePath))
                return null;
            return service.GetUploads().files.Select(f => f.status).ToArray();
        }

        public EUploadStatus[] StatesAfterStart(string dbFolder)
        {
            DbFactory.BasePath = dbFolder;
            var service = new UploaderService();
            // Polls every 100 ms until no request is New, or until 20 seconds have passed.
            // Whatever states it holds at that point are returned, so a timeout shows up as a
            // failed assertion and not as an exception.
            var deadline = DateTime.Now.AddSeconds(20);
            EUploadStatus[] states;
            do
            {
                Thread.Sleep(100);
                states = service.GetUploads().files.Select(f => f.status).ToArray();
            } while (states.Contains(EUploadStatus.New) && DateTime.Now < deadline);
            return states;
        }

        public bool StopRestartAndStopBeforeTheWorkerRunsThenRestart(string dbFolder)
        {
            DbFactory.BasePath = dbFolder;
            var service = new UploaderService();
            // The worker that this restart starts waits on the exclusive scheduler until the task
            // ends, so the stop after it cancels it before it runs.
            Task.Factory.StartNew(() =>
            {
                service.SetActiveState(false);
                service.SetActiveState(true);
                service.SetActiveState(false);
            }, CancellationToken.None, TaskCreationOptions.None, new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler).Wait();
            // This start follows a stop that cancelled a worker before it ran. It must leave the
            // service active.
            service.SetActiveState(true);
            return service.GetUploads().activeStatus;
        }

        public bool Send(string dbFolder, string bomDocumentId, string filePath)
        {
            DbFactory.BasePath = dbFolder;
            return Send(new UploaderService(), bomDocumentId, filePath);
        }

        private static bool Send(UploaderService service, string bomDocumentId, string filePath)
        {
            return service.UploadFiles(new UploadFilesRequest
            {
                requestId = "request-1",
                bomDocumentId = bomDocumentId,
                projectName = "Board",
                configuration = new UploadConfiguration
                {
                    selsaRixUrl = "http://127.0.0.1:1/",
                    selsaRixLogin = "designer@example.com",
                    selsaRixPassword = "s3cret",
                    storageSettings = "{}"
                },
                files = new List<UploadFile> { new UploadFile { sourceId = "R1", filePath = filePath, fileType = "Thumbnail" } }
            });
        }
    }
}
