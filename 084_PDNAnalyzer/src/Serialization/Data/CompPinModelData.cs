/*
 * Abstract root of the serialized pin model hierarchy. The KnownType list tells the
 * DataContractSerializer which concrete subclasses may appear where this base type is declared,
 * such as a network's PinModels array.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [KnownType(typeof(BatterySourceModelData))]
    [KnownType(typeof(CurrentLoadModelData))]
    [KnownType(typeof(ResisterLoadModelData))]
    [KnownType(typeof(PassiveModelData))]
    [KnownType(typeof(LinearVRMModelData))]
    [KnownType(typeof(SwitchedModeVRMModelData))]
    [KnownType(typeof(SwitchedModeSenseVRMModelData))]
    [KnownType(typeof(SeriesElementModelData))]
    [DataContract(Name = "CompPinModel")]
    internal abstract class CompPinModelData
    {
        /// <summary>
        /// Each subclass rebuilds its own concrete model type and resolves its terminals through
        /// the service.
        /// </summary>
        public abstract CompPinModel ToObject(IPdnaObjectUpdateService service);
    }
}
