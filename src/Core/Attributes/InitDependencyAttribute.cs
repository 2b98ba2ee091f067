using System;

namespace Adviser.NetStd.Library.Core.Attributes
{
    /// <summary>
    /// Register the interface or class in the container with its first implementation
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class InitDependencyAttribute : Attribute
    {
    }
}
