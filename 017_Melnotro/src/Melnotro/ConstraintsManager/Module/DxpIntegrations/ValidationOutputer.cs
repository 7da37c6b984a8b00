/*
 * Sends validation conclusions for one constraint document to the DXP messages panel, either at
 * once or buffered between nested BeginUpdate and EndUpdate calls. While a batch is open, Output
 * only queues conclusions. The outermost EndUpdate groups them by validation kind and turns four
 * kinds into one summary message per rule type and scopes, scope pair or scope name, listing the
 * single rules or conclusions as sub-items. Messages and sub-items carry a cross-probe callback
 * built from the document id and the identity of the rule or constraint. Messages can be cleared
 * by document file name or by message class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Helpers;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Validation.ValidationResults;
using DXP;
using RT_ClientServerInterface;

namespace Melnotro.ConstraintsManager.Module.DxpIntegrations
{
	public class ValidationOutputer: IValidationConclusionOutputer
	{
		private readonly IConstraintDocument constraintDocument;

		public ValidationOutputer(IConstraintDocument constraintDocument)
		{
			this.constraintDocument = constraintDocument;
		}

		/// <summary>
		/// Non-null only while a batch is open; Output appends here instead of emitting, and
		/// OnEndUpdate drains it.
		/// </summary>
		private List<IValidationConclusion> conclusionsForOutput;
		private IDXPMessagesManager messagesManager;
		/// <summary>
		/// Fetched lazily from the workspace and cached once non-null; a null result is not cached,
		/// so the next access tries again, and until then the ?. calls do nothing.
		/// </summary>
		private IDXPMessagesManager DxpMessagesManager =>
			messagesManager ?? (messagesManager = DxpHelper.Workspace?.DM_MessagesManager());
		/// <summary>
		/// Serves both as the message source and as the prefix of cross-probe process names, e.g.
		/// ConstraintsManager:CrossProbeToRule.
		/// </summary>
		private string ServerName => "ConstraintsManager";
		private string DocumentIdParameterName => "DocumentId";
		private string DocumentFileName => constraintDocument.DocumentFileName;

		/// <summary>
		/// Nesting depth of BeginUpdate calls. Only the outermost pair starts the buffering and the
		/// manager update, and ends them, so Begin, Begin, End, End flushes once, on the second
		/// End.
		/// </summary>
		private int updateCount = 0;
		public void BeginUpdate()
		{
			if (updateCount == 0)
			{
				DxpMessagesManager?.BeginUpdate();
				OnBeginUpdate();
			}
			updateCount++;
		}

		public void EndUpdate()
		{
			updateCount--;
			if (updateCount == 0)
			{
				// The flush comes before the manager's EndUpdate, so buffered messages are added
				// inside the same manager update.
				OnEndUpdate();
				DxpMessagesManager?.EndUpdate();
			}
		}

		public void Clear()
		{
			// Clears by the document file name, the same name Output attaches to each message.
			DxpMessagesManager?.ClearMessagesForDocument(DocumentFileName);
		}

		public void ClearMessagesOfClass(ValidationKind validationKind)
		{
			// The class is the Name of the enum member's DisplayAttribute; messages are written
			// with classes from EnumHelper.GetDisplayValue, so the two must agree for this to find
			// them.
			var messageClass = GetDisplayAttributeName(validationKind);
			DxpMessagesManager?.ClearMessagesOfClass(messageClass);
		}

		/// <summary>
		/// Throws ArgumentException for non-enum values and returns null when the member has no
		/// DisplayAttribute.
		/// </summary>
		private string GetDisplayAttributeName(object value)
		{
			var type = value.GetType();
			if (!type.IsEnum)
				throw new ArgumentException($"Type {type} is not an enum");
			var field = type.GetField(value.ToString());
			var displayAttribute = field?.GetCustomAttribute<DisplayAttribute>();
			return displayAttribute?.Name;
		}

		/// <summary>
		/// Every message goes through here with ServerName as source and the document file name
		/// attached; nothing is added when no messages manager is available.
		/// </summary>
		private void Output(string messageClass,
			string messageText,
			int imageIndex,
			string messageCallBackProcess,
			string messageCallBackParameters,
			IDXPMessageItemDetails details)
		{
			DxpMessagesManager?.AddMessage2(
				messageClass,
				messageText,
				ServerName,
				DocumentFileName,
				messageCallBackProcess,
				messageCallBackParameters,
				imageIndex,
				false,
				string.Empty,
				string.Empty,
				details);
		}

		/// <summary>
		/// Maps the conclusion kind to a panel image index; kinds other than error, warning and
		/// note get 0.
		/// </summary>
		private int GetImageIndex(IValidationConclusion conclusion)
		{
			switch (conclusion.Kind)
			{
				case ConclusionKind.Error:
					return 201;

				case ConclusionKind.Warning:
					return 200;

				case ConclusionKind.Note:
					return 199;

				default:
					return 0;
			}
		}

		private string GetMessageClass(IValidationConclusion conclusion)
		{
			return EnumHelper.GetDisplayValue(conclusion.ValidationKind);
		}

		/// <summary>
		/// Constraints and rules get their own process name and a parameter list of DocumentId and
		/// Identity; any other object, null included, yields empty strings, so that message has no
		/// cross-probe.
		/// </summary>
		private void GetCrossProbeCallBack(object obj, out string process, out string parameters)
		{
			if (obj is IConstraintData constraintData)
			{
				process = ServerName + ":CrossProbeToConstraint";
				var lst = new ParameterList();
				lst.AddParameter(DocumentIdParameterName, constraintDocument.DocumentId);
				lst.AddParameter("Identity", constraintData.Identity);
				parameters = lst.ToString();
				return;
			}
			if (obj is IRuleData ruleData)
			{
				process = ServerName + ":CrossProbeToRule";
				var lst = new ParameterList();
				lst.AddParameter(DocumentIdParameterName, constraintDocument.DocumentId);
				lst.AddParameter("Identity", ruleData.Identity);
				parameters = lst.ToString();
				return;
			}
			process = string.Empty;
			parameters = string.Empty;
		}

		private void OnBeginUpdate()
		{
			// A fresh list per batch; its non-null state is what makes Output buffer.
			conclusionsForOutput = new List<IValidationConclusion>();
		}
		
		private void OnEndUpdate()
		{
			// ToArray forces the grouping, then the field is cleared so that the default branch,
			// which calls the public Output again, emits directly instead of queuing into the
			// batch being flushed.
			var conclusionGroups = conclusionsForOutput.GroupBy(c=>c.ValidationKind).ToArray();
			conclusionsForOutput = null;
			
			foreach (var conclusionGroup in conclusionGroups)
			{
				// Each cast assumes that conclusions of that kind are of the named conclusion
				// type; a mismatch throws InvalidCastException while the group is enumerated.
				switch (conclusionGroup.Key)
				{
					case ValidationKind.SameObjectWithDifferentValues:
						OutputSameObjectWithDifferentValuesConclusions(conclusionGroup.Cast<SameScopedObjectsConclusion>());
						break;
					case ValidationKind.DuplicateRules:
						OutputDuplicateRulesConclusions(conclusionGroup.Cast<SameScopedObjectsConclusion>());
						break;
					case ValidationKind.OverlappingClassMember:
						OutputOverlappingClassMemberConclusions(conclusionGroup.Cast<OverlappingClassMemberConclusion>());
						break;
					case ValidationKind.DeadScope:
						OutputDeadRulesConclusions(conclusionGroup.Cast<DeadScopeConclusion>());
						break;
					default:
						Output(conclusionGroup);
						break;
				}
			}
		}

		private IDXPMessageItemDetails GetDetails(IValidationConclusion conclusion)
		{
			// Conclusions without internal conclusions get no details tree and pass null.
			if (!conclusion.InternalConclusions.Any())
				return null;
			
			var messagesItemDetails = DxpMessagesManager.CreateMesssageItemDetails();
			var messageSubItem = messagesItemDetails.GetRootItem();

			foreach (var internalConclusion in conclusion.InternalConclusions)
			{
				GetCrossProbeCallBack(internalConclusion.Object, out var processName,
					out var processParameter);
				messageSubItem.AddSubItem(internalConclusion.Description, 0, processName, processParameter);
			}

			return messagesItemDetails;
		}

		/// <summary>
		/// Public entry point: while a batch is open it only queues; otherwise it emits one message
		/// with its own callback and any internal conclusions as sub-items.
		/// </summary>
		public void Output(IValidationConclusion conclusion)
		{
			if (conclusionsForOutput != null)
			{
				conclusionsForOutput.Add(conclusion);
				return;
			}
			GetCrossProbeCallBack(conclusion.Object, out var processName, out var processParameter);
			Output(GetMessageClass(conclusion), conclusion.Description, GetImageIndex(conclusion), processName, processParameter, GetDetails(conclusion));
		}
		
		private void Output(IEnumerable<IValidationConclusion> conclusions)
		{
			foreach (var conclusion in conclusions)
			{
				Output(conclusion);
			}
		}

		private void OutputSameObjectWithDifferentValuesConclusions(IEnumerable<SameScopedObjectsConclusion> conclusions)
		{
			// The key joins rule type and scopes text with a newline, so all pairs of rule type T
			// over the same scopes become one message.
			var conclusionGroups =
				conclusions.GroupBy(
					c => $"{((IRuleData)c.Object).RuleType}\n{c.Scopes}");
			foreach (var conclusionGroup in conclusionGroups)
			{
				OutputSameObjectWithDifferentValuesGroup(conclusionGroup);
			}
		}

		private void OutputSameObjectWithDifferentValuesGroup(IEnumerable<SameScopedObjectsConclusion> conclusionGroup)
		{
			// A rule can sit in several pairs, e.g. pairs (A,B), (A,C) and (B,C); the set keeps
			// each rule once, giving three sub-items.
			var rules = new HashSet<IRuleData>();
			foreach (var conclusion in conclusionGroup)
			{
				rules.Add((IRuleData) conclusion.Object);
				rules.Add((IRuleData)conclusion.Object2);
			}
			
			var messagesItemDetails = DxpMessagesManager.CreateMesssageItemDetails();
			var messageSubItem = messagesItemDetails.GetRootItem();
			foreach (var rule in rules)
			{
				GetCrossProbeCallBack(rule, out var processName,
					out var processParameter);
				messageSubItem.AddSubItem(rule.ToString(), 0, processName, processParameter);
			}

			// The summary message takes its class, image and callback from the first conclusion of
			// the group.
			var firstConclusion = conclusionGroup.First();
			var baseRuleTypeName = EnumHelper.GetDisplayValue(((IRuleData) firstConclusion.Object).RuleType);
			GetCrossProbeCallBack(firstConclusion.Object, out var processName1, out var processParameter1);
			Output(GetMessageClass(firstConclusion), $"A group of rules \"{baseRuleTypeName}\" with the same scoupes but different values was found",
				GetImageIndex(firstConclusion), processName1, processParameter1,  messagesItemDetails);
		}

		private void OutputDuplicateRulesConclusions(IEnumerable<SameScopedObjectsConclusion> conclusions)
		{
			var conclusionGroups = conclusions.GroupBy(c => $"{((IRuleData) c.Object).RuleType}\n{c.Scopes}");
			foreach (var conclusionGroup in conclusionGroups)
			{
				OutputDuplicateRulesGroup(conclusionGroup);
			}
		}

		/// <summary>
		/// Builds the same layout as the different-values group, differing only in the message
		/// text.
		/// </summary>
		private void OutputDuplicateRulesGroup(IEnumerable<SameScopedObjectsConclusion> conclusionGroup)
		{
			var rules = new HashSet<IRuleData>();
			foreach (var conclusion in conclusionGroup)
			{
				rules.Add((IRuleData) conclusion.Object);
				rules.Add((IRuleData) conclusion.Object2);
			}

			var messagesItemDetails = DxpMessagesManager.CreateMesssageItemDetails();
			var messageSubItem = messagesItemDetails.GetRootItem();
			foreach (var rule in rules)
			{
				GetCrossProbeCallBack(rule, out var processName,
					out var processParameter);
				messageSubItem.AddSubItem(rule.ToString(), 0, processName, processParameter);
			}

			var firstConclusion = conclusionGroup.First();
			var baseRuleTypeName = EnumHelper.GetDisplayValue(((IRuleData) firstConclusion.Object).RuleType);
			GetCrossProbeCallBack(firstConclusion.Object, out var processName1, out var processParameter1);
			Output(GetMessageClass(firstConclusion), $"Duplicates of rules \"{baseRuleTypeName}\" was found",
				GetImageIndex(firstConclusion), processName1, processParameter1, messagesItemDetails);
		}
		
		/// <summary>
		/// Collects overlapping-member conclusions that concern the same two scopes, whatever their
		/// order.
		/// </summary>
		private class ScopePair
		{
			public ScopePair(BaseScopeData scope1, BaseScopeData scope2)
			{
				Scope1 = scope1;
				Scope2 = scope2;
			}

			public List<OverlappingClassMemberConclusion> Conclusions { get; } = new List<OverlappingClassMemberConclusion>();
			
            public BaseScopeData Scope1 { get; }
            
            public BaseScopeData Scope2 { get; }

			private bool Fitted(BaseScopeData scope1, BaseScopeData scope2)
			{
				return scope1.Equals(scope2);
			}

			public bool IsFitted(OverlappingClassMemberConclusion conclusion)
			{
				// Order does not matter: a pair (X, Y) accepts a conclusion with scopes (X, Y) or
				// (Y, X), compared by Equals.
				return (Fitted(Scope1, conclusion.Scope1 ) && Fitted(Scope2, conclusion.Scope2)) ||
				       (Fitted(Scope1, conclusion.Scope2) && Fitted(Scope2, conclusion.Scope1));
			}
		}

		private IDXPMessageItemDetails GetOverlappingClassMemberDetails(ScopePair scopePair)
		{
			var messagesItemDetails = DxpMessagesManager.CreateMesssageItemDetails();
			var messageSubItem = messagesItemDetails.GetRootItem();
			foreach (var conclusion in scopePair.Conclusions)
			{
				GetCrossProbeCallBack(conclusion.Object, out var processName,
					out var processParameter);
				messageSubItem.AddSubItem(conclusion.Description, 0, processName, processParameter);
			}

			return messagesItemDetails;
		}
		
		private void OutputOverlappingClassMember(ScopePair scopePair)
		{
			// Conclusions is never empty here, because a pair is only created together with its
			// first conclusion.
			var conclusion = scopePair.Conclusions.First();
			GetCrossProbeCallBack(conclusion.Object, out var processName,
				out var processParameter);
			Output(GetMessageClass(conclusion), $"Scopes {scopePair.Scope1} and {scopePair.Scope2} have joint members and rules with different values",
				GetImageIndex(conclusion),processName, processParameter, GetOverlappingClassMemberDetails(scopePair));
		}
		
		private void OutputOverlappingClassMemberConclusions(IEnumerable<OverlappingClassMemberConclusion> conclusions)
		{
			var conclusionScopePairs = new List<ScopePair>();
			foreach (var conclusion in conclusions)
			{
				// Linear search where the first fitting pair wins; otherwise a new pair is started
				// from this conclusion's scopes, so pairs keep first-seen order.
				var conclusionScopePair = conclusionScopePairs.FirstOrDefault(p => p.IsFitted(conclusion));
				if (conclusionScopePair == null)
				{
					conclusionScopePair = new ScopePair(conclusion.Scope1, conclusion.Scope2);
					conclusionScopePairs.Add(conclusionScopePair);
				}
				conclusionScopePair.Conclusions.Add(conclusion);
			}

			foreach (var scopePair in conclusionScopePairs)
			{
				OutputOverlappingClassMember(scopePair);
			}
		}

		private void OutputDeadRulesConclusions(IEnumerable<DeadScopeConclusion> conclusions)
		{
			// Groups by scope or scope group name, so scopes of different types with the same name
			// share one message.
			var conclusionGroups = conclusions.GroupBy(c => GetScopeName(c));
			foreach (var conclusionGroup in conclusionGroups)
			{
				OutputDeadRulesConclusionsGroup(conclusionGroup, conclusionGroup.Key);
			}
		}

		/// <summary>
		/// Any scope that is neither IScopeData nor IScopeGroupData throws NotImplementedException
		/// naming its type.
		/// </summary>
		internal static string GetScopeName(DeadScopeConclusion conclusion)
		{
			if (conclusion.Scope is IScopeData scopeData)
				return scopeData.Name;
			if (conclusion.Scope is IScopeGroupData scopeGroupData)
				return scopeGroupData.Name;
			throw new NotImplementedException(conclusion.Scope.GetType().ToString());
		}
		
		private void OutputDeadRulesConclusionsGroup(IEnumerable<DeadScopeConclusion> conclusionGroup, string scopeName)
		{
			var messagesItemDetails = DxpMessagesManager.CreateMesssageItemDetails();
			var messageSubItem = messagesItemDetails.GetRootItem();
			foreach (var conclusion in conclusionGroup)
			{
				GetCrossProbeCallBack(conclusion.Object, out var processName,
					out var processParameter);
				messageSubItem.AddSubItem(conclusion.Description, 0, processName, processParameter);
			}

			// First() cannot fail, since GroupBy never yields an empty group.
			var firstConclusion = conclusionGroup.First();
			GetCrossProbeCallBack(firstConclusion.Object, out var processName1, out var processParameter1);
			Output(GetMessageClass(firstConclusion), $"Scope {scopeName} is not available on Pcb",
				GetImageIndex(firstConclusion), processName1, processParameter1, messagesItemDetails);
		}
	}
}
