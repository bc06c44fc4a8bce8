// Stand-in for Xamarin.Forms.Xaml: markup-extension interfaces, XAML attributes and XamlParseException.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IValueProvider
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IProvideParentValues : IProvideValueTarget
    {
        IEnumerable<object> ParentObjects { get; }
    }

    public interface IReferenceProvider
    {
        object FindByName(string name);
    }

    public interface IXamlTypeResolver
    {
        Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);
        bool TryResolve(string qualifiedTypeName, out Type type);
    }

    public interface IXmlLineInfoProvider
    {
        IXmlLineInfo XmlLineInfo { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }

    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1 << 0,
        Compile = 1 << 1,
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute([CallerFilePath] string filePath = "")
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, IXmlLineInfo xmlInfo = null, Exception innerException = null, string resourceName = null)
            : base(Format(message, xmlInfo, resourceName), innerException)
        {
            UnformattedMessage = message;
            XmlInfo = xmlInfo;
            ResourceName = resourceName;
        }

        public XamlParseException(string message, IServiceProvider serviceProvider, Exception innerException = null)
            : this(message, (serviceProvider?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo, innerException)
        {
        }

        public string UnformattedMessage { get; }
        public IXmlLineInfo XmlInfo { get; }
        public string ResourceName { get; }

        /// <summary>
        /// The message is prefixed as resource(line,col): or XAML:, whereas the Xamarin.Forms
        /// exception puts Position line:col. before the message.
        /// </summary>
        static string Format(string message, IXmlLineInfo info, string resourceName)
        {
            var where = resourceName ?? "XAML";
            if (info != null && info.HasLineInfo())
                where += $"({info.LineNumber},{info.LinePosition})";
            return $"{where}: {message}";
        }
    }
}
