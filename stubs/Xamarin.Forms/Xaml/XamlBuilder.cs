// Stand-in for Xamarin.Forms.Xaml's runtime loader: LoadFromXaml builds the object tree of an embedded .xaml onto its x:Class instance.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var xaml = XamlLoader.XamlFileProvider?.Invoke(callingType);
            var resourceName = callingType.FullName + ".xaml";
            if (xaml == null)
                xaml = XamlResources.Find(callingType, out resourceName);
            XamlBuilder.Load(view, xaml, resourceName, callingType.Assembly);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlBuilder.Load(view, xaml, "XAML string", view?.GetType().Assembly);
            return view;
        }
    }

    static class XamlResources
    {
        static readonly ConcurrentDictionary<Assembly, Dictionary<string, List<string>>> ByAssembly = new ConcurrentDictionary<Assembly, Dictionary<string, List<string>>>();

        public static string Find(Type type, out string resourceName)
        {
            var map = ByAssembly.GetOrAdd(type.Assembly, Scan);
            if (!map.TryGetValue(type.FullName, out var names))
                throw new XamlParseException($"No embedded .xaml with x:Class=\"{type.FullName}\" in assembly {type.Assembly.GetName().Name}");
            if (names.Count > 1)
                throw new XamlParseException($"x:Class=\"{type.FullName}\" is defined by several embedded resources: {string.Join(", ", names)}");
            resourceName = names[0];
            using (var stream = type.Assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        static Dictionary<string, List<string>> Scan(Assembly assembly)
        {
            var map = new Dictionary<string, List<string>>();
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
            {
                string cls = null;
                try
                {
                    using (var stream = assembly.GetManifestResourceStream(name))
                    using (var reader = XmlReader.Create(stream))
                    {
                        reader.MoveToContent();
                        while (cls == null && reader.MoveToNextAttribute())
                            if (reader.LocalName == "Class" && XamlTypes.IsXUri(reader.NamespaceURI))
                                cls = reader.Value;
                    }
                }
                catch (XmlException)
                {
                    continue;
                }
                if (cls == null)
                    continue;
                if (!map.TryGetValue(cls, out var list))
                    map[cls] = list = new List<string>();
                list.Add(name);
            }
            return map;
        }
    }

    sealed class XamlBuilder
    {
        const string DesignUri = "http://xamarin.com/schemas/2014/forms/design";
        const string CompatibilityUri = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        static readonly XNamespace XmlNs = "http://www.w3.org/XML/1998/namespace";

        readonly string resource;
        readonly Assembly assembly;
        readonly object root;
        readonly HashSet<string> ignorable = new HashSet<string> { DesignUri, CompatibilityUri };
        readonly HashSet<XAttribute> consumed = new HashSet<XAttribute>();

        XamlBuilder(string resource, Assembly assembly, object root)
        {
            this.resource = resource;
            this.assembly = assembly;
            this.root = root;
        }

        // The state one build walks with: objects made so far, the enclosing objects (innermost first) and the name scopes.
        sealed class Context
        {
            public Dictionary<XElement, object> Created;
            public Parent Parents;
            public Names Names;

            public Context With(object parent) => new Context { Created = Created, Parents = new Parent(parent, Parents), Names = Names };
        }

        sealed class Parent
        {
            public readonly object Value;
            public readonly Parent Next;

            public Parent(object value, Parent next)
            {
                Value = value;
                Next = next;
            }

            public IEnumerable<object> All()
            {
                for (var p = this; p != null; p = p.Next)
                    yield return p.Value;
            }
        }

        sealed class Names : INameScope
        {
            public readonly INameScope Scope;
            public readonly Names Outer;

            public Names(INameScope scope, Names outer)
            {
                Scope = scope;
                Outer = outer;
            }

            public object FindByName(string name)
            {
                for (var n = this; n != null; n = n.Outer)
                {
                    var value = n.Scope.FindByName(name);
                    if (value != null)
                        return value;
                }
                return null;
            }

            public void RegisterName(string name, object scopedElement) => Scope.RegisterName(name, scopedElement);

            public void UnregisterName(string name) => Scope.UnregisterName(name);
        }

        // A property to assign: a bindable property, a CLR property, or an attached Set method.
        sealed class Target
        {
            public string Name;
            public BindableProperty Bindable;
            public PropertyInfo Property;
            public MethodInfo AttachedSetter;
            public EventInfo Event;

            public Type Type => Bindable?.ReturnType ?? Property?.PropertyType ?? AttachedSetter?.GetParameters()[1].ParameterType;
            public object Key => (object)Bindable ?? Property;

            public MemberInfo Member =>
                Property ?? (MemberInfo)AttachedSetter
                ?? (Bindable == null ? null : (MemberInfo)XamlTypes.FindProperty(Bindable.DeclaringType, Bindable.PropertyName)
                    ?? Bindable.DeclaringType.GetMethod("Get" + Bindable.PropertyName, BindingFlags.Public | BindingFlags.Static));
        }

        public static void Load(object view, string xaml, string resource, Assembly assembly)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            XDocument doc;
            try
            {
                doc = XDocument.Parse(xaml, LoadOptions.SetLineInfo | LoadOptions.PreserveWhitespace);
            }
            catch (XmlException e)
            {
                throw new XamlParseException(e.Message, new LineInfo(e.LineNumber, e.LinePosition), e, resource);
            }
            var builder = new XamlBuilder(resource, assembly, view);
            var ignorableAttribute = doc.Root.Attribute(XName.Get("Ignorable", CompatibilityUri));
            if (ignorableAttribute != null)
                foreach (var prefix in ignorableAttribute.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var ns = doc.Root.GetNamespaceOfPrefix(prefix);
                    if (ns != null)
                        builder.ignorable.Add(ns.NamespaceName);
                }
            var scope = new NameScope();
            if (view is BindableObject bindable)
                NameScope.SetNameScope(bindable, scope);
            var context = new Context { Created = new Dictionary<XElement, object>(), Names = new Names(scope, null) };
            builder.Create(doc.Root, view, context);
            builder.Apply(doc.Root, view, context);
        }

        sealed class LineInfo : IXmlLineInfo
        {
            public LineInfo(int line, int position)
            {
                LineNumber = line;
                LinePosition = position;
            }

            public int LineNumber { get; }
            public int LinePosition { get; }
            public bool HasLineInfo() => true;
        }

        Exception Error(string message, IXmlLineInfo at, Exception inner = null) =>
            inner is XamlParseException known && known.ResourceName != null ? inner : new XamlParseException(message, at, inner, resource);

        static string Message(Exception e) => e is XamlParseException x ? x.UnformattedMessage : e.Message;

        static Exception Unwrap(Exception e) => e is TargetInvocationException t && t.InnerException != null ? Unwrap(t.InnerException) : e;

        static bool IsPropertyElement(XElement e) => e.Name.LocalName.Contains(".");

        bool Ignored(XName name) => ignorable.Contains(name.NamespaceName);

        // Phase 1: make every object of the tree and register its x:Name, so that x:Reference may point forward.
        void Create(XElement e, object instance, Context context)
        {
            if (Ignored(e.Name) || IsOn(e))
                return;
            if (!IsPropertyElement(e))
            {
                var type = ElementType(e);
                if (instance == null && !IsValueElement(e, type))
                    instance = Instantiate(e, type, context);
                if (instance != null)
                {
                    context.Created[e] = instance;
                    if (instance is BindableObject bindable && NameScope.GetNameScope(bindable) == null)
                        NameScope.SetNameScope(bindable, context.Names.Scope);
                    var name = XAttribute(e, "Name");
                    if (name != null)
                        RegisterName(name, instance, context);
                }
            }
            foreach (var child in e.Elements())
                if (!(instance is IDataTemplate) || IsPropertyElement(child))
                    Create(child, null, context);
        }

        void RegisterName(XAttribute name, object instance, Context context)
        {
            try
            {
                context.Names.RegisterName(name.Value, instance);
            }
            catch (ArgumentException ex)
            {
                throw Error(ex.Message, name, ex);
            }
            if (instance is Element element)
                element.StyleId = element.StyleId ?? name.Value;
            else
            {
                var nameProperty = XamlTypes.FindProperty(instance.GetType(), "Name");
                if (nameProperty != null && nameProperty.PropertyType == typeof(string) && nameProperty.CanWrite && nameProperty.GetValue(instance) == null)
                    nameProperty.SetValue(instance, name.Value);
            }
        }

        // Values that are computed where they are used rather than made in phase 1.
        static bool IsValueElement(XElement e, Type type) =>
            type == null || typeof(IMarkupExtension).IsAssignableFrom(type) || type.IsPrimitive || type == typeof(string)
            || type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(DateTime) || type == typeof(Uri)
            || !e.HasElements && !string.IsNullOrWhiteSpace(e.Value) && (type.IsValueType || XamlTypes.HasConverter(type));

        static bool IsOn(XElement e) => e.Name.NamespaceName == XamlTypes.FormsUri && (e.Name.LocalName == "OnPlatform" || e.Name.LocalName == "OnIdiom");

        Type ElementType(XElement e)
        {
            var ns = e.Name.NamespaceName;
            var name = e.Name.LocalName;
            var typeArguments = XAttribute(e, "TypeArguments");
            var arguments = typeArguments == null ? null : typeArguments.Value.Split(',').Select(a => ResolveTypeName(a.Trim(), e, typeArguments)).ToArray();
            var type = XamlTypes.Resolve(ns, name, assembly, false, arguments);
            if (type == null)
                throw Error($"Type {name} not found in xmlns {ns}", e);
            return type;
        }

        Type ResolveTypeName(string qualified, XElement scope, IXmlLineInfo at, bool markup = false)
        {
            var colon = qualified.IndexOf(':');
            var prefix = colon < 0 ? "" : qualified.Substring(0, colon);
            var ns = prefix.Length == 0 ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(prefix);
            if (ns == null)
                throw Error($"Undeclared xmlns prefix '{prefix}' in '{qualified}'", at);
            var type = XamlTypes.Resolve(ns.NamespaceName, qualified.Substring(colon + 1), assembly, markup);
            if (type == null)
                throw Error($"Type {qualified} not found in xmlns {ns.NamespaceName}", at);
            return type;
        }

        static XAttribute XAttribute(XElement e, string name) =>
            e.Attribute(XName.Get(name, XamlTypes.X2009)) ?? e.Attribute(XName.Get(name, XamlTypes.X2006));

        object Instantiate(XElement e, Type type, Context context)
        {
            try
            {
                if (type.IsValueType)
                    return Activator.CreateInstance(type);
                // Constructors whose parameters are all given as attributes of read-only properties,
                // e.g. Style(Type targetType), DataTrigger(Type targetType), ListView(ListViewCachingStrategy cachingStrategy).
                foreach (var ctor in type.GetConstructors().Where(c => c.GetParameters().Length > 0).OrderByDescending(c => c.GetParameters().Length))
                {
                    var parameters = ctor.GetParameters();
                    var attributes = parameters.Select(p => e.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None
                        && string.Equals(a.Name.LocalName, ParameterName(p), StringComparison.OrdinalIgnoreCase)
                        && XamlTypes.FindProperty(type, a.Name.LocalName)?.SetMethod?.IsPublic != true)).ToArray();
                    if (attributes.Any(a => a == null))
                        continue;
                    var args = new object[parameters.Length];
                    for (var i = 0; i < parameters.Length; i++)
                    {
                        var text = attributes[i].Value;
                        args[i] = IsMarkup(text)
                            ? XamlTypes.ConvertObject(Markup(text, e, attributes[i], context, new Target { Name = parameters[i].Name }, null, out _), parameters[i].ParameterType)
                            : Convert(text, parameters[i].ParameterType, null, e, attributes[i], context);
                    }
                    var made = ctor.Invoke(args);
                    lock (consumed)
                        consumed.UnionWith(attributes);
                    return made;
                }
                // Constructor arguments come here only from attributes, and an x:Arguments child
                // is never read. Xamarin.Forms passes the x:Arguments values to the matching
                // constructor.
                var parameterless = type.GetConstructor(Type.EmptyTypes);
                if (parameterless != null)
                    return parameterless.Invoke(null);
            }
            catch (Exception ex)
            {
                var inner = Unwrap(ex);
                throw Error($"Cannot create {type.FullName}: {Message(inner)}", e, inner);
            }
            throw Error($"Cannot create {type.FullName}: no parameterless constructor and no constructor matching the attributes", e);
        }

        static string ParameterName(ParameterInfo parameter)
        {
            var attribute = parameter.GetCustomAttributes(false).FirstOrDefault(x => x.GetType().Name == "ParameterAttribute");
            return attribute?.GetType().GetProperty("Name")?.GetValue(attribute) as string ?? parameter.Name;
        }

        // Phase 2: the value of an object element.
        object Build(XElement e, Context context, Target target, object targetObject)
        {
            if (context.Created.TryGetValue(e, out var made))
            {
                if (made is IDataTemplate template)
                    ApplyTemplate(e, template, context);
                else
                    Apply(e, made, context);
                return made;
            }
            if (IsOn(e))
                return BuildOn(e, context, target, targetObject);
            var type = ElementType(e);
            if (!IsValueElement(e, type))
            {
                Create(e, null, context);
                return Build(e, context, target, targetObject);
            }
            if (!typeof(IMarkupExtension).IsAssignableFrom(type))
            {
                var text = string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value));
                if (!PreservesSpace(e))
                    text = text.Trim();
                return Convert(text, type, null, e, e, context);
            }
            var extension = Instantiate(e, type, context);
            Apply(e, extension, context);
            return Provide(extension, e, context, target, targetObject);
        }

        object Provide(object extension, XElement scope, Context context, Target target, object targetObject)
        {
            try
            {
                return ((IMarkupExtension)extension).ProvideValue(ServiceProvider(scope, context, target, targetObject));
            }
            catch (Exception ex)
            {
                var inner = Unwrap(ex);
                throw Error($"{extension.GetType().Name}: {Message(inner)}", scope, inner);
            }
        }

        XamlServiceProvider ServiceProvider(XElement scope, Context context, Target target, object targetObject)
        {
            var resolver = new XmlNamespaceResolver();
            foreach (var a in scope.AncestorsAndSelf().SelectMany(x => x.Attributes()).Where(a => a.IsNamespaceDeclaration).Reverse())
                resolver.Add(a.Name.Namespace == XNamespace.None ? "" : a.Name.LocalName, a.Value);
            var objects = new List<object>();
            if (targetObject != null)
                objects.Add(targetObject);
            if (context.Parents != null)
                objects.AddRange(context.Parents.All().Where(p => !ReferenceEquals(p, targetObject)));
            if (objects.Count == 0)
                objects.Add(root);
            var valueTarget = new SimpleValueTargetProvider(objects.ToArray(), target?.Key, context.Names);
            var provider = new XamlServiceProvider();
            provider.Add(typeof(IProvideValueTarget), valueTarget);
            provider.Add(typeof(IReferenceProvider), valueTarget);
            provider.Add(typeof(IXamlTypeResolver), new XamlTypeResolver(resolver, assembly));
            provider.Add(typeof(IRootObjectProvider), new RootProvider(root));
            provider.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(scope));
            return provider;
        }

        sealed class RootProvider : IRootObjectProvider
        {
            public RootProvider(object rootObject)
            {
                RootObject = rootObject;
            }

            public object RootObject { get; }
        }

        // <OnPlatform x:TypeArguments="T"><On Platform="iOS" Value="..."/></OnPlatform> and <OnIdiom Phone="..." Tablet="..."/>: the chosen value.
        object BuildOn(XElement e, Context context, Target target, object targetObject)
        {
            var typeArguments = XAttribute(e, "TypeArguments");
            var type = typeArguments == null ? null : ResolveTypeName(typeArguments.Value.Trim(), e, typeArguments);
            var platform = e.Name.LocalName == "OnPlatform";
            var wanted = platform ? Device.RuntimePlatform : Device.Idiom.ToString();
            object chosen = null;
            var found = false;
            foreach (var child in e.Elements().Where(c => !Ignored(c.Name)))
            {
                if (platform && child.Name.LocalName == "On")
                {
                    var platforms = child.Attribute("Platform")?.Value.Split(',').Select(p => p.Trim()) ?? Enumerable.Empty<string>();
                    if (found || !platforms.Contains(wanted))
                        continue;
                    found = true;
                    var valueAttribute = child.Attribute("Value");
                    var valueElement = child.Elements().FirstOrDefault(c => c.Name.LocalName == "On.Value")?.Elements().FirstOrDefault()
                        ?? child.Elements().FirstOrDefault(c => !IsPropertyElement(c));
                    chosen = valueAttribute != null ? OnValue(valueAttribute.Value, child, valueAttribute, type, context, target, targetObject)
                        : valueElement != null ? Build(valueElement, context, target, targetObject) : null;
                }
                else if (IsPropertyElement(child) && child.Name.LocalName.StartsWith(e.Name.LocalName + ".", StringComparison.Ordinal))
                {
                    var property = child.Name.LocalName.Substring(e.Name.LocalName.Length + 1);
                    if (property != wanted && !(property == "Default" && !found))
                        continue;
                    var valueElement = child.Elements().FirstOrDefault();
                    chosen = valueElement == null ? null : Build(valueElement, context, target, targetObject);
                    found = property == wanted;
                }
                else
                    throw Error($"Unexpected element {child.Name.LocalName} in {e.Name.LocalName}", child);
            }
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None))
            {
                if (a.Name.LocalName == wanted || a.Name.LocalName == "Default" && !found)
                {
                    chosen = OnValue(a.Value, e, a, type, context, target, targetObject);
                    found = a.Name.LocalName == wanted;
                }
                else if (!(platform ? new[] { "Android", "iOS", "UWP", "macOS", "GTK", "Tizen", "WPF", "WinPhone" } : new[] { "Phone", "Tablet", "Desktop", "TV", "Watch" }).Contains(a.Name.LocalName))
                    throw Error($"No property {a.Name.LocalName} on {e.Name.LocalName}", a);
            }
            if (chosen == null && type != null && type.IsValueType)
                return Activator.CreateInstance(type);
            return chosen;
        }

        object OnValue(string text, XElement scope, IXmlLineInfo at, Type type, Context context, Target target, object targetObject)
        {
            if (IsMarkup(text))
                return Markup(text, scope, at, context, target, targetObject, out _);
            if (type == null || type == typeof(string) || type == typeof(object))
                return text;
            try
            {
                return XamlTypes.ConvertString(text, type, null, n => ResolveTypeName(n, scope, at), n => null);
            }
            catch (Exception)
            {
                // Left as text for the converter of the property it is assigned to (e.g. FontSize="Small").
                return text;
            }
        }

        void ApplyTemplate(XElement e, IDataTemplate template, Context context)
        {
            var inner = context.With(template);
            var body = e.Elements().Where(c => !IsPropertyElement(c) && !Ignored(c.Name)).ToList();
            foreach (var property in e.Elements().Where(c => IsPropertyElement(c) && !Ignored(c.Name)))
                ApplyPropertyElement(property, template, inner);
            ApplyAttributes(e, template, inner);
            if (body.Count > 1)
                throw Error($"{e.Name.LocalName} takes one root element", body[1]);
            if (body.Count == 0)
                return;
            var element = body[0];
            template.LoadTemplate = () =>
            {
                var scope = new NameScope();
                var ctx = new Context { Created = new Dictionary<XElement, object>(), Parents = inner.Parents, Names = new Names(scope, inner.Names) };
                Create(element, null, ctx);
                return Build(element, ctx, null, null);
            };
        }

        // Sets the attributes and children of an object made in phase 1.
        void Apply(XElement e, object instance, Context context)
        {
            var inner = context.With(instance);
            var children = e.Elements().Where(c => !Ignored(c.Name)).ToList();
            foreach (var resources in children.Where(c => IsPropertyElement(c) && c.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)))
                ApplyPropertyElement(resources, instance, inner);
            ApplyAttributes(e, instance, inner);
            var content = new List<XNode>();
            foreach (var node in e.Nodes())
            {
                if (node is XElement child)
                {
                    if (Ignored(child.Name))
                        continue;
                    if (IsPropertyElement(child))
                    {
                        if (!child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                            ApplyPropertyElement(child, instance, inner);
                    }
                    else
                        content.Add(child);
                }
                else if (node is XText text && (PreservesSpace(e) && !e.HasElements || !string.IsNullOrWhiteSpace(text.Value)))
                    content.Add(text);
            }
            if (content.Count == 0)
                return;
            if (instance is ResourceDictionary dictionary)
            {
                foreach (var node in content)
                    AddToDictionary(dictionary, node, inner);
                return;
            }
            if (instance is ArrayExtension array)
            {
                foreach (var node in content)
                    array.Items.Add(node is XElement item ? Build(item, inner, null, array) : Text((XText)node, e));
                return;
            }
            var contentProperty = ContentPropertyName(instance.GetType());
            if (contentProperty != null)
            {
                var target = FindTarget(instance, contentProperty, e);
                SetItems(instance, target, content, e, inner);
                return;
            }
            if (IsCollection(instance))
            {
                foreach (var node in content)
                    AddItem(instance, node is XElement item ? Build(item, inner, null, instance) : Text((XText)node, e), node);
                return;
            }
            throw Error($"{instance.GetType().FullName} has no content property to hold {Describe(content[0])}", content[0]);
        }

        static string Describe(XNode node) => node is XElement element ? "<" + element.Name.LocalName + ">" : "text";

        string Text(XText text, XElement owner) => PreservesSpace(owner) ? text.Value : text.Value.Trim();

        static bool PreservesSpace(XElement e)
        {
            for (var x = e; x != null; x = x.Parent)
            {
                var space = x.Attribute(XmlNs + "space");
                if (space != null)
                    return space.Value == "preserve";
            }
            return false;
        }

        static string ContentPropertyName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attribute = t.GetCustomAttributes(typeof(ContentPropertyAttribute), false).OfType<ContentPropertyAttribute>().FirstOrDefault();
                if (attribute != null)
                    return attribute.Name;
            }
            return null;
        }

        static bool IsCollection(object instance) => instance is IList || AddMethod(instance, null) != null && instance is IEnumerable;

        static MethodInfo AddMethod(object collection, Type itemType)
        {
            var types = new[] { collection.GetType() }.Concat(collection.GetType().GetInterfaces());
            return types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                .FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && (itemType == null || m.GetParameters()[0].ParameterType.IsAssignableFrom(itemType)));
        }

        void AddItem(object collection, object item, IXmlLineInfo at)
        {
            var add = AddMethod(collection, item?.GetType());
            try
            {
                if (add != null)
                    add.Invoke(collection, new[] { item });
                else if (collection is IList list)
                    list.Add(item);
                else
                    throw Error($"Cannot add {item?.GetType().Name ?? "null"} to {collection.GetType().FullName}", at);
            }
            catch (Exception ex) when (!(ex is XamlParseException))
            {
                var inner = Unwrap(ex);
                throw Error($"Cannot add {item?.GetType().Name ?? "null"} to {collection.GetType().FullName}: {Message(inner)}", at, inner);
            }
        }

        void AddToDictionary(ResourceDictionary dictionary, XNode node, Context context)
        {
            if (!(node is XElement e))
                throw Error("Text is not allowed in a ResourceDictionary", node);
            var key = XAttribute(e, "Key");
            var value = Build(e, context, null, dictionary);
            try
            {
                if (key != null)
                    dictionary.Add(key.Value, value);
                else if (value is Style style)
                    dictionary.Add(style);
                else if (value is ResourceDictionary merged)
                    dictionary.MergedDictionaries.Add(merged);
                else
                    throw Error($"Resources need an x:Key ({e.Name.LocalName})", e);
            }
            catch (ArgumentException ex)
            {
                throw Error(ex.Message, e, ex);
            }
        }

        void ApplyAttributes(XElement e, object instance, Context context)
        {
            var attributes = e.Attributes().Where(a => !a.IsNamespaceDeclaration && !Ignored(a.Name) && a.Name.Namespace != XmlNs)
                .OrderBy(a => a.Name.LocalName == "Property" || a.Name.LocalName == "TargetType" ? 0 : 1).ToList();
            foreach (var a in attributes)
            {
                if (XamlTypes.IsXUri(a.Name.NamespaceName))
                {
                    switch (a.Name.LocalName)
                    {
                        case "Class":
                        case "Name":
                        case "Key":
                        case "FieldModifier":
                        case "TypeArguments":
                        case "DataType":
                        case "ClassModifier":
                        case "Uid":
                            continue;
                        default:
                            // An x:FactoryMethod attribute fails the load here. Xamarin.Forms
                            // creates the object by calling that static factory method with the
                            // x:Arguments values.
                            throw Error($"x:{a.Name.LocalName} is not supported", a);
                    }
                }
                lock (consumed)
                    if (consumed.Contains(a))
                        continue;
                var target = AttributeTarget(instance, a, e);
                SetValue(instance, target, a.Value, e, a, context);
            }
        }

        Target AttributeTarget(object instance, XAttribute a, XElement e)
        {
            var name = a.Name.LocalName;
            var dot = name.LastIndexOf('.');
            if (dot < 0)
                return FindTarget(instance, name, a);
            var ns = a.Name.Namespace == XNamespace.None ? e.GetDefaultNamespace().NamespaceName : a.Name.NamespaceName;
            var owner = XamlTypes.Resolve(ns, name.Substring(0, dot), assembly, false);
            if (owner == null)
                throw Error($"Type {name.Substring(0, dot)} not found in xmlns {ns}", a);
            return FindTarget(instance, name.Substring(dot + 1), a, owner);
        }

        Target FindTarget(object instance, string name, IXmlLineInfo at, Type owner = null)
        {
            var type = instance.GetType();
            if (owner == null || owner.IsAssignableFrom(type))
            {
                var evt = type.GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
                if (evt != null)
                    return new Target { Name = name, Event = evt };
                var bindable = XamlTypes.FindBindableProperty(type, name);
                var property = XamlTypes.FindProperty(type, name);
                if (bindable != null || property != null)
                    return new Target { Name = name, Bindable = bindable, Property = property };
            }
            else
            {
                var bindable = XamlTypes.FindBindableProperty(owner, name);
                if (bindable != null)
                    return new Target { Name = name, Bindable = bindable };
                var setter = owner.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
                if (setter != null && setter.GetParameters().Length == 2)
                    return new Target { Name = name, AttachedSetter = setter };
            }
            throw Error($"No property, bindable property, or event found for '{name}' on {(owner ?? type).FullName}", at);
        }

        void ApplyPropertyElement(XElement e, object instance, Context context)
        {
            var name = e.Name.LocalName;
            var dot = name.LastIndexOf('.');
            var owner = XamlTypes.Resolve(e.Name.NamespaceName, name.Substring(0, dot), assembly, false);
            if (owner == null)
                throw Error($"Type {name.Substring(0, dot)} not found in xmlns {e.Name.NamespaceName}", e);
            var target = FindTarget(instance, name.Substring(dot + 1), e, owner);
            var content = e.Nodes().Where(n => n is XElement c ? !Ignored(c.Name) : n is XText t && (PreservesSpace(e) && !e.HasElements || !string.IsNullOrWhiteSpace(t.Value))).ToList();
            SetItems(instance, target, content, e, context);
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && !Ignored(a.Name)))
                throw Error($"Property element {name} takes no attribute ({a.Name.LocalName})", a);
        }

        // Assigns the children of a property element (or content) to a property: one value is set, several are added to the collection it holds.
        void SetItems(object instance, Target target, List<XNode> content, XElement owner, Context context)
        {
            if (content.Count == 0)
                return;
            if (target.Event != null)
                throw Error($"Event {target.Name} takes a handler name", owner);
            if (content.Count == 1)
            {
                if (content[0] is XText text)
                {
                    SetValue(instance, target, Text(text, owner), owner, text, context, false);
                    return;
                }
                var single = (XElement)content[0];
                if (!IsCollectionTarget(instance, target, single, context))
                {
                    SetValue(instance, target, Build(single, context, target, instance), owner, single, context);
                    return;
                }
            }
            var collection = GetValue(instance, target, owner);
            if (collection == null)
                throw Error($"{target.Name} is null and holds no collection to add to", owner);
            foreach (var node in content)
            {
                if (collection is ResourceDictionary dictionary)
                    AddToDictionary(dictionary, node, context);
                else
                    AddItem(collection, node is XElement item ? Build(item, context, null, collection) : Text((XText)node, owner), node);
            }
        }

        bool IsCollectionTarget(object instance, Target target, XElement single, Context context)
        {
            var type = target.Type;
            if (type == null || type == typeof(object) || type == typeof(string))
                return false;
            var canSet = target.Bindable != null && !target.Bindable.IsReadOnly || target.Property?.CanWrite == true || target.AttachedSetter != null;
            Type itemType = null;
            if (context.Created.TryGetValue(single, out var made))
                itemType = made.GetType();
            if (itemType != null && type.IsAssignableFrom(itemType) && canSet)
                return false;
            if (!typeof(IEnumerable).IsAssignableFrom(type) && canSet)
                return false;
            return itemType == null ? !canSet : !type.IsAssignableFrom(itemType) || !canSet;
        }

        object GetValue(object instance, Target target, IXmlLineInfo at)
        {
            try
            {
                if (target.Bindable != null && instance is BindableObject bindable)
                    return bindable.GetValue(target.Bindable);
                if (target.Property?.CanRead == true)
                    return target.Property.GetValue(instance);
                var getter = target.AttachedSetter?.DeclaringType.GetMethod("Get" + target.Name, BindingFlags.Public | BindingFlags.Static);
                return getter?.Invoke(null, new[] { instance });
            }
            catch (Exception ex)
            {
                var inner = Unwrap(ex);
                throw Error($"Cannot read {target.Name}: {Message(inner)}", at, inner);
            }
        }

        static bool IsMarkup(string text) => text.StartsWith("{", StringComparison.Ordinal) && !text.StartsWith("{}", StringComparison.Ordinal);

        // Assigns an attribute value (text, markup extension) or a built object to a property, event or attached property.
        void SetValue(object instance, Target target, object value, XElement scope, IXmlLineInfo at, Context context, bool parseMarkup = true)
        {
            if (target.Event != null)
            {
                BindEvent(instance, target.Event, value as string, at);
                return;
            }
            DynamicResourceExtension dynamicResource = null;
            if (parseMarkup && value is string text)
            {
                if (IsMarkup(text))
                    value = Markup(text, scope, at, context, target, instance, out dynamicResource);
                else if (text.StartsWith("{}", StringComparison.Ordinal))
                    value = text.Substring(2);
            }
            try
            {
                if (dynamicResource != null && target.Bindable != null && instance is Element element)
                {
                    element.SetDynamicResource(target.Bindable, dynamicResource.Key);
                    return;
                }
                if (value is DynamicResource resource && target.Bindable != null && instance is Element resourceOwner)
                {
                    resourceOwner.SetDynamicResource(target.Bindable, resource.Key);
                    return;
                }
                if (value is BindingBase binding && target.Bindable != null && !typeof(BindingBase).IsAssignableFrom(target.Bindable.ReturnType) && instance is BindableObject bound)
                {
                    bound.SetBinding(target.Bindable, binding);
                    return;
                }
                var valueTarget = ValueTarget(instance, target);
                value = Convert(value, valueTarget.Type, valueTarget.Member, scope, at, context);
                if (target.Bindable != null && instance is BindableObject bindable && !target.Bindable.IsReadOnly)
                    bindable.SetValue(target.Bindable, value);
                else if (target.Property?.CanWrite == true && target.Property.SetMethod.IsPublic)
                    target.Property.SetValue(instance, value);
                else if (target.AttachedSetter != null)
                    target.AttachedSetter.Invoke(null, new[] { instance, value });
                else
                    throw Error($"{target.Name} is read-only", at);
            }
            catch (Exception ex) when (!(ex is XamlParseException))
            {
                var inner = Unwrap(ex);
                throw Error($"Cannot assign {Show(value)} to {target.Name}: {Message(inner)}", at, inner);
            }
        }

        static string Show(object value) => value is string s ? "\"" + s + "\"" : value?.GetType().Name ?? "null";

        // Setter.Value, Trigger.Value and PropertyCondition.Value take the type of their Property.
        static Target ValueTarget(object instance, Target target)
        {
            if (target.Name == "Value" && target.Type == typeof(object))
            {
                var property = XamlTypes.FindProperty(instance.GetType(), "Property");
                if (property != null && typeof(BindableProperty).IsAssignableFrom(property.PropertyType) && property.GetValue(instance) is BindableProperty bp)
                    return new Target { Name = bp.PropertyName, Bindable = bp };
            }
            return target;
        }

        object Convert(object value, Type type, MemberInfo member, XElement scope, IXmlLineInfo at, Context context)
        {
            if (!(value is string text))
                return XamlTypes.ConvertObject(value, type);
            if (member == null && type == typeof(object))
                return text;
            try
            {
                if (type != null && typeof(BindableProperty).IsAssignableFrom(type))
                    return PropertyByName(text.Trim(), scope, at, context);
                if (type == typeof(Type))
                    return ResolveTypeName(text.Trim(), scope, at);
                var converted = XamlTypes.ConvertString(text, type, member, n => ResolveTypeName(n, scope, at), n => PropertyByName(n, scope, at, context));
                return XamlTypes.ConvertObject(converted, type);
            }
            catch (Exception ex) when (!(ex is XamlParseException))
            {
                var inner = Unwrap(ex);
                var message = Message(inner);
                throw Error(message.StartsWith("Cannot convert", StringComparison.Ordinal) ? message : $"Cannot convert \"{text}\" into {type?.FullName}: {message}", at, inner);
            }
        }

        // "IsVisible" against the TargetType of the enclosing Style or trigger; "Label.TextColor" or "local:Type.Name" against that type.
        BindableProperty PropertyByName(string text, XElement scope, IXmlLineInfo at, Context context)
        {
            var dot = text.LastIndexOf('.');
            Type owner;
            if (dot >= 0)
                owner = ResolveTypeName(text.Substring(0, dot), scope, at);
            else
            {
                owner = context.Parents?.All().Select(p => XamlTypes.FindProperty(p.GetType(), "TargetType")?.GetValue(p) as Type).FirstOrDefault(t => t != null)
                    ?? context.Parents?.All().OfType<VisualElement>().FirstOrDefault()?.GetType();
                if (owner == null)
                    throw Error($"Cannot resolve property \"{text}\": no TargetType in scope", at);
            }
            var name = text.Substring(dot + 1);
            return XamlTypes.FindBindableProperty(owner, name) ?? throw Error($"No bindable property {name} on {owner.FullName}", at);
        }

        void BindEvent(object instance, EventInfo evt, string handlerName, IXmlLineInfo at)
        {
            if (string.IsNullOrWhiteSpace(handlerName))
                throw Error($"Event {evt.Name} takes a handler name", at);
            handlerName = handlerName.Trim();
            for (var t = root.GetType(); t != null; t = t.BaseType)
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == handlerName))
                {
                    var handler = method.IsStatic
                        ? Delegate.CreateDelegate(evt.EventHandlerType, method, false)
                        : Delegate.CreateDelegate(evt.EventHandlerType, root, method, false);
                    if (handler == null)
                        continue;
                    evt.AddEventHandler(instance, handler);
                    return;
                }
            throw Error($"No method {handlerName} with a signature matching {evt.Name} ({evt.EventHandlerType.Name}) on {root.GetType().FullName}", at);
        }

        // {Type positional, Name=value, Name='quoted', Name={Nested ...}}
        object Markup(string text, XElement scope, IXmlLineInfo at, Context context, Target target, object targetObject, out DynamicResourceExtension dynamicResource)
        {
            var position = 0;
            return ParseMarkup(text, ref position, scope, at, context, target, targetObject, out dynamicResource);
        }

        object ParseMarkup(string text, ref int i, XElement scope, IXmlLineInfo at, Context context, Target target, object targetObject, out DynamicResourceExtension dynamicResource)
        {
            dynamicResource = null;
            i++; // '{'
            SkipSpace(text, ref i);
            var start = i;
            while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '}' && text[i] != ',')
                i++;
            var typeName = text.Substring(start, i - start);
            if (typeName.Length == 0)
                throw Error($"Markup extension without a type name in \"{text}\"", at);
            var type = ResolveTypeName(typeName, scope, at, true);
            if (!typeof(IMarkupExtension).IsAssignableFrom(type))
                throw Error($"{type.FullName} is not a markup extension (in \"{text}\")", at);
            object extension;
            try
            {
                extension = Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                var inner = Unwrap(ex);
                throw Error($"Cannot create {type.FullName}: {Message(inner)}", at, inner);
            }
            var first = true;
            while (true)
            {
                SkipSpace(text, ref i);
                if (i >= text.Length)
                    throw Error($"Unterminated markup extension \"{text}\"", at);
                if (text[i] == '}')
                {
                    i++;
                    break;
                }
                if (text[i] == ',')
                {
                    i++;
                    SkipSpace(text, ref i);
                }
                string name = null;
                var nameStart = i;
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.' || text[i] == ':'))
                    i++;
                var afterName = i;
                SkipSpace(text, ref i);
                if (i < text.Length && text[i] == '=' && afterName > nameStart)
                {
                    name = text.Substring(nameStart, afterName - nameStart);
                    i++;
                    SkipSpace(text, ref i);
                }
                else
                    i = nameStart;
                if (name == null)
                {
                    if (!first)
                        throw Error($"Positional argument after the first one in \"{text}\"", at);
                    name = ContentPropertyName(type) ?? throw Error($"{type.Name} takes no positional argument (in \"{text}\")", at);
                }
                first = false;
                var member = FindTarget(extension, name, at);
                object value;
                if (i < text.Length && text[i] == '{' && !(i + 1 < text.Length && text[i + 1] == '}'))
                    value = ParseMarkup(text, ref i, scope, at, context, member, extension, out _);
                else
                    value = ReadValue(text, ref i, at);
                SetValue(extension, member, value, scope, at, context, false);
            }
            if (extension is DynamicResourceExtension dynamic)
            {
                dynamicResource = dynamic;
                if (target?.Bindable != null && targetObject is Element)
                    return null;
                // Outside a bindable property and a Setter, the resource's current value.
                if (!(targetObject is Setter))
                    return Provide(new StaticResourceExtension { Key = dynamic.Key }, scope, context, target, targetObject);
            }
            return Provide(extension, scope, context, target, targetObject);
        }

        string ReadValue(string text, ref int i, IXmlLineInfo at)
        {
            SkipSpace(text, ref i);
            if (i < text.Length && (text[i] == '\'' || text[i] == '"'))
            {
                var quote = text[i++];
                var sb = new System.Text.StringBuilder();
                while (i < text.Length && text[i] != quote)
                {
                    if (text[i] == '\\' && i + 1 < text.Length)
                        i++;
                    sb.Append(text[i++]);
                }
                if (i >= text.Length)
                    throw Error($"Unterminated quote in \"{text}\"", at);
                i++;
                SkipSpace(text, ref i);
                return sb.ToString();
            }
            var start = i;
            var depth = 0;
            var value = new System.Text.StringBuilder();
            while (i < text.Length && (depth > 0 || text[i] != ',' && text[i] != '}'))
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                    i++;
                else if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
                value.Append(text[i++]);
            }
            var result = value.ToString().Trim();
            return result.StartsWith("{}", StringComparison.Ordinal) ? result.Substring(2) : result;
        }

        static void SkipSpace(string text, ref int i)
        {
            while (i < text.Length && char.IsWhiteSpace(text[i]))
                i++;
        }
    }
}
