/*
 * Parses and applies parameter strings of the form key=value separated by '|'.
 * ParseParametersStateString turns such a string into a case-insensitive dictionary. The Process,
 * ParameterExistsAnd… and ProcessEnum helpers read typed values from that dictionary and pass them
 * to setters or out parameters, and JoinParametersIntoString writes a dictionary back.
 * DecodeParameterString turns the escape pairs "[]" and "{}" back into '|' and '='.
 * RepositionParameter is separate: it moves a schematic parameter off its owner's body and off
 * other visible text.
 */
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Basic;
using RT_SchDataModel;
using SCHInterfaces;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class ParameterUtils
	{
		/// <summary>
		/// Parser for ParameterExistsAndParseValue that returns the success flag together with the
		/// value, which is 0 when parsing fails.
		/// </summary>
		public static Func<string, (bool, int)> ParseInt { get; } = delegate(string rawValue)
		{
			int item = default(int);
			return (int.TryParse(rawValue, out item), item);
		};

		public static Dictionary<string, string> ParseParametersStateString(string? parameters)
		{
			// Keys compare case-insensitively, so later lookups through the Process helpers ignore
			// case too.
			Dictionary<string, string> dictionary = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
			if (string.IsNullOrEmpty(parameters))
			{
				return dictionary;
			}
			// Example: "A=1|b = 2|c|a=3|=x" gives A→"1" and b→"2". "c" has no '=', "a=3" repeats A
			// ignoring case so the first value wins, and "=x" has an empty key.
			string[] pairs = parameters.Split('|');
			foreach (string pair in pairs)
			{
				// Only the first '=' splits the pair, so a value may itself contain '='.
				int separatorIndex = pair.IndexOf('=');
				if (separatorIndex == -1)
				{
					continue;
				}
				string key = pair.Substring(0, separatorIndex).Trim();
				if (dictionary.ContainsKey(key))
				{
					continue;
				}
				int keyLength = key.Length;
				if (keyLength > 0)
				{
					// The value is everything after the first '=' with surrounding whitespace
					// trimmed.
					string value = pair.Substring(separatorIndex + 1).Trim();
					dictionary.Add(key, value);
				}
			}
			return dictionary;
		}

		public static string JoinParametersIntoString(Dictionary<string, string> parameters)
		{
			// Returning early on an empty dictionary also keeps the trailing-separator removal
			// below from shortening an empty builder.
			if (parameters.Count == 0)
			{
				return string.Empty;
			}
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				stringBuilder.Append(parameter.Key + "=" + parameter.Value + "|");
			}
			// Drops the '|' appended after the last pair.
			stringBuilder.Length--;
			return stringBuilder.ToString();
		}

		public static string DecodeParameterString(string? value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			// Example: "a{}b[]c" becomes "a=b|c".
			return value!.Replace("[]", "|").Replace("{}", "=");
		}

		/// <summary>
		/// Returns the trimmed value of the first pair whose key matches name ignoring case, or
		/// null if none matches. Unlike ParseParametersStateString, the key is not trimmed, so "
		/// Name=x" does not match "Name".
		/// </summary>
		public static string? GetParamValueString(string text, string name)
		{
			string[] pairs = text.Split('|');
			foreach (string pair in pairs)
			{
				int separatorIndex = pair.IndexOf('=');
				// separatorIndex > 0 skips both pairs without '=' and pairs with an empty key.
				if (separatorIndex > 0 && pair.Substring(0, separatorIndex).Equals(name, System.StringComparison.OrdinalIgnoreCase))
				{
					return pair.Substring(separatorIndex + 1).Trim();
				}
			}
			return null;
		}

		/// <summary>
		/// Compares against "True" or "False" ignoring case; a missing key gives false.
		/// </summary>
		public static bool ParameterExistsAndEquals(this Dictionary<string, string> parameters, string parameterName, bool expectedValue)
		{
			string expectedValue2 = (expectedValue ? bool.TrueString : bool.FalseString);
			return ParameterExistsAndEquals(parameters, parameterName, expectedValue2);
		}

		public static bool ParameterExistsAndEquals(this Dictionary<string, string> parameters, string parameterName, string expectedValue)
		{
			if (parameters.TryGetValue(parameterName, out var value))
			{
				return value.Equals(expectedValue, System.StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		/// <summary>
		/// A missing key leaves value untouched and returns false. A present key always overwrites
		/// value with the parser's output, even when the parser reports failure.
		/// </summary>
		public static bool ParameterExistsAndParseValue<T>(this Dictionary<string, string> parameters, string parameterName, ref T value, Func<string, (bool, T)> parser)
		{
			if (parameters.TryGetValue(parameterName, out var text))
			{
				var (result, parsedValue) = parser(text);
				value = parsedValue;
				return result;
			}
			return false;
		}

		public static bool ParameterExistsAndParseValue<T>(this Dictionary<string, string> parameters, string parameterName, Func<string, (bool, T)> parser, out T value)
		{
			// Starts from default(T), so a missing key yields the default along with false.
			value = default(T);
			return ParameterExistsAndParseValue(parameters, parameterName, ref value, parser);
		}

		/// <summary>
		/// Reports only whether the key is present, whatever its value.
		/// </summary>
		public static bool Process(this Dictionary<string, string> values, string propName)
		{
			return values.ContainsKey(propName);
		}

		/// <summary>
		/// A value of "true" or "false" (any case) sets that state. Any other value, including an
		/// empty one, toggles the current state read through getAction. The method returns true
		/// whenever the key exists.
		/// </summary>
		public static bool Process(this Dictionary<string, string> values, string propName, Action<bool> setAction, Func<bool> getAction)
		{
			if (values.TryGetValue(propName, out var value))
			{
				if (System.StringComparer.OrdinalIgnoreCase.Equals(bool.TrueString, value))
				{
					setAction(true);
				}
				else if (System.StringComparer.OrdinalIgnoreCase.Equals(bool.FalseString, value))
				{
					setAction(false);
				}
				else
				{
					setAction(!getAction());
				}
				return true;
			}
			return false;
		}

		public static bool Process(this Dictionary<string, string> values, string propName, Action<string> action)
		{
			if (values.TryGetValue(propName, out var value))
			{
				action(value);
				return true;
			}
			return false;
		}

		public static bool Process(this Dictionary<string, string> values, string propName, Action<bool> action)
		{
			if (values.TryGetValue(propName, out var value))
			{
				// Any value other than "true" (any case) passes false.
				bool obj = System.StringComparer.OrdinalIgnoreCase.Equals(bool.TrueString, value);
				action(obj);
				return true;
			}
			return false;
		}

		public static bool Process(this Dictionary<string, string> values, string propName, Action<int> action)
		{
			// Returns false both when the key is missing and when its value does not parse; the
			// action runs only on success.
			if (values.TryGetValue(propName, out var value) && int.TryParse(value, out var result))
			{
				action(result);
				return true;
			}
			return false;
		}

		public static bool Process(this Dictionary<string, string> values, string propName, Action<uint> action)
		{
			if (values.TryGetValue(propName, out var value) && uint.TryParse(value, out var result))
			{
				action(result);
				return true;
			}
			return false;
		}

		public static bool Process(this Dictionary<string, string> values, string propName, Action<double> action)
		{
			// double.TryParse without a culture argument follows the current culture's number
			// format.
			if (values.TryGetValue(propName, out var value) && double.TryParse(value, out var result))
			{
				action(result);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the value as an integer and converts it with Enum.ToObject, which accepts numbers
		/// that match no named member; T must be an enum type or the conversion throws.
		/// </summary>
		public static bool ProcessEnum<T>(Dictionary<string, string> values, string propName, Action<T> action)
		{
			if (values.TryGetValue(propName, out var value) && int.TryParse(value, out var result))
			{
				object enumValue = System.Enum.ToObject(typeof(T), result);
				action((T)enumValue);
				return true;
			}
			return false;
		}

		public static void Process(this Dictionary<string, string> values, string propName, out string value, string defaultValue)
		{
			if (!values.TryGetValue(propName, out value))
			{
				value = defaultValue;
			}
		}

		public static void Process(this Dictionary<string, string> values, string propName, out int value, int defaultValue)
		{
			// The default is also used when the key is present but its value is not an integer.
			if (!values.TryGetValue(propName, out var text) || !int.TryParse(text, out value))
			{
				value = defaultValue;
			}
		}

		public static void Process(this Dictionary<string, string> values, string propName, out bool value, bool defaultValue)
		{
			// The default is used only when the key is missing; a present value other than "true"
			// gives false.
			value = defaultValue;

			if (values.TryGetValue(propName, out string valueString))
			{
				value = valueString.Equals(bool.TrueString, System.StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// Any side that is missing or not an integer becomes 0.
		/// </summary>
		public static void Process(this Dictionary<string, string> values, string propNameLeft, string propNameTop, string propNameRight, string propNameBottom, out TCoordRect value)
		{
			Process(values, propNameLeft, out int left, 0);
			Process(values, propNameTop, out int top, 0);
			Process(values, propNameRight, out int right, 0);
			Process(values, propNameBottom, out int bottom, 0);
			value = new TCoordRect
			{
				Left = left,
				Bottom = bottom,
				Right = right,
				Top = top
			};
		}

		/// <summary>
		/// Pushes a parameter out of overlap with its owner's body, visible designator and comment
		/// (or sheet names) and visible sibling parameters. Parameters owned by pins are never
		/// moved.
		/// </summary>
		public static void RepositionParameter(SchParameter parameter)
		{
			if (parameter.Container is SchPin)
			{
				return;
			}
			// The owning component is used when there is one; otherwise the parameter's container,
			// if it is a graphical object.
			IGraphicalObject graphicalObject = parameter.GetOwnerComponent() ?? (parameter.Container as IGraphicalObject);
			if (graphicalObject == null)
			{
				return;
			}
			TCoordRect state_OwnBoundingRectangle = parameter.GetState_OwnBoundingRectangle();
			// Requires an owner document, whose snap grid size sets where moved parameters land.
			int state_SnapGridSize = parameter.GetOwnerDocumentExt()!.GetState_SnapGridSize();
			List<TCoordRect> obstacleRects = new List<TCoordRect>();
			// The owner's body bounds, computed by BrExcludeObjectSetAndHiddenObjects with ports,
			// parameters, implementations, designators and comments excluded, form the first
			// obstacle.
			BrExcludeObjectSetAndHiddenObjects brEx = new BrExcludeObjectSetAndHiddenObjects(graphicalObject, new Rt_Schematic.TObjectSet(new Rt_Schematic.TObjectId[5]
			{
				Rt_Schematic.TObjectId.eSchPort,
				Rt_Schematic.TObjectId.eSchParameter,
				Rt_Schematic.TObjectId.eSchImplementation,
				Rt_Schematic.TObjectId.eSchDesignator,
				Rt_Schematic.TObjectId.eSchComment
			}));
			obstacleRects.Add(brEx.Calculate());
			if (graphicalObject is SchComponent schComponent)
			{
				IDesignator state_Designator = schComponent.GetState_Designator();
				// The parameter being moved is excluded, so it is never treated as its own
				// obstacle.
				if (!state_Designator.GetState_IsHidden() && parameter != state_Designator)
				{
					obstacleRects.Add(state_Designator.GetState_OwnBoundingRectangle());
				}
				ISchParameter state_Comment = schComponent.GetState_Comment();
				if (!state_Comment.GetState_IsHidden() && parameter != state_Comment)
				{
					obstacleRects.Add(state_Comment.GetState_OwnBoundingRectangle());
				}
			}
			else if (graphicalObject is SchSheetSymbol schSheetSymbol)
			{
				Rt_Schematic.ISch_SheetFileName state_SchSheetFileName = schSheetSymbol.GetState_SchSheetFileName();
				if (!state_SchSheetFileName.GetState_IsHidden())
				{
					obstacleRects.Add(state_SchSheetFileName.BoundingRectangle());
				}
				Rt_Schematic.ISch_SheetName state_SchSheetName = schSheetSymbol.GetState_SchSheetName();
				if (!state_SchSheetName.GetState_IsHidden())
				{
					obstacleRects.Add(state_SchSheetName.BoundingRectangle());
				}
			}
			// Only parameters directly under the owner are considered, not deeper ones.
			foreach (ISchParameter otherParameter in SchIterator.GetObjects<ISchParameter>((IBasicContainer)graphicalObject, RT_SchDataModel.TLookupDepth.eDepthImmediate, Rt_Schematic.TObjectId.eSchParameter))
			{
				if (!otherParameter.GetState_IsHidden() && parameter != otherParameter)
				{
					TCoordRect state_OwnBoundingRectangle2 = otherParameter.GetState_OwnBoundingRectangle();
					obstacleRects.Add(state_OwnBoundingRectangle2);
				}
			}
			Func<TCoordRect, int> getNewX;
			Func<TCoordRect, int> getNewY;
			// Horizontal text (0 or 180 degrees) steps downward below obstacles; vertical text
			// steps rightward past them.
			if (parameter.GetState_Orientation() == Rt_Schematic.TRotationBy90.e0Degrees || parameter.GetState_Orientation() == Rt_Schematic.TRotationBy90.e180Degrees)
			{
				// Sorts by Bottom descending, so obstacles are visited from the top down and each
				// move can push the parameter into the next one below.
				obstacleRects.Sort((TCoordRect r1, TCoordRect r2) => r2.Bottom - r1.Bottom);
				getNewX = (TCoordRect other) => parameter.GetState_Location().X;
				// Example: obstacle Bottom 1000, parameter YSize 100 and grid 100 give a new Y of
				// 900, directly under the obstacle.
				getNewY = (TCoordRect other) => GeomUtils.SnapToGrid(other.Bottom - parameter.GetState_YSize(), state_SnapGridSize);
			}
			else
			{
				// Sorts by Right ascending, so obstacles are visited left to right and each move
				// leads into the next check.
				obstacleRects.Sort((TCoordRect r1, TCoordRect r2) => r1.Right - r2.Right);
				// Uses YSize as the shift here because the text is rotated, so its height lies
				// along X.
				getNewX = (TCoordRect other) => GeomUtils.SnapToGrid(other.Right + parameter.GetState_YSize(), state_SnapGridSize);
				getNewY = (TCoordRect other) => parameter.GetState_Location().Y;
			}
			foreach (TCoordRect item in obstacleRects)
			{
				// The obstacle is deflated by 1 before the touch test, so merely sharing an edge
				// does not count as overlap.
				if (GeometryUtils.RectTouchRect(state_OwnBoundingRectangle, GeometryUtils.DeflateRect(item, 1, 1)))
				{
					int newX = getNewX(item);
					int newY = getNewY(item);
					parameter.MoveToXY(newX, newY);
					// Refreshes the bounds so that later obstacles are tested against the moved
					// position.
					state_OwnBoundingRectangle = parameter.GetState_OwnBoundingRectangle();
				}
			}
		}
	}
}
