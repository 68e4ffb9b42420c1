// Stand-in for Xamarin.Forms (not served by the registries here): the object model that RENROLIN's
// pages use (bindable objects, bindings, styles, resources, name scopes, the application), with only
// the members that the app and the example call. Property values are plain CLR properties; a
// BindableProperty names one, and bindings, styles and XAML set it by that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        public string PropertyName { get; }
        public object DefaultValue { get; }

        BindableProperty(string name, object defaultValue)
        {
            PropertyName = name;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Keeps only the name and the default; returnType and declaringType are ignored. So a
        /// value-type property made without a default reads back as null here, where Xamarin.Forms
        /// substitutes the type's default value.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
            => new BindableProperty(propertyName, defaultValue);
    }

    public abstract class BindingBase { }

    public class Binding : BindingBase
    {
        public Binding(string path) { Path = path; }
        public string Path { get; }

        // Evaluates a path such as "Name", "Score_A[1]" or "A.B" on a source.
        internal object Evaluate(object source)
        {
            // A bracket part must hold an integer, since int.Parse throws otherwise; Xamarin.Forms
            // also accepts string indexer keys and logs a bad path instead of throwing.
            foreach (var part in Path.Split('.'))
            {
                if (source == null) return null;
                var name = part;
                int? index = null;
                var bracket = part.IndexOf('[');
                if (bracket >= 0)
                {
                    name = part.Substring(0, bracket);
                    index = int.Parse(part.Substring(bracket + 1, part.IndexOf(']') - bracket - 1));
                }
                if (name.Length > 0)
                    source = source.GetType().GetProperty(name)?.GetValue(source);
                if (index.HasValue && source is IList list)
                    source = index.Value < list.Count ? list[index.Value] : null;
            }
            return source;
        }
    }

    public class BindableObject
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();
        readonly Dictionary<string, string> dynamicResources = new Dictionary<string, string>();
        object bindingContext;

        public object GetValue(BindableProperty property)
            => values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        /// <summary>
        /// Only stores the value; unlike Xamarin.Forms, there is no PropertyChanged event, no
        /// validation or coercion, and no removal of a binding already on that property.
        /// </summary>
        public void SetValue(BindableProperty property, object value) => values[property] = value;

        internal virtual BindableObject ParentObject => null;

        public object BindingContext
        {
            get => bindingContext ?? ParentObject?.BindingContext;
            set { bindingContext = value; ApplyBindings(); }
        }

        internal virtual IEnumerable<BindableObject> LogicalChildren => Enumerable.Empty<BindableObject>();
        internal virtual void AddContent(object child) => throw new InvalidOperationException(GetType().Name + " takes no content");

        internal void ApplyBindings()
        {
            var context = BindingContext;
            if (context != null)
                foreach (var binding in bindings)
                    SetProperty(binding.Key, binding.Value.Evaluate(context));
            foreach (var child in LogicalChildren)
                if (child != null && child.bindingContext == null)
                    child.ApplyBindings();
        }

        /// <summary>
        /// The path is evaluated now and again when the context or the parent changes. Unlike
        /// Xamarin.Forms, the binding does not follow the source's PropertyChanged, and it writes
        /// the CLR property of that name rather than the bindable property's stored value.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, string path)
        {
            var binding = bindings[targetProperty.PropertyName] = new Binding(path);
            var context = BindingContext;
            if (context != null)
                SetProperty(targetProperty.PropertyName, binding.Evaluate(context));
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            dynamicResources[property.PropertyName] = key;
            ApplyResource(property.PropertyName, key);
        }

        void ApplyResource(string propertyName, string key)
        {
            var value = FindResource(key);
            if (value != null) SetProperty(propertyName, value);
        }

        internal virtual object FindResource(string key)
            => Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;

        internal void ApplyDynamicResources()
        {
            foreach (var entry in dynamicResources.ToList())
                ApplyResource(entry.Key, entry.Value);
            foreach (var child in LogicalChildren)
                child?.ApplyDynamicResources();
        }

        // The public property of that name declared nearest to the type (hidden ones aside).
        internal static PropertyInfo PropertyOf(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null) return property;
            }
            return null;
        }

        // Sets the CLR property of that name, converting the value to its type.
        internal void SetProperty(string name, object value)
        {
            var property = PropertyOf(GetType(), name) ?? throw new MissingMemberException(GetType().FullName, name);
            property.SetValue(this, Converter.To(property.PropertyType, value));
        }
    }

    public class Element : BindableObject
    {
        Element parent;
        public Guid Id { get; } = Guid.NewGuid();
        public string StyleId { get; set; }
        public string ClassId { get; set; }

        public Element Parent
        {
            get => parent;
            set { parent = value; ApplyDynamicResources(); ApplyBindings(); }
        }

        internal override BindableObject ParentObject => parent;

        internal override object FindResource(string key)
        {
            for (Element e = this; e != null; e = e.Parent)
                if (e is VisualElement v && v.Resources != null && v.Resources.TryGetValue(key, out var value))
                    return value;
            return base.FindResource(key);
        }

        internal T Adopt<T>(T child) where T : Element
        {
            if (child != null) child.Parent = this;
            return child;
        }
    }

    // A list whose items get this element as their parent.
    public class ElementList<T> : Collection<T> where T : Element
    {
        readonly Element owner;
        internal ElementList(Element owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item);
        }
    }

    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        static readonly BindableProperty NameScopeProperty = BindableProperty.Create("NameScope", typeof(INameScope), typeof(NameScope));
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindByName(string name) => names.TryGetValue(name, out var value) ? value : null;
        public void RegisterName(string name, object scopedElement) => names[name] = scopedElement;

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            for (Element e = element; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null) return (T)scope.FindByName(name);
            }
            return default(T);
        }
    }

    public class ResourceDictionary
    {
        readonly Dictionary<string, object> entries = new Dictionary<string, object>();
        public object this[string key] { get => entries[key]; set => entries[key] = value; }
        public void Add(string key, object value) => entries.Add(key, value);
        public bool TryGetValue(string key, out object value) => entries.TryGetValue(key, out value);
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            foreach (var setter in Setters)
            {
                if (setter.Value is Internals.DynamicResource dynamic)
                    target.SetDynamicResource(setter.Property, dynamic.Key);
                else
                    target.SetProperty(setter.Property.PropertyName, setter.Value);
            }
        }
    }

    public class ColorTypeConverter { }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        /// <summary>
        /// Null until it is set; in Xamarin.Forms RuntimePlatform is read-only and is filled in by
        /// the platform's initialization.
        /// </summary>
        public static string RuntimePlatform { get; set; }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        public static void RegisterSingleton<T>(T instance) where T : class => services[typeof(T)] = instance;
        /// <summary>
        /// Finds only instances given to RegisterSingleton and gives null otherwise; Xamarin.Forms
        /// also creates services from types marked with the Dependency attribute.
        /// </summary>
        public static T Get<T>() where T : class => services.TryGetValue(typeof(T), out var service) ? (T)service : null;
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) { SelectedItem = selectedItem; }
        public object SelectedItem { get; }
    }

    public class Application : Element
    {
        Page mainPage;

        public Application() { Current = this; }

        public static Application Current { get; set; }
        /// <summary>
        /// A plain dictionary that starts empty on each run; Xamarin.Forms loads
        /// Application.Properties from the device's storage and saves it there.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (mainPage == value) return;
                var old = mainPage;
                mainPage = Adopt(value);
                Internals.Phone.Replace(old, value);
            }
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public class DynamicResource
    {
        public DynamicResource(string key) { Key = key; }
        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath) { }
    }
}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }
}
