// Stand-in for uFrame (outside library): the IOC container and its [Inject] attribute.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace uFrame.IOC
{
    /// <summary>Marks a property or field that the container fills, by type and optional name.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class InjectAttribute : Attribute
    {
        public InjectAttribute() { }
        public InjectAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }

    /// <summary>Instances keyed by (type, name); a later registration wins.</summary>
    public class UFrameContainer
    {
        class Entry
        {
            public Type Type;
            public string Name;
            public object Instance;
        }

        readonly List<Entry> _entries = new List<Entry>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public void RegisterInstance(Type baseType, object instance, string name = null, bool injectNow = false)
        {
            _entries.Add(new Entry { Type = baseType, Name = name, Instance = instance });
            if (injectNow) Inject(instance);
        }

        public void RegisterInstance<TBase>(TBase instance, string name = null, bool injectNow = false)
        {
            RegisterInstance(typeof(TBase), instance, name, injectNow);
        }

        /// <summary>
        /// The instance registered for exactly (type, name), else one registered under that name whose
        /// object is of the type. Null when nothing fits.
        /// </summary>
        public object Resolve(Type type, string name = null)
        {
            for (int i = _entries.Count - 1; i >= 0; i--)
            {
                var e = _entries[i];
                if (e.Type == type && e.Name == name)
                    return e.Instance;
            }
            for (int i = _entries.Count - 1; i >= 0; i--)
            {
                var e = _entries[i];
                if (e.Name == name && type.IsInstanceOfType(e.Instance))
                    return e.Instance;
            }
            return null;
        }

        public TBase Resolve<TBase>(string name = null) where TBase : class
        {
            return Resolve(typeof(TBase), name) as TBase;
        }

        /// <summary>Every distinct registered instance of the type, in registration order.</summary>
        public IEnumerable<TBase> ResolveAll<TBase>()
        {
            return _entries.Select(e => e.Instance).OfType<TBase>().Distinct().ToList();
        }

        /// <summary>
        /// Builds the type with its longest constructor whose parameters come from args or the container,
        /// then injects it.
        /// </summary>
        public object CreateInstance(Type type, params object[] args)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                var values = new object[parameters.Length];
                bool ok = true;
                for (int i = 0; i < parameters.Length && ok; i++)
                {
                    var pt = parameters[i].ParameterType;
                    values[i] = args.FirstOrDefault(a => pt.IsInstanceOfType(a)) ?? Resolve(pt);
                    ok = values[i] != null;
                }
                if (!ok) continue;
                var instance = ctor.Invoke(values);
                Inject(instance);
                return instance;
            }
            throw new InvalidOperationException("Can't build " + type.Name + " from the container.");
        }

        /// <summary>Sets every [Inject] property and field that the container can resolve.</summary>
        public void Inject(object obj)
        {
            if (obj == null) return;
            var type = obj.GetType();
            foreach (var property in type.GetProperties(Members))
            {
                var attr = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
                if (attr == null || !property.CanWrite) continue;
                var value = Resolve(property.PropertyType, attr.Name);
                if (value != null) property.SetValue(obj, value, null);
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    var attr = (InjectAttribute)Attribute.GetCustomAttribute(field, typeof(InjectAttribute), true);
                    if (attr == null) continue;
                    var value = Resolve(field.FieldType, attr.Name);
                    if (value != null) field.SetValue(obj, value);
                }
            }
        }

        public void InjectAll()
        {
            foreach (var instance in ResolveAll<object>())
                Inject(instance);
        }
    }
}
