/*
 * Data contracts for switched-mode voltage regulators. The shared base copies the efficiency flag
 * and value, the fixed current and four terminals on save, and its SetModelData writes them back
 * onto a new model. The plain variant adds nothing; the sense variant adds two sense terminals. On
 * load, ToObject creates the concrete model, and each SetModelData layer first calls the layer
 * beneath it, ending with the VRMModelData fields, before setting its own.
 */
using PDNA.DataModel;
using System;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Serialization.Data
{
	[DataContract]
	abstract class SwitchedModeVRMModelDataBase : VRMModelData
	{
		[DataMember]
		public Boolean EnableEfficiency { get; set; }
		[DataMember]
		public Double EfficiencyParameter { get; set; }
		[DataMember]
		public Double FixedCurrentParameter { get; set; }
		[DataMember]
		public TerminalModelData InPlusTerminal { get; set; }
		[DataMember]
		public TerminalModelData InMinusTerminal { get; set; }
		[DataMember]
		public TerminalModelData OutPlusTerminal { get; set; }
		[DataMember]
		public TerminalModelData OutMinusTerminal { get; set; }

		/// <summary>
		/// base(model) copies the shared regulator fields before the switched-mode fields below.
		/// </summary>
		public SwitchedModeVRMModelDataBase(
			SwitchedModeVRMModelBase model)
			: base(model)
		{
			EnableEfficiency = model.EnableEfficiency;
			EfficiencyParameter = model.EfficiencyParameter;
			FixedCurrentParameter = model.FixedCurrentParameter;

			InPlusTerminal = TerminalModelData.FromObject(model.InPlusTerminal);
			InMinusTerminal = TerminalModelData.FromObject(model.InMinusTerminal);
			OutPlusTerminal = TerminalModelData.FromObject(model.OutPlusTerminal);
			OutMinusTerminal = TerminalModelData.FromObject(model.OutMinusTerminal);
		}

		protected void SetModelData(SwitchedModeVRMModelBase model,
			IPdnaObjectUpdateService service)
		{
			// The one-argument overload, inherited from VRMModelData, sets the common regulator
			// fields first.
			SetModelData(model);

			model.EnableEfficiency = EnableEfficiency;
			model.EfficiencyParameter = EfficiencyParameter;
			model.FixedCurrentParameter = FixedCurrentParameter;
			// Each terminal is rebuilt through the service, and a null terminal throws.
			model.InPlusTerminal = InPlusTerminal.ToObject(service);
			model.InMinusTerminal = InMinusTerminal.ToObject(service);
			model.OutPlusTerminal = OutPlusTerminal.ToObject(service);
			model.OutMinusTerminal = OutMinusTerminal.ToObject(service);
		}
	}

	[DataContract]
	class SwitchedModeVRMModelData : SwitchedModeVRMModelDataBase
	{
		public SwitchedModeVRMModelData(
			SwitchedModeVRMModel model)
			: base(model) { }

		public override CompPinModel ToObject(
			IPdnaObjectUpdateService service)
		{
			// The concrete model is created here because the base class only fills in fields.
			var model = new SwitchedModeVRMModel();
			SetModelData(model, service);

			return model;
		}
	}

	[DataContract]
	class SwitchedModeSenseVRMModelData : SwitchedModeVRMModelDataBase
	{
		[DataMember]
		public TerminalModelData SensePlusTerminal { get; set; }
		[DataMember]
		public TerminalModelData SenseMinusTerminal { get; set; }

		public SwitchedModeSenseVRMModelData(
			SwitchedModeSenseVRMModel model)
			: base(model)
		{
			SensePlusTerminal =
				TerminalModelData.FromObject(model.SensePlusTerminal);
			SenseMinusTerminal =
				TerminalModelData.FromObject(model.SenseMinusTerminal);
		}

		/// <summary>
		/// Called with a SwitchedModeSenseVRMModel, this overload is a better match than the base
		/// one. It runs the base overload first, so every inherited field is set before the sense
		/// terminals.
		/// </summary>
		protected void SetModelData(SwitchedModeSenseVRMModel model,
			IPdnaObjectUpdateService service)
		{
			base.SetModelData(model, service);

			// Both sense terminals must be present, or this throws.
			model.SensePlusTerminal = SensePlusTerminal.ToObject(service);
			model.SenseMinusTerminal = SenseMinusTerminal.ToObject(service);
		}

		public override CompPinModel ToObject(
			IPdnaObjectUpdateService service)
		{
			// Passing the sense model selects the sense overload of SetModelData, so all terminal
			// layers are filled.
			var model = new SwitchedModeSenseVRMModel();
			SetModelData(model, service);

			return model;
		}
	}
}
