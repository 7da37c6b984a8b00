/*
 * Internal exception type carrying no message or data of its own.
 */
using System;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator
{
    internal class InvalidExpressionException : Exception
    {
        public InvalidExpressionException()
        {
        }
    }
}
