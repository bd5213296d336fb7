using System;
using System.Reflection;

namespace Utility
{
    /// <summary>
    /// 实体转换
    /// </summary>
    public static class EntityUtil
    {
        /// <summary>
        /// A new TTarget with every public property that TSource has under the same name; a value
        /// of another type is converted (a nullable holds its underlying type), and one that does
        /// not convert is left at its default.
        /// </summary>
        public static TTarget Mapper<TTarget, TSource>(this TSource source) where TTarget : new()
        {
            TTarget target = new TTarget();
            if (source == null)
            {
                return target;
            }
            foreach (PropertyInfo to in typeof(TTarget).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo from = typeof(TSource).GetProperty(to.Name, BindingFlags.Public | BindingFlags.Instance);
                if (!to.CanWrite || from == null || !from.CanRead || from.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object value = from.GetValue(source, null);
                if (value == null || to.PropertyType.IsInstanceOfType(value))
                {
                    to.SetValue(target, value, null);
                    continue;
                }
                object converted;
                try
                {
                    converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(to.PropertyType) ?? to.PropertyType);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {
                    continue;
                }
                to.SetValue(target, converted, null);
            }
            return target;
        }
    }
}
