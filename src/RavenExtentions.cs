/*
 * Adds two generic extension methods: an inclusive range test for any IComparable<T>, and a check
 * of whether a value's runtime type is a built-in numeric type.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

#region numbers
public static class RavenExtentions
{
    /// <summary>
    /// Both ends count: 5.IsRangeOf(1, 5) and 1.IsRangeOf(1, 5) are both true.
    /// </summary>
    public static bool IsRangeOf<T> ( this T number , T min , T max ) where T : IComparable<T>
    {
        return ( number.CompareTo( min ) >= 0 && number.CompareTo( max ) <= 0 );
    }
    /// <summary>
    /// obj must not be null, since GetType is called on it. Char and bool values count as not
    /// numeric here.
    /// </summary>
    public static bool IsNumericType<T> ( this T obj )
    {
        Type type = obj.GetType();
        if( type == null )
            return false;

        switch( Type.GetTypeCode( type ) )
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.Decimal:
            case TypeCode.Double:
            case TypeCode.Single:
            return true;
            default:
            return false;
        }
    }
}
#endregion numbers
