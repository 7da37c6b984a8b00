/*
 * Queues actions tagged with a project version and an ActionId, all under one lock, and hands out
 * those at or below a given version in the order they were added. While disabled, actions still
 * queue, but Take returns nothing and HasAny reports false.
 */
using Melnotro.Sch.Core.InterfaceProviders;
using Melnotro.Sch.Core.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Melnotro.Sch.Compilation.Compiler
{
	public class CompileNotifications
	{
		public CompileNotifications(bool enabled)
		{
			this.enabled = enabled;
		}

		private readonly object syncObj = new object();
		/// <summary>
		/// Items are project version, action and id.
		/// </summary>
		private readonly List<Tuple<int, Action, ActionId>> actions = new List<Tuple<int, Action, ActionId>>();
		private bool enabled;

		public void Enable()
		{
			lock (syncObj)
			{
				enabled = true;
			}
		}

		public void Add(Action action, int projectVersion, ActionId actionId)
		{
			lock (syncObj)
			{
				actions.Add(Tuple.Create(projectVersion, action, actionId));
			}
		}

		/// <summary>
		/// Removes every entry whose id equals actionId by ==, then appends the new one at the end
		/// of the order; Add's lock is reentrant here.
		/// </summary>
		public void Update(Action action, int projectVersion, ActionId actionId)
		{

			lock (syncObj)
			{
				for (int i = actions.Count - 1; i >= 0; --i)
				{
					if (actions[i].Item3 == actionId)
					{
						actions.RemoveAt(i);
					}
				}

				Add(action, projectVersion, actionId);
			}
		}

		/// <summary>
		/// Example: queued versions 3, 5, 2 and max 3; the backward scan takes 2, keeps 5, takes 3,
		/// and reversing yields 3 then 2, the Add order. Taken actions are removed from the queue.
		/// </summary>
		public IEnumerable<Action> Take(int maxProjectVersion)
		{
			lock (syncObj)
			{
				if (!enabled || actions.Count == 0)
				{
					return Enumerable.Empty<Action>();
				}

				var res = new List<Action>();
				// take from the last
				for (int i = actions.Count - 1; i >= 0; --i)
				{
					if (actions[i].Item1 <= maxProjectVersion)
					{
						res.Add(actions[i].Item2);
						actions.RemoveAt(i);
					}
				}
				// and preserve the original order of actions
				res.Reverse();
				return res;
			}
		}

		public bool HasAny(int maxProjectVersion)
		{
			lock (syncObj)
			{
				return enabled && actions.Any(a => a.Item1 <= maxProjectVersion);
			}
		}


	}
}
