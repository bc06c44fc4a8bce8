// Stand-in for Xamarin.Forms.Xaml: xmlns-to-type resolution and string-to-value conversion used by the XAML loader.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Resolves an XML namespace and element name to a CLR type and turns attribute strings or
    /// other values into property values for the XAML loader. Resolve caches each successful
    /// lookup, and Find builds candidate type names ("Extension" first for markup) and candidate
    /// assembly and namespace pairs. Those pairs come from the x: namespaces, the Forms URI,
    /// clr-namespace or using: strings, or XmlnsDefinition attributes. A failed clr-namespace
    /// lookup loads DLLs beside the app whose names begin with the namespace's first segment.
    /// ConvertString tries TypeConverter attributes, built-in parsing, named static members and
    /// implicit operators, then throws.
    /// </summary>
    static class XamlTypes
    {
        public const string FormsUri = "http://xamarin.com/schemas/2014/forms";
        public const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        public const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly Dictionary<string, Type> XTypes = new Dictionary<string, Type>
        {
            ["String"] = typeof(string), ["Object"] = typeof(object), ["Boolean"] = typeof(bool), ["Char"] = typeof(char),
            ["Byte"] = typeof(byte), ["Int16"] = typeof(short), ["Int32"] = typeof(int), ["Int64"] = typeof(long),
            ["Single"] = typeof(float), ["Double"] = typeof(double), ["Decimal"] = typeof(decimal),
            ["TimeSpan"] = typeof(TimeSpan), ["DateTime"] = typeof(DateTime), ["Uri"] = typeof(Uri),
        };

        static readonly ConcurrentDictionary<string, Type> Cache = new ConcurrentDictionary<string, Type>();
        static readonly HashSet<Assembly> ReferencesLoaded = new HashSet<Assembly>();

        public static bool IsXUri(string ns) => ns == X2009 || ns == X2006;

        public static Type Resolve(string ns, string name, Assembly callingAssembly, bool markup, Type[] typeArguments = null)
        {
            var key = ns + "|" + name + "|" + markup + "|" + callingAssembly?.FullName
                + (typeArguments == null ? "" : "|" + string.Join(",", typeArguments.Select(t => t.AssemblyQualifiedName)));
            if (Cache.TryGetValue(key, out var cached))
                return cached;
            var type = Find(ns, name, callingAssembly, markup, typeArguments);
            if (type != null)
                Cache[key] = type;
            return type;
        }

        static Type Find(string ns, string name, Assembly callingAssembly, bool markup, Type[] typeArguments)
        {
            var names = new List<string>();
            var arity = typeArguments == null || typeArguments.Length == 0 ? "" : "`" + typeArguments.Length;
            if (markup)
                names.Add(name + "Extension");
            names.Add(name + arity);
            if (!markup)
                names.Add(name + "Extension");

            var candidates = new List<(Assembly assembly, string clrNamespace)>();
            var forms = typeof(BindableObject).Assembly;
            if (IsXUri(ns))
            {
                if (typeArguments == null && XTypes.TryGetValue(name, out var x))
                    return x;
                candidates.Add((forms, "Xamarin.Forms.Xaml"));
            }
            else if (ns == FormsUri)
            {
                candidates.Add((forms, "Xamarin.Forms"));
                candidates.Add((forms, "Xamarin.Forms.Xaml"));
                candidates.AddRange(XmlnsDefinitions(ns, callingAssembly));
            }
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal) || ns.StartsWith("using:", StringComparison.Ordinal))
            {
                var parts = ns.Substring(ns.IndexOf(':') + 1).Split(';');
                var clr = parts[0].Trim();
                var asmName = parts.Skip(1).Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("assembly=", StringComparison.Ordinal))?.Substring(9).Trim();
                foreach (var assembly in Assemblies(callingAssembly, asmName))
                    candidates.Add((assembly, clr));
            }
            else
            {
                candidates.AddRange(XmlnsDefinitions(ns, callingAssembly));
            }

            var found = Search(candidates, names, typeArguments);
            if (found == null && ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                // Assemblies referenced only from XAML are not in the metadata references: load the matching ones beside the app.
                var clr = candidates.Count > 0 ? candidates[0].clrNamespace : null;
                found = clr == null ? null : Search(UnloadedAssemblies(clr).Select(a => (a, clr)).ToList(), names, typeArguments);
            }
            return found;
        }

        static Type Search(List<(Assembly assembly, string clrNamespace)> candidates, List<string> names, Type[] typeArguments)
        {
            foreach (var n in names)
                foreach (var (assembly, clrNamespace) in candidates)
                {
                    var type = assembly.GetType(clrNamespace + "." + n);
                    if (type == null)
                        continue;
                    if (typeArguments != null && typeArguments.Length > 0)
                        type = type.MakeGenericType(typeArguments);
                    return type;
                }
            return null;
        }

        static IEnumerable<(Assembly, string)> XmlnsDefinitions(string ns, Assembly callingAssembly)
        {
            LoadReferences(callingAssembly);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                foreach (var attribute in assembly.GetCustomAttributes(false))
                {
                    var t = attribute.GetType();
                    if (t.Name != "XmlnsDefinitionAttribute")
                        continue;
                    if ((t.GetProperty("XmlNamespace")?.GetValue(attribute) as string) != ns)
                        continue;
                    var clr = t.GetProperty("ClrNamespace")?.GetValue(attribute) as string;
                    var target = t.GetProperty("AssemblyName")?.GetValue(attribute) as string;
                    var targetAssembly = target == null ? assembly : TryLoad(target) ?? assembly;
                    if (clr != null)
                        yield return (targetAssembly, clr);
                }
            }
        }

        static IEnumerable<Assembly> Assemblies(Assembly callingAssembly, string asmName)
        {
            var seen = new HashSet<Assembly>();
            if (asmName != null)
            {
                var named = TryLoad(asmName);
                if (named != null && seen.Add(named))
                    yield return named;
            }
            if (callingAssembly != null && seen.Add(callingAssembly))
                yield return callingAssembly;
            LoadReferences(callingAssembly);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                if (!assembly.IsDynamic && seen.Add(assembly))
                    yield return assembly;
        }

        static IEnumerable<Assembly> UnloadedAssemblies(string clrNamespace)
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(AppContext.BaseDirectory, clrNamespace.Split('.')[0] + "*.dll");
            }
            catch (IOException)
            {
                yield break;
            }
            foreach (var file in files)
            {
                var assembly = TryLoad(Path.GetFileNameWithoutExtension(file));
                if (assembly != null)
                    yield return assembly;
            }
        }

        static void LoadReferences(Assembly assembly)
        {
            if (assembly == null)
                return;
            lock (ReferencesLoaded)
                if (!ReferencesLoaded.Add(assembly))
                    return;
            foreach (var reference in assembly.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(reference);
                }
                catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
                {
                }
            }
        }

        static Assembly TryLoad(string name)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null)
                return loaded;
            try
            {
                return Assembly.Load(new AssemblyName(name));
            }
            catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException || e is ArgumentException)
            {
                return null;
            }
        }

        public static BindableProperty FindBindableProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && typeof(BindableProperty).IsAssignableFrom(field.FieldType))
                    return (BindableProperty)field.GetValue(null);
            }
            return null;
        }

        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                    return property;
            }
            return null;
        }

        // Converters from [TypeConverter] on the member, then on the type.
        public static object ConvertString(string value, Type targetType, MemberInfo member, Func<string, Type> typeResolver, Func<string, BindableProperty> propertyResolver)
        {
            var converter = ConverterOf(member) ?? ConverterOf(targetType);
            if (converter != null)
                return Invoke(converter, value);
            if (targetType == typeof(string) || targetType == typeof(object) || targetType == null)
                return value;
            var underlying = Nullable.GetUnderlyingType(targetType);
            if (underlying != null)
                return string.IsNullOrWhiteSpace(value) || value.Trim() == "null" ? null : ConvertString(value, underlying, null, typeResolver, propertyResolver);
            var s = value.Trim();
            if (targetType.IsEnum)
                return Enum.Parse(targetType, s.Replace('|', ','), true);
            if (targetType == typeof(bool))
                return bool.Parse(s);
            if (targetType == typeof(TimeSpan))
                return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (targetType == typeof(DateTime))
                return DateTime.Parse(s, CultureInfo.InvariantCulture);
            if (targetType == typeof(Uri))
                return new Uri(s, UriKind.RelativeOrAbsolute);
            if (targetType == typeof(Type))
                return typeResolver(s);
            if (typeof(BindableProperty).IsAssignableFrom(targetType))
                return propertyResolver(s);
            if (targetType.IsPrimitive || targetType == typeof(decimal))
                return Convert.ChangeType(s, targetType, CultureInfo.InvariantCulture);
            // Named values such as Easing.Linear: a public static field or property of the type.
            var named = (MemberInfo)targetType.GetField(s, BindingFlags.Public | BindingFlags.Static) ?? targetType.GetProperty(s, BindingFlags.Public | BindingFlags.Static);
            var namedValue = named is FieldInfo field ? field.GetValue(null) : (named as PropertyInfo)?.GetValue(null);
            if (targetType.IsInstanceOfType(namedValue))
                return namedValue;
            var implicitOperator = ImplicitOperator(targetType, typeof(string));
            if (implicitOperator != null)
                return implicitOperator.Invoke(null, new object[] { value });
            throw new InvalidOperationException($"Cannot convert \"{value}\" into {targetType.FullName}");
        }

        // Non-string values: implicit operators and numeric widening; otherwise the value as it is.
        public static object ConvertObject(object value, Type targetType)
        {
            if (value == null || targetType == null || targetType.IsInstanceOfType(value))
                return value;
            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;
            var op = ImplicitOperator(underlying, value.GetType()) ?? ImplicitOperator(value.GetType(), value.GetType(), underlying);
            if (op != null)
                return op.Invoke(null, new[] { value });
            if (value is IConvertible && (underlying.IsPrimitive || underlying == typeof(decimal)))
                return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
            return value;
        }

        static MethodInfo ImplicitOperator(Type declaring, Type from, Type to = null)
        {
            to = to ?? declaring;
            return declaring.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType)
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
        }

        public static bool HasConverter(Type type) => ConverterOf(type) != null;

        static object ConverterOf(ICustomAttributeProvider provider)
        {
            if (provider == null)
                return null;
            foreach (var attribute in provider.GetCustomAttributes(true))
            {
                var t = attribute.GetType();
                if (t.Name != "TypeConverterAttribute")
                    continue;
                var name = t.GetProperty("ConverterTypeName")?.GetValue(attribute) as string;
                var converterType = string.IsNullOrEmpty(name) ? null : Type.GetType(name)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(name.Split(',')[0].Trim())).FirstOrDefault(x => x != null);
                if (converterType != null)
                    return Activator.CreateInstance(converterType);
            }
            return null;
        }

        static object Invoke(object converter, string value)
        {
            switch (converter)
            {
                case TypeConverter forms:
                    return forms.ConvertFromInvariantString(value);
                case System.ComponentModel.TypeConverter system:
                    return system.ConvertFromInvariantString(value);
                default:
                    throw new InvalidOperationException($"{converter.GetType().FullName} is not a type converter");
            }
        }
    }
}
