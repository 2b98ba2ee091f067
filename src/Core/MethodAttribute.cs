/*
 * Tags a method with a read-only description; the method model factory describes marked methods
 * and skips unmarked ones.
 */
using System;

namespace Adviser.NetStd.Library.Core
{
    /// <summary>
    /// Describe a method
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public string Description { get; }

        public MethodAttribute(string description)
        {
            Description = description;
        }
    }
}
