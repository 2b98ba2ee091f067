using System;
using System.Reflection;

namespace Adviser.NetStd.Library.Core
{
    /// <summary>
    /// Description of a method parameter read from its attribute
    /// </summary>
    public class MethodParameterModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; }
        public ParameterInfo ParameterInfo { get; set; }
    }
}
