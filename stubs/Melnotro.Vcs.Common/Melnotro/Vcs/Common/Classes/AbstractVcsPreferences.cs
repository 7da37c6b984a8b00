// Stand-in for the host's Melnotro.Vcs.Common.Classes.AbstractVcsPreferences: a provider's list of design vaults, kept in the host's options.
using System;
using System.Collections.Generic;
using DXP;
using RT_ClientServerInterface;

namespace Melnotro.Vcs.Common.Classes
{
    public abstract class AbstractVcsPreferences
    {
        private readonly List<IVcsDesignVault> designVaults = new List<IVcsDesignVault>();

        protected IList<IVcsDesignVault> DesignVault => designVaults;

        public abstract void LoadFromIni();

        public abstract void SaveToIni();

        protected abstract IVcsDesignVault CreateDesignVault();

        public IVcsDesignVault AddDesignVault()
        {
            var designVault = CreateDesignVault();
            designVaults.Add(designVault);
            return designVault;
        }

        public IVcsDesignVault GetDesignVault(int index) => designVaults[index];

        public int DesignVaultCount() => designVaults.Count;

        public void ClearDesignVaults() => designVaults.Clear();

        /// <summary>Reads the vaults saved under "ProviderTypeId_DesignVaultN" sections; the count sits in the "ProviderTypeId" section.</summary>
        protected void LoadFromIni(IOptionsReader reader, string providerTypeId)
        {
            designVaults.Clear();
            if (reader == null || !int.TryParse(reader.ReadString(providerTypeId, "DesignVaultCount", "0"), out var count))
                return;
            for (var i = 0; i < count; i++)
            {
                var section = providerTypeId + "_DesignVault" + i;
                var designVault = AddDesignVault();
                designVault.SetName(reader.ReadString(section, "Name", string.Empty));
                designVault.SetRepositoryAddress(reader.ReadString(section, "RepositoryAddress", string.Empty));
                designVault.SetActivated(bool.TryParse(reader.ReadString(section, "Activated", "True"), out var activated) && activated);
                if (Enum.TryParse(reader.ReadString(section, "RepositoryType", string.Empty), out TRepositoryType repositoryType))
                    designVault.SetRepositoryType(repositoryType);
                if (Enum.TryParse(reader.ReadString(section, "CreateKind", string.Empty), out TCreateKind createKind))
                    designVault.SetCreateKindKind(createKind);
            }
        }

        protected void SaveToIni(IOptionsWriter writer, string providerTypeId)
        {
            if (writer == null)
                return;
            writer.WriteString(providerTypeId, "DesignVaultCount", designVaults.Count.ToString());
            for (var i = 0; i < designVaults.Count; i++)
            {
                var section = providerTypeId + "_DesignVault" + i;
                var designVault = designVaults[i];
                writer.WriteString(section, "Name", designVault.GetName());
                writer.WriteString(section, "RepositoryAddress", designVault.GetRepositoryAddress());
                writer.WriteString(section, "Activated", designVault.GetActivated().ToString());
                writer.WriteString(section, "RepositoryType", designVault.GetRepositoryType().ToString());
                writer.WriteString(section, "CreateKind", designVault.GetCreateKindKind().ToString());
            }
        }
    }
}
