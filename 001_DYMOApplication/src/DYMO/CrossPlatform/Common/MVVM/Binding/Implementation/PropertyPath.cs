using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation
{
    /// <summary>
    /// Reads and writes a dotted property path such as "LabelObject.Data" by reflection.
    /// </summary>
    public static class PropertyPath
    {
        /// <summary>
        /// Splits a path into its property names.
        /// </summary>
        public static string[] Split(string path)
        {
            return string.IsNullOrEmpty(path) ? new string[0] : path.Split('.');
        }

        /// <summary>
        /// Finds a public instance property on the object's runtime type. The most derived
        /// declaration wins, so a property hidden with `new` is not ambiguous.
        /// </summary>
        public static PropertyInfo GetProperty(object obj, string name)
        {
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo info = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                    return info;
            }
            throw new ArgumentException($"{obj.GetType().Name} has no property {name}");
        }

        /// <summary>
        /// Value at the end of the path; null when an object on the way is null. An empty path
        /// gives the object itself.
        /// </summary>
        public static object GetValue(object root, string path)
        {
            object obj = root;
            foreach (string name in Split(path))
            {
                if (obj == null)
                    return null;
                obj = GetProperty(obj, name).GetValue(obj);
            }
            return obj;
        }

        /// <summary>
        /// Sets the last property of the path, converted to its type. Nothing is set when an object
        /// on the way is null.
        /// </summary>
        public static void SetValue(object root, string path, object value)
        {
            string[] names = Split(path);
            object owner = GetValue(root, string.Join(".", names, 0, names.Length - 1));
            if (owner == null)
                return;

            PropertyInfo info = GetProperty(owner, names[names.Length - 1]);
            info.SetValue(owner, ChangeType(value, info.PropertyType));
        }

        /// <summary>
        /// Converts a value to the given type: null gives the type's default, enums and
        /// IConvertible values are converted, anything else is returned as it is.
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
                return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return value is string text ? Enum.Parse(target, text) : Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
            return value;
        }

        /// <summary>
        /// Path of a property expression, for example x => x.A.B gives "A.B".
        /// </summary>
        public static string FromExpression(LambdaExpression expression)
        {
            var names = new List<string>();
            Expression body = expression.Body;
            if (body is UnaryExpression unary && body.NodeType == ExpressionType.Convert)
                body = unary.Operand;

            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            return string.Join(".", names);
        }
    }
}
