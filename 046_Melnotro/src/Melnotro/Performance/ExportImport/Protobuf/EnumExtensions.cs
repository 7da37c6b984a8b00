/*
 * Converts parameter value types between the model enum and the protobuf transfer enum by casting
 * the underlying integer. Values coming in from transfer are first compared against the model's
 * member count, and any value at or past it becomes String. Values going out are cast directly
 * without any check.
 */
using System;

namespace Melnotro.Performance.ExportImport.Protobuf
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// Counted once from the member names, which assumes the members are numbered 0 to n-1;
        /// with five names, a transfer value of 5 or more maps to String.
        /// </summary>
        private static readonly int parameterValueTypeCount = Enum.GetNames(typeof(ParameterValueType)).Length;

        private static string GetFullName(this Enum enumValue)
        {
            return $"{enumValue.GetType().Name}.{enumValue}";
        }

        private static void CheckEnumRange(Enum checkEnumValue, Type checkAgainstEnumType)
        {
        }

        public static ParameterValueType ToParameterValueType(
            this ParameterValueDTO.Types.ParameterValueType parameterValueTypeDTO)
        {
            CheckEnumRange((Enum)parameterValueTypeDTO, typeof(ParameterValueType));
            // A transfer value the model does not know falls back to String instead of casting to
            // an undefined member; negative values are not caught here.
            if ((int)parameterValueTypeDTO >= parameterValueTypeCount)
            {
                return ParameterValueType.String;
            }
            return (ParameterValueType)parameterValueTypeDTO;
        }

        public static ParameterValueDTO.Types.ParameterValueType ToParameterValueTypeDTO(
            this ParameterValueType parameterValueType)
        {
            CheckEnumRange((Enum)parameterValueType, typeof(ParameterValueDTO.Types.ParameterValueType));
            // The numeric value is kept unchanged, even if the transfer enum has no member with
            // that value.
            return (ParameterValueDTO.Types.ParameterValueType)parameterValueType;
        }
    }
}
