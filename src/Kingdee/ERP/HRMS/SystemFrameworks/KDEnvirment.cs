/*
 * Loads an assembly from a file path and uses reflection either to build an instance of one of its
 * classes or to call a public instance method on an object; no failure is caught, so load, lookup
 * and invocation errors reach the caller.
 */
using System.Reflection;

namespace Kingdee.ERP.HRMS.SystemFrameworks
{
    /// <summary>
    /// 按路径加载程序集（如宿主系统的插件）并调用其中的类：加载或调用失败时抛出异常
    /// </summary>
    public class KDEnvirment
    {
        /// <summary>从程序集文件assemblyDll创建类clsName的实例，args为构造函数的参数（路径中的“\”按本机的路径分隔符）</summary>
        public static object _CreateInstance(string assemblyDll, string clsName, object[] args)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyDll.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            // The class name is matched case-sensitively, and a class that is not found gives null
            // rather than an exception; args must fit a public constructor.
            return assembly.CreateInstance(clsName, false, BindingFlags.Public | BindingFlags.Instance, null, args, null, null);
        }

        /// <summary>调用target的公共方法methodName</summary>
        public static object _InvokeMethod(object target, string methodName, object[] args)
        {
            return target.GetType().InvokeMember(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, target, args);
        }
    }
}
