// Stand-in for Xamarin.Forms' XAML loader (not served by the registries here): builds the embedded
// .xaml whose x:Class is the given type onto that object, with what RENROLIN's .xaml files use:
// types from the Forms and clr-namespace xmlns, content properties, property elements, attached
// properties, events, x:Name, StaticResource, x:Static, Binding, DataTemplate and OnPlatform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        static readonly Dictionary<Type, XElement> sources = new Dictionary<Type, XElement>();

        /// <summary>
        /// The embedded .xaml is picked only by its x:Class, and errors come out as the raw
        /// reflection or XML exceptions; the Xamarin.Forms loader reports XAML errors as
        /// XamlParseException with the line and position.
        /// </summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            new XamlBuilder(view, callingType.Assembly).Fill(view, Source(callingType), new List<object>());
            return view;
        }

        static XElement Source(Type type)
        {
            lock (sources)
            {
                if (sources.TryGetValue(type, out var found)) return found;
                foreach (var name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
                {
                    using (var stream = type.Assembly.GetManifestResourceStream(name))
                    {
                        var root = XDocument.Load(stream).Root;
                        if ((string)root.Attribute(XamlBuilder.X + "Class") == type.FullName)
                            return sources[type] = root;
                    }
                }
                throw new FileNotFoundException("no embedded .xaml has x:Class " + type.FullName);
            }
        }
    }

    class XamlBuilder
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly XNamespace Forms = "http://xamarin.com/schemas/2014/forms";
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        readonly object root;
        readonly Assembly local;
        readonly NameScope scope = new NameScope();

        public XamlBuilder(object root, Assembly local)
        {
            this.root = root;
            this.local = local;
        }

        Type TypeOf(XName name)
        {
            if (name.Namespace == Forms) return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName, true);
            var parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(';');
            var assembly = parts.Length > 1 ? Assembly.Load(parts[1].Substring("assembly=".Length)) : local;
            return assembly.GetType(parts[0] + "." + name.LocalName, true);
        }

        object Create(XElement element, List<object> ancestors)
        {
            if (element.Name.LocalName == "OnPlatform") return OnPlatform(element);
            var type = TypeOf(element.Name);
            if (type == typeof(DataTemplate))
            {
                var content = element.Elements().Single();
                return new DataTemplate(() =>
                {
                    var builder = new XamlBuilder(root, local);
                    var made = builder.Create(content, ancestors);
                    NameScope.SetNameScope((BindableObject)made, builder.scope);
                    return made;
                });
            }
            var created = Activator.CreateInstance(type);
            Fill(created, element, ancestors);
            return created;
        }

        internal void Fill(object target, XElement element, List<object> ancestors)
        {
            if (ancestors.Count == 0 && target is BindableObject top) NameScope.SetNameScope(top, scope);
            var chain = ancestors.Concat(new[] { target }).ToList();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    scope.RegisterName(attribute.Value, target);
                    ((Element)target).StyleId = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                    SetMember(target, element, attribute.Name.LocalName, attribute.Value, chain);
            }
            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    ((BindableObject)target).AddContent(Create(child, chain));
                    continue;
                }
                var property = BindableObject.PropertyOf(target.GetType(), child.Name.LocalName.Substring(dot + 1));
                var values = child.Elements().Select(c => Create(c, chain)).ToList();
                if (property.GetValue(target) is IList list && !(list is Array))
                    values.ForEach(v => list.Add(v));
                else
                    property.SetValue(target, Converter.To(property.PropertyType, values.Single()));
            }
        }

        void SetMember(object target, XElement element, string name, string text, List<object> chain)
        {
            // An attached property is set through a public static SetX method of the owner type,
            // found by name; Xamarin.Forms looks up the owner's XProperty field instead.
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = TypeOf(element.GetDefaultNamespace() + name.Substring(0, dot));
                var setter = owner.GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
                setter.Invoke(null, new[] { target, Converter.To(setter.GetParameters()[1].ParameterType, text) });
                return;
            }
            var ev = target.GetType().GetEvent(name);
            if (ev != null)
            {
                var handler = root.GetType().GetMethod(text, Members);
                ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, root, handler));
                return;
            }
            var property = BindableObject.PropertyOf(target.GetType(), name)
                ?? throw new MissingMemberException(target.GetType().FullName, name);
            object value = text;
            if (text.StartsWith("{"))
            {
                var parts = text.Trim('{', '}').Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                var argument = parts.Length > 1 ? parts[1].Trim() : "";
                // Only StaticResource, x:Static and Binding are understood here. Other brace text,
                // such as DynamicResource or x:Type, is passed on as the literal text. Binding
                // takes its whole argument as the path, so Path=, Mode= or Converter= are not
                // parsed as Xamarin.Forms would parse them.
                switch (parts[0])
                {
                    case "StaticResource":
                        value = StaticResource(argument, chain);
                        break;
                    case "x:Static":
                        var colon = argument.IndexOf(':');
                        var lastDot = argument.LastIndexOf('.');
                        var type = TypeOf(element.GetNamespaceOfPrefix(argument.Substring(0, colon)) + argument.Substring(colon + 1, lastDot - colon - 1));
                        var member = type.GetMember(argument.Substring(lastDot + 1), Members).Single();
                        value = member is PropertyInfo p ? p.GetValue(null) : ((FieldInfo)member).GetValue(null);
                        break;
                    case "Binding":
                        if (typeof(BindingBase).IsAssignableFrom(property.PropertyType))
                            value = new Binding(argument);
                        else
                        {
                            ((BindableObject)target).SetBinding(BindableProperty.Create(name, property.PropertyType, target.GetType()), argument);
                            return;
                        }
                        break;
                }
            }
            property.SetValue(target, Converter.To(property.PropertyType, value));
        }

        static object StaticResource(string key, List<object> chain)
        {
            for (var i = chain.Count - 1; i >= 0; i--)
                if (chain[i] is VisualElement v && v.Resources != null && v.Resources.TryGetValue(key, out var value))
                    return value;
            // A key found nowhere throws KeyNotFoundException from the dictionary; Xamarin.Forms
            // throws a XamlParseException naming the missing key.
            return Application.Current.Resources[key];
        }

        object OnPlatform(XElement element)
        {
            var type = TypeOf(element.Name.Namespace + (string)element.Attribute(X + "TypeArguments"));
            var platform = Device.RuntimePlatform ?? "";
            var text = (string)element.Attribute(platform)
                ?? element.Elements().Where(on => ((string)on.Attribute("Platform") ?? "").Split(',').Any(p => p.Trim() == platform))
                          .Select(on => (string)on.Attribute("Value")).FirstOrDefault();
            return Converter.To(type, text);
        }
    }
}
