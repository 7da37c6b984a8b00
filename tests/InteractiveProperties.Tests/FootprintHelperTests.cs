/*
 * Checks how FootprintHelper resolves a schematic footprint for the component preview. A footprint
 * the component lists is matched by name and previewed from its own library file. Otherwise the
 * PCB footprint service is asked. An empty answer gives either "Not found" or an unloaded result.
 */
using System.Collections.Generic;
using Interop;
using InteractiveProperties.Providers.SCH.Views.Extensions;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.Interfaces.ComponentService.Data;
using Melnotro.Edp.UI.Classes;
using Melnotro.Edp.UI.Contracts;
using Melnotro.Edp.UI.Contracts.Services;
using RT_Library;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class FootprintHelperTests
    {
        /// <summary>
        /// The identifier kind may be null. The library identifier is always "Lib.PcbLib", and the
        /// results below never report it.
        /// </summary>
        private static ISchFootprint Footprint(string name, TLibIdentifierKind? kind)
        {
            var footprint = HostObject.Create<ISchFootprint>();
            HostObject.Answer(footprint, nameof(ISchFootprint.Name), name);
            HostObject.Answer(footprint, nameof(ISchFootprint.LibIdentifierKind), kind);
            HostObject.Answer(footprint, nameof(ISchFootprint.LibraryIdentifier), "Lib.PcbLib");
            return footprint;
        }

        /// <summary>
        /// Builds component details marked as managed, with the given footprints; IsManaged carries
        /// through to the result.
        /// </summary>
        private static ComponentPreviewModel Preview(params PreviewModel[] footprints) =>
            new ComponentPreviewModel(new ComponentDetails { Footprints = footprints, Source = "Vault", IsManaged = true }, string.Empty);

        [Fact]
        public void TheComponentsOwnFootprintIsMatchedByNameAndPreviewedFromItsLibraryFile()
        {
            var service = HostObject.Create<IPcbFootprintService>();
            // The name "soic8" matches the component's "SOIC8" regardless of case.
            var data = FootprintHelper.GetFootprintByCurrentItem(service, Preview(new PreviewModelLocalLibrary("SOIC8", "/libs/Ic.PcbLib")), Footprint("soic8", null));

            Assert.Equal("/libs/Ic.PcbLib", data.Library);
            // The preview takes its path from the matched library file, and the pattern keeps the
            // component's own spelling.
            Assert.Equal("/libs/Ic.PcbLib", data.PcbPreviewModel.FilePath.Value.Result);
            Assert.Equal("SOIC8", data.PcbPreviewModel.Pattern.Value.Result);
            Assert.True(data.IsLoaded && data.IsManaged);
        }

        [Fact]
        public void AFootprintTheComponentLacksIsAskedOfTheServiceAndOtherwiseNotLoadedOrNotFound()
        {
            var keys = new List<KeyPcbFootprint>();
            PcbFootprintInfo answer = null;
            var service = HostObject.Create<IPcbFootprintService>();
            // Records each key and returns whatever answer holds at that moment, so later
            // assignments change the reply.
            HostObject.Answer(service, nameof(IPcbFootprintService.GetFootprint), args => { keys.Add((KeyPcbFootprint)args[0]); return answer; });
            var preview = Preview(new PreviewModelLocalLibrary("SOIC8", "/libs/Ic.PcbLib"));
            var footprint = Footprint("QFN16", TLibIdentifierKind.eLibIdentifierKindPath);

            // With no answer and the flag unset, the result is simply not loaded. With the flag
            // set, it reads "Not found".
            Assert.False(FootprintHelper.GetFootprintByCurrentItem(service, preview, footprint).IsLoaded);
            Assert.Equal("Not found", FootprintHelper.GetFootprintByCurrentItem(service, preview, footprint, true).Library);
            Assert.Equal("Not found", FootprintHelper.GetFootprintByCurrentItem(service, preview, Footprint("QFN16", null), true).Library);
            // Three lookups recorded only two keys, so one "Not found" came without asking the
            // service.
            Assert.Equal(2, keys.Count);
            Assert.Equal("QFN16", keys[0].Name);

            answer = new PcbFootprintInfo { LibraryPath = "/libs/Qfn.PcbLib", LibrarySource = "Qfn.PcbLib" };
            var found = FootprintHelper.GetFootprintByCurrentItem(service, preview, footprint);
            // Library shows the answer's LibrarySource, while the preview loads from LibraryPath.
            Assert.Equal("Qfn.PcbLib", found.Library);
            Assert.Equal("/libs/Qfn.PcbLib", found.PcbPreviewModel.FilePath.Value.Result);

            // An empty library path counts as not found.
            answer = new PcbFootprintInfo { LibraryPath = "" };
            Assert.Equal("Not found", FootprintHelper.GetFootprintByCurrentItem(service, preview, footprint).Library);
        }
    }
}
