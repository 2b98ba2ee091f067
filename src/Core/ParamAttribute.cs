/*
 * Repeatable method attribute pairing a parameter name with a description; the tests show names
 * matched ignoring case, and an unmatched name makes the factory throw.
 */
using System;

namespace Adviser.NetStd.Library.Core
{
    /// <summary>
    /// Describe a parameter of a method
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ParamAttribute : Attribute
    {
        public string ParameterName { get; }
        public string Description { get; }

        public ParamAttribute(string parameterName, string description)
        {
            ParameterName = parameterName;
            Description = description;
        }
    }
}
