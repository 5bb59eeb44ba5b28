/*
 * Contract for anything that supplies an array of Type objects on request.
 */
using System;

namespace RTC.Interface
{
    public interface ITypesProvider
    {
        Type[] GetTypes();
    }
}
