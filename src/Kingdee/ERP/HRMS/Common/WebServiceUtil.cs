/*
 * Calls SOAP services known only by URL at run time. On first use for a URL and namespace, it
 * downloads the WSDL, generates client proxy code with ServiceDescriptionImporter, compiles it in
 * memory with the C# compiler and caches the assembly. Each call then creates a proxy instance and
 * invokes the named method by reflection.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Web.Services.Description;
using Microsoft.CSharp;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 动态调用Web服务：按服务描述（url?WSDL）生成并编译代理类（每个地址一次），再调用其方法
    /// </summary>
    public class WebServiceUtil
    {
        /// <summary>
        /// Keyed by lower-cased URL plus namespace; compiled assemblies stay loaded for the life of
        /// the application domain.
        /// </summary>
        private static readonly Dictionary<string, Assembly> proxies = new Dictionary<string, Assembly>();

        /// <summary>调用url处服务的方法；代理类放在命名空间@namespace中，类名为className</summary>
        public static object InvokeWebservice(string url, string @namespace, string className, string methodName, object[] args)
        {
            Assembly assembly = GetProxyAssembly(url, @namespace);
            // Type lookup ignores case and throws when the class is missing.
            Type type = assembly.GetType(@namespace + "." + className, true, true);
            object proxy = Activator.CreateInstance(type);
            // The address comes from the url argument, so two URLs differing only in case share
            // one proxy, yet each call goes to its own address.
            type.GetProperty("Url").SetValue(proxy, url, null);
            MethodInfo method = type.GetMethod(methodName);
            try
            {
                return method.Invoke(proxy, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the reflection wrapper, so callers see the exception the proxy method
                // raised, such as a SOAP fault.
                throw ex.InnerException ?? ex;
            }
        }

        private static Assembly GetProxyAssembly(string url, string @namespace)
        {
            string key = url.ToLower() + "|" + @namespace;
            // Download and compilation happen inside the lock, so concurrent first calls wait and
            // the proxy is compiled only once. A failed download or compile caches nothing, and
            // the next call retries.
            lock (proxies)
            {
                Assembly assembly;
                if (proxies.TryGetValue(key, out assembly))
                {
                    return assembly;
                }
                ServiceDescription description;
                using (WebClient client = new WebClient())
                using (Stream stream = client.OpenRead(url + "?WSDL"))
                {
                    description = ServiceDescription.Read(stream);
                }
                ServiceDescriptionImporter importer = new ServiceDescriptionImporter();
                importer.ProtocolName = "Soap";
                importer.Style = ServiceDescriptionImportStyle.Client;
                importer.AddServiceDescription(description, null, null);
                CodeNamespace codeNamespace = new CodeNamespace(@namespace);
                CodeCompileUnit unit = new CodeCompileUnit();
                unit.Namespaces.Add(codeNamespace);
                importer.Import(codeNamespace, unit);

                CompilerParameters parameters = new CompilerParameters();
                parameters.GenerateExecutable = false;
                parameters.GenerateInMemory = true;
                parameters.ReferencedAssemblies.Add("System.dll");
                parameters.ReferencedAssemblies.Add("System.Xml.dll");
                parameters.ReferencedAssemblies.Add("System.Web.Services.dll");
                parameters.ReferencedAssemblies.Add("System.Data.dll");
                using (CSharpCodeProvider provider = new CSharpCodeProvider())
                {
                    CompilerResults results = provider.CompileAssemblyFromDom(parameters, unit);
                    if (results.Errors.HasErrors)
                    {
                        // Only the first compiler error is reported.
                        throw new Exception("The proxy of " + url + " does not compile: " + results.Errors[0].ErrorText);
                    }
                    assembly = results.CompiledAssembly;
                }
                proxies[key] = assembly;
                return assembly;
            }
        }
    }
}
