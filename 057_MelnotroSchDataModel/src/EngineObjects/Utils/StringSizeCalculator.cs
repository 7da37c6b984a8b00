/*
 * Measures the bounds of a string with a shared painter and caches the measured width and height
 * for each font and string pair, so repeated requests skip the painter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Basic;
using DXP;
using SCHInterfaces;
using rt_basic;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using RT_Workspace;
using TLocation = rt_basic.TLocation;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public class StringSizeCalculator : IStringSizeCalculator
	{
		private readonly ConcurrentDictionary<string, TLocation> cache;
		private ISCHPainter painter;

		internal StringSizeCalculator()
		{
			cache = new ConcurrentDictionary<string, TLocation>();
			InitializePainter();
		}

		/// <summary>
		/// Throws when no painter is available, so a built instance always has one to measure with.
		/// </summary>
		private void InitializePainter()
		{
			this.painter = PainterFactory.Instance.GetPainter();
			if (this.painter == null)
			{
				throw new AccessViolationException("StringSizeCalculator initialization failed");
			}
		}

		public TCoordRect GetStringBounds(TLocation location, string s, int fontId)
		{
			// Example key: font 3 and text "R1" give "3_R1".
			string key = string.Format("{0}_{1}", fontId, s);
			if (!cache.TryGetValue(key, out TLocation result))
			{
				painter.GetStringWidthAndHeight(
					ref result.X,
					ref result.Y,
					s,
					fontId,
					isTwipesConversionRequired: false);
				// If another thread added the same key first, TryAdd keeps that first entry.
				cache.TryAdd(key, result);
			}
			// A location of (100, 200) with a measured size of (40, 10) yields Left 100, Bottom
			// 200, Right 140, Top 210.
			return new TCoordRect()
			{
				Left = location.X,
				Bottom = location.Y,
				Right = location.X + result.X,
				Top = location.Y + result.Y
			};
		}
	}
}
