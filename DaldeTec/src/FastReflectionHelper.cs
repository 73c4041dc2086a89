/*
 * Reads one named property from items. The property is looked up once per item type and kept, so
 * a run over items of one type costs a single lookup. An item without the property, or a null
 * item, gives null.
 */
using System;
using System.Reflection;

namespace DaldeTec
{
	internal class FastReflectionHelper
	{
		private string _propertyName;
		private Type _itemType;
		private PropertyInfo _property;

		public string PropertyName
		{
			get { return _propertyName; }
			set
			{
				_propertyName = value;
				_itemType = null;
			}
		}

		public object GetPropertyValue(object item)
		{
			if (item == null)
				return null;
			Type type = item.GetType();
			if (type != _itemType)
			{
				_property = _propertyName == null ? null : type.GetRuntimeProperty(_propertyName);
				_itemType = type;
			}
			return _property == null ? null : _property.GetValue(item);
		}
	}
}
