/*
 * Declares an empty internal marker attribute carrying no data or behavior.
 */
namespace System.Runtime.CompilerServices;

using System;

internal sealed class IsReadOnlyAttribute : Attribute
{
}
