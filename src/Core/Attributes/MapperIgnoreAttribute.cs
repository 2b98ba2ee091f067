using System;

namespace Adviser.NetStd.Library.Core.Attributes
{
    /// <summary>
    /// Property skipped by the mapping
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MapperIgnoreAttribute : Attribute
    {
    }
}
