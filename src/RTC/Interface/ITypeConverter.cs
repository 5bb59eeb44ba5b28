/*
 * Turns text matched by a regular expression into a value of one target type.
 */
using System;

namespace RTC.Interface
{
    public interface ITypeConverter
    {
        Type Type { get; }
        string Regex { get; }
        object ConvertFrom(string regexMatch);
    }
}
