/*
 * Lists the value types a BOM property can hold.
 */
using System;

namespace SelsaRix.Updater
{
    public enum EBOMPropertyType
    {
        String = 0,
        Double = 1,
        Boolean = 2
    }
}
