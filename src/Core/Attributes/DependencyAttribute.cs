using System;

namespace Adviser.NetStd.Library.Core.Attributes
{
    /// <summary>
    /// Property filled from the container when it is null
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyAttribute : Attribute
    {
    }
}
