/*
 * Checks that TemplatesLoader lists local schematic templates only when the workspace preferences
 * choose the local source. WorkspaceWithTemplates builds a workspace whose preferences answer that
 * source, plus a template manager that returns the local list or an empty server list for
 * schematic requests. It then installs a client returning that workspace as the global client.
 * LoadSchematicTemplates subscribes to OnTemplatesLoaded, asks for schematic templates and returns
 * whatever the event delivered.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using Melnotro.Controls.Wpf;
using RT_ClientServerInterface;
using RT_Workspace;
using Xunit;

namespace IppProviders.Tests
{
    public class SdTemplatesTests
    {
        private static IWorkspace WorkspaceWithTemplates(TTemplateSource source, params string[] localFiles)
        {
            var workspace = HostObject.Create<IWorkspace>();
            HostObject.Answer(workspace.DM_Preferences(), "GetTemplateSource", source);
            var list = HostObject.Create<ITemplateInfoList>();
            // Each path becomes a template info whose display name is the file name without its
            // extension, so /t/A4.SchDot shows as A4.
            HostObject.Answer(list, "GetEnumerable", localFiles.Select(file =>
            {
                var info = HostObject.Create<ITemplateInfo>();
                HostObject.Answer(info, "FullFileName", file);
                HostObject.Answer(info, "DisplayName", System.IO.Path.GetFileNameWithoutExtension(file));
                return info;
            }).ToArray());
            var manager = HostObject.Create<ITemplateManager>();
            var serverList = HostObject.Create<ITemplateInfoList>();
            HostObject.Answer(serverList, "GetEnumerable", new ITemplateInfo[0]);
            // Lists are given only for the schematic kind; any other kind gets null. For
            // schematics, the local source gets the filled list and any other source gets the
            // empty one.
            HostObject.Answer(manager, "GetTemplateList", args => (TTemplateKind)args[1] != TTemplateKind.TK_Schematic ? null
                : (TTemplateSource)args[0] == TTemplateSource.FS_SourceLocal ? list : serverList);
            HostObject.Answer(workspace, "DM_GetTemplateManager", manager);
            var client = HostObject.Create<IClient>();
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            // The global client is how the loader reaches this workspace, and each call replaces
            // the previous client.
            DXP.GlobalVars.Client = client;
            return workspace;
        }

        private static List<FileDescriptor> LoadSchematicTemplates()
        {
            // loaded stays null unless the event fires, so even an empty result needs the callback
            // to have run.
            List<FileDescriptor> loaded = null;
            var loader = new TemplatesLoader();
            // The test relies on the event firing before GetSchematicTemplates returns, since the
            // result is read on the next line.
            loader.OnTemplatesLoaded += files => loaded = files.ToList();
            loader.GetSchematicTemplates();
            return loaded;
        }

        [Fact]
        public void LoaderListsTheLocalSchematicTemplatesOnlyWhenTheWorkspaceTakesLocalOnes()
        {
            WorkspaceWithTemplates(TTemplateSource.FS_SourceLocal, @"/t/A4.SchDot", @"/t/A3.SchDot");
            var local = LoadSchematicTemplates();
            // The files keep the manager's order, A4 before A3, and every one counts as local.
            Assert.Equal(new[] { "/t/A4.SchDot", "/t/A3.SchDot" }, local.Select(f => f.FileName));
            Assert.All(local, f => Assert.Equal(TemplateLocation.Local, f.Location));
            Assert.Equal("A4", local[0].DisplayName);

            WorkspaceWithTemplates(TTemplateSource.FS_SourceServer, @"/t/A4.SchDot");
            // With the server source nothing is listed, the local A4 included, because the server
            // list is empty.
            Assert.Empty(LoadSchematicTemplates());
        }
    }
}
