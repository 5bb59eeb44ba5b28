/*
 * Registry contract that looks up, adds or replaces converters by their target type.
 */
using System;

namespace RTC.Interface
{
    public interface ITypeConverterProvider
    {
        ITypeConverter Get(Type type);
        void Add(ITypeConverter converter);
        void Replace(ITypeConverter converter);
    }
}
