using System;

namespace Adviser.NetStd.Library.Core
{
    /// <summary>
    /// Describe the response of a method and the enums it uses
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ResponseAttribute : Attribute
    {
        public string Content { get; }
        public Type[] EnumTypes { get; }

        public ResponseAttribute(string content, params Type[] enumTypes)
        {
            Content = content;
            EnumTypes = enumTypes;
        }
    }
}
