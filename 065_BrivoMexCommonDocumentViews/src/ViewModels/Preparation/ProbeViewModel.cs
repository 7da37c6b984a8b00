using System.Linq;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Preparation
{
    /// <summary>
    /// A probe row. A differential voltage probe is one row for its positive probe, which names its
    /// negative partner; the negative probe gets no row of its own.
    /// </summary>
    public class ProbeViewModel : NotifyPropertyChangedBase
    {
        private readonly ProbeSource model;
        private readonly IRepository repository;

        private ProbeViewModel(ProbeSource model, ProbeSource negativeProbe, IRepository repository)
        {
            this.model = model;
            NegativeProbe = negativeProbe;
            this.repository = repository;
        }

        /// <summary>
        /// Null for the negative probe of a differential pair.
        /// </summary>
        public static ProbeViewModel Create(ProbeSource source, PreparationModel preparation, IRepository repository)
        {
            if (source.IsVdNegProbe)
            {
                return null;
            }

            ProbeSource negativeProbe = source.IsVdPosProbe
                ? preparation.Probes.FirstOrDefault(x => x.IsVdNegProbe && x.Id == source.Id && x.DocumentId == source.DocumentId)
                : null;
            return new ProbeViewModel(source, negativeProbe, repository);
        }

        public ProbeSource NegativeProbe { get; }

        public string Name => NegativeProbe == null ? model.Name : model.Name + " - " + NegativeProbe.Name;
        public string Value => model.Value;
        public uint Color => model.Color;

        public bool Used
        {
            get => model.Used;
            set
            {
                if (model.Used == value)
                {
                    return;
                }
                model.Used = value;
                if (NegativeProbe != null)
                {
                    NegativeProbe.Used = value;
                }
                repository.SetNeedVerification();
                OnPropertyChanged();
            }
        }
    }
}
