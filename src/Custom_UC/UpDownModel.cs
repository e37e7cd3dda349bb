/*
 * Declares an integer range with a step size and a value-to-string conversion, plus a text,
 * decimal or hexadecimal format choice.
 */
using System;

namespace Custom_UC
{
    public enum NumberFormat
    {
        Text,
        Decimal,
        Hexadecimal
    }

    public interface UpDownModel
    {
        int MinValue { get; }     
        int MaxValue { get; }     
        int Step { get; }         
        /// <summary>
        /// convert value to string
        /// </summary>
        string ToStringValue(int value);
    }
}
