using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Compiler;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>
    /// Colours nets by name in the project's net colours: a net together with the nets it is made
    /// of on each sheet instance, so all of its wires take the colour.
    /// </summary>
    public class NetColorUtils
    {
        private readonly ProjectAdapter project;
        private readonly HashSet<string> netNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public NetColorUtils(ProjectAdapter project)
        {
            this.project = project;
        }

        /// <summary>Adds the net's name and the names of its local nets; a null net adds nothing.</summary>
        public void CollectNetNamesForNetColor(NetAdapter net)
        {
            if (net == null)
            {
                return;
            }

            netNames.Add(net.DM_FullNetName());
            if (project.TryGetLocalNets(net.Id, out var localNets))
            {
                foreach (var localNet in localNets)
                {
                    netNames.Add(localNet.DM_FullNetName());
                }
            }
        }

        /// <summary>Gives every collected name the colour and refreshes the colour cache the sheets are drawn with.</summary>
        public void AssignNetColorToNetNames(uint color)
        {
            var container = SchCompilator.Instance?.GetDDMProject(project.ProjectData.ProjectFilePath);
            if (container == null)
            {
                return;
            }

            foreach (var netName in netNames)
            {
                container.SetNetColorByName(netName, color);
            }

            (container as ProjectContainer)?.UpdateNetColorsCacheIfRequired();
        }
    }
}
