using System;
using System.Collections;
using System.Collections.Generic;
using Ivi.Driver;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// One instance of a repeated capability (e.g. an output channel), named by its physical name.
	/// Its simulated values are kept apart from those of the other instances.
	/// </summary>
	public abstract class RepCap : DriverNode
	{
		protected RepCap()
		{
		}

		internal string Name { get; private set; }

		internal override string InstancePath
		{
			get { return Parent.InstancePath + "/" + Name; }
		}

		internal void Attach(DriverNode parent, string name)
		{
			Parent = parent;
			Root = parent.Root;
			Name = name;
		}
	}

	/// <summary>
	/// The instances of repeated capability T, one per physical name of T's PhysicalNamesAttribute.
	/// </summary>
	public abstract class RepCapCollection<T> : DriverNode, IEnumerable<T>
		where T : RepCap, new()
	{
		private readonly List<T> _items = new List<T>();

		protected RepCapCollection(DriverNode parent, string repCapName)
		{
			Parent = parent;
			Root = parent.Root;
			RepCapName = repCapName;
			var physicalNames = (PhysicalNamesAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PhysicalNamesAttribute));
			if (physicalNames == null)
				throw new DriverAttributeValidationException<PhysicalNamesAttribute>(string.Format(NclResources.MissingPhysicalNamesAttribute, repCapName));
			foreach (string name in physicalNames.GetNames())
			{
				var item = new T();
				item.Attach(parent, physicalNames.UseQualifiedNames ? repCapName + name : name);
				_items.Add(item);
			}
		}

		internal string RepCapName { get; private set; }

		internal int Count
		{
			get { return _items.Count; }
		}

		/// <summary>
		/// The instance with the physical name (case-insensitive); null or "" selects the first.
		/// </summary>
		internal T this[string name]
		{
			get
			{
				if (string.IsNullOrEmpty(name))
				{
					if (_items.Count == 0)
						throw new SelectorNameException(NclResources.SelectorNameRequired);
					return _items[0];
				}
				foreach (T item in _items)
					if (string.Equals(item.Name, name.Trim(), StringComparison.OrdinalIgnoreCase))
						return item;
				throw new SelectorNameException(string.Format("Unknown {0} name '{1}'.", RepCapName, name));
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// The driver's repeated capability collections, made on first use. The collection of
	/// repeated capability class T is the class of the driver assembly that derives from
	/// RepCapCollection&lt;T&gt;; its name is T's name without a "Channel" ending.
	/// </summary>
	internal sealed class RepCapCollections
	{
		private readonly Driver _driver;
		private readonly Dictionary<Type, object> _collections = new Dictionary<Type, object>();

		internal RepCapCollections(Driver driver)
		{
			_driver = driver;
		}

		internal object this[Type repCapType]
		{
			get
			{
				object collection;
				if (_collections.TryGetValue(repCapType, out collection))
					return collection;
				Type baseType = typeof(RepCapCollection<>).MakeGenericType(repCapType);
				foreach (Type type in _driver.GetType().Assembly.GetTypes())
				{
					if (!type.IsAbstract && baseType.IsAssignableFrom(type))
					{
						string name = repCapType.Name.EndsWith("Channel", StringComparison.Ordinal) ? repCapType.Name.Substring(0, repCapType.Name.Length - 7) : repCapType.Name;
						collection = Activator.CreateInstance(type, _driver, name);
						_collections.Add(repCapType, collection);
						return collection;
					}
				}
				throw new InvalidOperationException(NclResources.CouldNotFindRepCapCollectionClass);
			}
		}
	}
}
