using System;

namespace Utility
{
    /// <summary>
    /// 反射创建
    /// </summary>
    public static class ReflectUtil
    {
        /// <summary>
        /// An instance of the class named className from T's assembly and namespace (e.g.
        /// Create&lt;BasePayBLL&gt;("AliPayBLL") builds BLL.AliPayBLL); a full name works as well.
        /// </summary>
        public static T Create<T>(string className)
        {
            Type type = typeof(T).Assembly.GetType(typeof(T).Namespace + "." + className)
                ?? typeof(T).Assembly.GetType(className);
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                throw new TypeLoadException($"{className} 不是 {typeof(T).FullName}");
            }
            return (T)Activator.CreateInstance(type);
        }
    }
}
