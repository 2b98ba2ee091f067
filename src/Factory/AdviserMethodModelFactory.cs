/*
 * Builds, for a type T, a catalog of its methods marked with MethodAttribute, keyed by method
 * name. The constructor reflects over every public and non-public, instance and static method once
 * and caches a MethodModel for each, joining the method's ParamAttribute entries to its real
 * parameters and its optional ResponseAttribute. Find exposes the whole cached dictionary and Get
 * looks up one method by name.
 */
using Adviser.NetStd.Library.Core;
using Adviser.NetStd.Library.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Adviser.NetStd.Library.Factory
{
    public class AdviserMethodModelFactory<T>
    {
        Dictionary<string, MethodModel> methodDatas { get; set; }

        public AdviserMethodModelFactory()
        {
            var allMethods = typeof(T).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).ToList();
            methodDatas = new Dictionary<string, MethodModel>();
            foreach (var methodInfo in allMethods)
            {
                // Keys are method names only, so among overloads the first one found that carries
                // MethodAttribute is kept and later ones are dropped; overloads without the
                // attribute do not block a later one.
                if (methodDatas.ContainsKey(methodInfo.Name)) continue;
                var method = GetMethodModel(methodInfo);
                if (method == null) continue;
                methodDatas.Add(methodInfo.Name, method);
            }
        }

        public Dictionary<string, MethodModel> Find() { return methodDatas; }

        public MethodModel Get(string methodName)
        {
            // Unknown names yield null rather than throwing.
            if (!methodDatas.ContainsKey(methodName)) return null;
            return methodDatas[methodName];
        }

        MethodModel GetMethodModel(MethodInfo methodInfo)
        {
            if (methodInfo == null)
            {
                throw new ArgumentException("MethodInfo is null");
            }
            // Methods without MethodAttribute, searched with inheritance, return null so the
            // constructor skips them.
            var methodAttribute = methodInfo.GetCustomAttribute(typeof(MethodAttribute), true) as MethodAttribute;
            if (methodAttribute == null)
            {
                return null;
            }
            // Unlike the other attributes, ResponseAttribute is looked up without the inherit
            // flag.
            var responseAttribute = methodInfo.GetCustomAttribute(typeof(ResponseAttribute)) as ResponseAttribute;
            var parameters = methodInfo.GetCustomAttributes(typeof(ParamAttribute), true).OfType<ParamAttribute>().ToList();
            var parametersResult = new List<MethodParameterModel>();
            foreach (var parameterAttribute in parameters)
            {
                // Matching is case-insensitive: a ParamAttribute named "userId" binds to a
                // parameter named "UserID". A ParamAttribute naming no real parameter throws,
                // which aborts the whole constructor.
                var parameterInfo = methodInfo.GetParameters().FirstOrDefault(ppi => ppi.Name.ToLower() == parameterAttribute.ParameterName.ToLower());
                if (parameterInfo == null)
                {
                    throw new ArgumentException($"No ParameterInfo {parameterAttribute.ParameterName}");
                }
                parametersResult.Add(new MethodParameterModel()
                {
                    Name = parameterAttribute.ParameterName,
                    Description = parameterAttribute.Description,
                    Type = parameterInfo.ParameterType,
                    ParameterInfo = parameterInfo
                });
            }
            var result = new MethodModel
            {
                MethodInfo = methodInfo,
                Description = methodAttribute.Description,
                Name = methodInfo.Name,
                Parameters = parametersResult
            };
            // Without a ResponseAttribute, both ResponseDescription and EnumTypes are left null.
            result.ResponseDescription = responseAttribute?.Content;
            result.EnumTypes = responseAttribute == null ? null : responseAttribute.EnumTypes.ToList();
            return result;
        }
    }
}
