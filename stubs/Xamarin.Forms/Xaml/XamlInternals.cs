// Stand-in for Xamarin.Forms.Xaml.Internals: the service providers handed to markup extensions, and XamlLoader's file hook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml.Internals
{
    public static class XamlLoader
    {
        public static Func<Type, string> XamlFileProvider { get; set; }
    }

    public class XamlServiceProvider : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Add(Type type, object service) => services[type] = service;

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out var service) ? service : null;
    }

    public class SimpleValueTargetProvider : IProvideParentValues, IReferenceProvider
    {
        readonly object[] objectAndParents;
        readonly INameScope scope;

        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty, INameScope scope)
        {
            if (objectAndParents == null || objectAndParents.Length == 0)
                throw new ArgumentException("objectAndParents needs at least the target object", nameof(objectAndParents));
            this.objectAndParents = objectAndParents;
            TargetProperty = targetProperty;
            this.scope = scope;
        }

        public object TargetObject => objectAndParents[0];
        public object TargetProperty { get; }
        public IEnumerable<object> ParentObjects => objectAndParents;

        public object FindByName(string name)
        {
            var value = scope?.FindByName(name);
            if (value != null)
                return value;
            foreach (var bindable in objectAndParents.OfType<BindableObject>())
            {
                value = NameScope.GetNameScope(bindable)?.FindByName(name);
                if (value != null)
                    return value;
            }
            return null;
        }
    }

    public class XmlNamespaceResolver : IXmlNamespaceResolver
    {
        readonly Dictionary<string, string> namespaces = new Dictionary<string, string>();

        public void Add(string prefix, string ns) => namespaces[prefix ?? ""] = ns;

        /// <summary>
        /// Returns a copy of every mapping whatever the scope is, whereas the Xamarin.Forms
        /// resolver throws NotImplementedException here and in LookupPrefix.
        /// </summary>
        public IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope) => new Dictionary<string, string>(namespaces);

        public string LookupNamespace(string prefix) => namespaces.TryGetValue(prefix ?? "", out var ns) ? ns : null;

        public string LookupPrefix(string namespaceName) => namespaces.FirstOrDefault(p => p.Value == namespaceName).Key;
    }

    public class XamlTypeResolver : IXamlTypeResolver
    {
        readonly IXmlNamespaceResolver namespaceResolver;
        readonly Assembly currentAssembly;

        public XamlTypeResolver(IXmlNamespaceResolver namespaceResolver, Assembly currentAssembly)
        {
            this.namespaceResolver = namespaceResolver;
            this.currentAssembly = currentAssembly;
        }

        public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
        {
            if (TryResolve(qualifiedTypeName, out var type))
                return type;
            throw new XamlParseException($"Type {qualifiedTypeName} not found", (serviceProvider?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo);
        }

        public bool TryResolve(string qualifiedTypeName, out Type type)
        {
            type = null;
            if (string.IsNullOrWhiteSpace(qualifiedTypeName))
                return false;
            var name = qualifiedTypeName.Trim();
            var colon = name.IndexOf(':');
            var prefix = colon < 0 ? "" : name.Substring(0, colon);
            var ns = namespaceResolver?.LookupNamespace(prefix);
            if (ns == null && prefix.Length == 0)
                ns = XamlTypes.FormsUri;
            if (ns == null)
                return false;
            type = XamlTypes.Resolve(ns, name.Substring(colon + 1), currentAssembly, false);
            return type != null;
        }
    }

    public class XmlLineInfoProvider : IXmlLineInfoProvider
    {
        public XmlLineInfoProvider(IXmlLineInfo xmlLineInfo)
        {
            XmlLineInfo = xmlLineInfo;
        }

        public IXmlLineInfo XmlLineInfo { get; }
    }
}
