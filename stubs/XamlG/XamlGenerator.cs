// Stand-in for Xamarin.Forms.Build.Tasks XamlG: emits the x:Class partial (x:Name fields, InitializeComponent) for each .xaml.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace XamlG
{
    /// <summary>
    /// Runs as a Roslyn incremental generator over .xaml AdditionalFiles, whereas the Xamarin.Forms
    /// XamlG step is an MSBuild task that reads the project's XAML items during the build.
    /// </summary>
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string FormsUri = "http://xamarin.com/schemas/2014/forms";
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string GeneratedCode = "[global::System.CodeDom.Compiler.GeneratedCodeAttribute(\"Xamarin.Forms.Build.Tasks.XamlG\", \"2.0.0.0\")]";

        static readonly DiagnosticDescriptor XmlError = new DiagnosticDescriptor("XG0001", "Invalid XAML",
            "{0}", "XamlG", DiagnosticSeverity.Error, true);
        static readonly DiagnosticDescriptor TypeError = new DiagnosticDescriptor("XG0002", "Unresolved x:Name type",
            "Cannot type the field '{0}': {1}", "XamlG", DiagnosticSeverity.Error, true);
        static readonly DiagnosticDescriptor DuplicateError = new DiagnosticDescriptor("XG0003", "Duplicate XAML definition",
            "{0}", "XamlG", DiagnosticSeverity.Error, true);

        static readonly Dictionary<string, string> XTypes = new Dictionary<string, string>
        {
            ["String"] = "string", ["Object"] = "object", ["Boolean"] = "bool", ["Char"] = "char", ["Byte"] = "byte",
            ["Int16"] = "short", ["Int32"] = "int", ["Int64"] = "long", ["Single"] = "float", ["Double"] = "double",
            ["Decimal"] = "decimal", ["TimeSpan"] = "global::System.TimeSpan", ["Uri"] = "global::System.Uri",
            ["DateTime"] = "global::System.DateTime",
        };

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => Parse(t.Path, t.GetText(ct)?.ToString()))
                .Collect();
            context.RegisterSourceOutput(files, Emit);
        }

        sealed class Field
        {
            public string Name, Type, Modifier;
        }

        sealed class Result
        {
            public string Path, Namespace, ClassName, BaseType, Source;
            public List<Field> Fields = new List<Field>();
            public List<Diagnostic> Diagnostics = new List<Diagnostic>();
        }

        static Location At(string path, IXmlLineInfo info)
        {
            var line = info != null && info.HasLineInfo() ? info.LineNumber - 1 : 0;
            var col = info != null && info.HasLineInfo() ? info.LinePosition - 1 : 0;
            var pos = new LinePosition(line, col);
            return Location.Create(path, new TextSpan(0, 0), new LinePositionSpan(pos, pos));
        }

        static Result Parse(string path, string text)
        {
            var r = new Result { Path = path };
            if (text == null)
                return r;
            XDocument doc;
            try
            {
                doc = XDocument.Parse(text, LoadOptions.SetLineInfo);
            }
            catch (XmlException e)
            {
                var pos = new LinePosition(Math.Max(e.LineNumber - 1, 0), Math.Max(e.LinePosition - 1, 0));
                r.Diagnostics.Add(Diagnostic.Create(XmlError, Location.Create(path, new TextSpan(0, 0), new LinePositionSpan(pos, pos)), e.Message));
                return r;
            }
            var root = doc.Root;
            var cls = XAttr(root, "Class");
            if (cls == null)
                return r;
            var dot = cls.Value.LastIndexOf('.');
            r.Namespace = dot < 0 ? null : cls.Value.Substring(0, dot);
            r.ClassName = cls.Value.Substring(dot + 1);
            r.BaseType = TypeOf(root, out _);
            foreach (var e in root.DescendantsAndSelf())
            {
                if (e.Ancestors().Any(IsTemplate) || IsTemplate(e))
                    continue;
                var name = XAttr(e, "Name");
                if (name == null)
                    continue;
                var type = TypeOf(e, out var error);
                if (type == null)
                {
                    var li = (IXmlLineInfo)e;
                    r.Diagnostics.Add(Diagnostic.Create(TypeError, At(path, li), name.Value, error));
                    continue;
                }
                if (r.Fields.Any(f => f.Name == name.Value))
                {
                    var li = (IXmlLineInfo)e;
                    r.Diagnostics.Add(Diagnostic.Create(DuplicateError, At(path, li), $"x:Name '{name.Value}' is used twice"));
                    continue;
                }
                var modifier = XAttr(e, "FieldModifier")?.Value.Trim().ToLowerInvariant();
                if (modifier == "notpublic")
                    modifier = "internal";
                r.Fields.Add(new Field { Name = name.Value, Type = type, Modifier = string.IsNullOrEmpty(modifier) ? "private" : modifier });
            }
            return r;
        }

        static XAttribute XAttr(XElement e, string name) =>
            e.Attribute(XName.Get(name, X2009)) ?? e.Attribute(XName.Get(name, X2006));

        static bool IsTemplate(XElement e) =>
            e.Name.NamespaceName == FormsUri && (e.Name.LocalName == "DataTemplate" || e.Name.LocalName == "ControlTemplate");

        static string TypeOf(XElement e, out string error)
        {
            var type = TypeName(e.Name.NamespaceName, e.Name.LocalName, out error);
            if (type == null)
                return null;
            var args = XAttr(e, "TypeArguments");
            if (args == null)
                return type;
            var list = new List<string>();
            foreach (var arg in args.Value.Split(','))
            {
                var a = arg.Trim();
                var colon = a.IndexOf(':');
                var prefix = colon < 0 ? "" : a.Substring(0, colon);
                var ns = prefix.Length == 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(prefix);
                if (ns == null)
                {
                    error = $"unknown prefix '{prefix}' in x:TypeArguments";
                    return null;
                }
                var t = TypeName(ns.NamespaceName, a.Substring(colon + 1), out error);
                if (t == null)
                    return null;
                list.Add(t);
            }
            return type + "<" + string.Join(", ", list) + ">";
        }

        static string TypeName(string ns, string name, out string error)
        {
            error = null;
            if (ns == FormsUri)
                return "global::Xamarin.Forms." + name;
            if (ns == X2009 || ns == X2006)
            {
                if (XTypes.TryGetValue(name, out var x))
                    return x;
                error = $"x:{name} is not a type";
                return null;
            }
            if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var clr = ns.Substring("clr-namespace:".Length);
                var semi = clr.IndexOf(';');
                if (semi >= 0)
                    clr = clr.Substring(0, semi);
                return "global::" + clr.Trim() + "." + name;
            }
            error = $"the namespace '{ns}' maps to no CLR namespace";
            return null;
        }

        static void Emit(SourceProductionContext context, ImmutableArray<Result> results)
        {
            var seen = new Dictionary<string, string>();
            foreach (var r in results)
            {
                foreach (var d in r.Diagnostics)
                    context.ReportDiagnostic(d);
                if (r.ClassName == null)
                    continue;
                var full = r.Namespace == null ? r.ClassName : r.Namespace + "." + r.ClassName;
                if (seen.TryGetValue(full, out var other))
                {
                    context.ReportDiagnostic(Diagnostic.Create(DuplicateError, At(r.Path, null),
                        $"x:Class {full} is also defined by {other}; leave one of the two out of AdditionalFiles"));
                    continue;
                }
                seen[full] = r.Path;
                context.AddSource(full + ".xaml.g.cs", SourceText.From(Source(r), Encoding.UTF8));
            }
        }

        static string Source(Result r)
        {
            var sb = new StringBuilder();
            sb.AppendLine("#pragma warning disable CS1591");
            var indent = "";
            if (r.Namespace != null)
            {
                sb.Append("namespace ").Append(r.Namespace).AppendLine(" {");
                indent = "    ";
            }
            sb.Append(indent).Append("public partial class ").Append(r.ClassName);
            if (r.BaseType != null)
                sb.Append(" : ").Append(r.BaseType);
            sb.AppendLine(" {");
            foreach (var f in r.Fields)
            {
                sb.Append(indent).Append("    ").AppendLine(GeneratedCode);
                sb.Append(indent).Append("    ").Append(f.Modifier).Append(' ').Append(f.Type).Append(' ').Append(f.Name).AppendLine(";");
            }
            sb.Append(indent).Append("    ").AppendLine(GeneratedCode);
            sb.Append(indent).AppendLine("    private void InitializeComponent() {");
            sb.Append(indent).Append("        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(").Append(r.ClassName).AppendLine("));");
            foreach (var f in r.Fields)
                sb.Append(indent).Append("        ").Append(f.Name).Append(" = global::Xamarin.Forms.NameScopeExtensions.FindByName<")
                    .Append(f.Type).Append(">(this, \"").Append(f.Name).AppendLine("\");");
            sb.Append(indent).AppendLine("    }");
            sb.Append(indent).AppendLine("}");
            if (r.Namespace != null)
                sb.AppendLine("}");
            return sb.ToString();
        }
    }
}
