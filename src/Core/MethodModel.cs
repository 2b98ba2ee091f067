/*
 * Data holder for one described method: its MethodInfo, the Method attribute's description, Param
 * attributes as parameter models, and the Response attribute's content and enum types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Adviser.NetStd.Library.Core
{
    /// <summary>
    /// Description of a method read from its attributes
    /// </summary>
    public class MethodModel
    {
        public MethodInfo MethodInfo { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public List<MethodParameterModel> Parameters { get; set; }
        public string ResponseDescription { get; set; }
        public List<Type> EnumTypes { get; set; }
    }
}
