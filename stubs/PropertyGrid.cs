// Stand-in for the host application: the property grid's value pairs, cells, attributes and the instrument converter.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace torneTec.Visualization.PropertyGrid
{
	/// <summary>
	/// The direction of a value conversion.
	/// </summary>
	public enum ValueConversionMode
	{
		FromSourceValueToConvertedValue,
		FromConvertedValueToSourceValue
	}

	/// <summary>
	/// A source / converted value pair that the grid expands; each change raises its event.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValuePairConfigProvider
	{
		public delegate void ValueChangedEventHandler(double value);
		public delegate void ConversionModeChangedEventHandler(ValueConversionMode newValueConversionMode);

		public event ValueChangedEventHandler SourceValueChanged;
		public event ValueChangedEventHandler ConvertedValueChanged;
		public event ConversionModeChangedEventHandler ConversionModeChanged;

		#region Fields
		private double m_SourceValue;
		private double m_ConvertedValue;
		private ValueConversionMode m_ConversionMode;
		#endregion

		public double SourceValue
		{
			get { return m_SourceValue; }
			set
			{
				if (m_SourceValue != value)
				{
					m_SourceValue = value;
					SourceValueChanged?.Invoke(value);
				}
			}
		}

		public double ConvertedValue
		{
			get { return m_ConvertedValue; }
			set
			{
				if (m_ConvertedValue != value)
				{
					m_ConvertedValue = value;
					ConvertedValueChanged?.Invoke(value);
				}
			}
		}

		public ValueConversionMode ConversionMode
		{
			get { return m_ConversionMode; }
			set
			{
				if (m_ConversionMode != value)
				{
					m_ConversionMode = value;
					ConversionModeChanged?.Invoke(value);
				}
			}
		}

		[Browsable(false)]
		public bool Active { get; set; }
	}

	/// <summary>The cell that draws a numeric value with a button.</summary>
	public class NumericButtonCell { }

	/// <summary>The control that edits a numeric cell.</summary>
	public class NumericCellButtonControl { }

	/// <summary>
	/// A display name from the resources <paramref name="baseName"/> in the assembly <paramref name="assemblyName"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizableDisplayNameAttribute : DisplayNameAttribute
	{
		public LocalizableDisplayNameAttribute(string key, string baseName, string assemblyName)
			: base(GetString(key, baseName, assemblyName)) { }

		internal static string GetString(string key, string baseName, string assemblyName)
		{
			return new ResourceManager(baseName, Assembly.Load(assemblyName)).GetString(key);
		}
	}

	/// <summary>A description from the resources.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		public LocalizableDescriptionAttribute(string key, string baseName, string assemblyName)
			: base(LocalizableDisplayNameAttribute.GetString(key, baseName, assemblyName)) { }
	}

	/// <summary>A category from the resources.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizableCategoryAttribute : CategoryAttribute
	{
		public LocalizableCategoryAttribute(string key, string baseName, string assemblyName)
			: base(LocalizableDisplayNameAttribute.GetString(key, baseName, assemblyName)) { }
	}

	/// <summary>The position of a property in the grid.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SortOrderAttribute : Attribute
	{
		public SortOrderAttribute(int order)
		{
			Order = order;
		}

		public int Order { get; }
	}

	/// <summary>The cell that draws a property.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class OwnerDrawCellAttribute : Attribute
	{
		public OwnerDrawCellAttribute(Type cellType)
		{
			CellType = cellType;
		}

		public Type CellType { get; }
	}

	/// <summary>The control that edits a property.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class EditControlCellAttribute : Attribute
	{
		public EditControlCellAttribute(Type controlType)
		{
			ControlType = controlType;
		}

		public Type ControlType { get; }
	}

	/// <summary>A property is editable only while the instrument's property <see cref="PropertyName"/> has <see cref="Value"/>.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DependencyInvokeBindingAttribute : Attribute
	{
		public DependencyInvokeBindingAttribute(string propertyName, object value)
		{
			PropertyName = propertyName;
			Value = value;
		}

		public string PropertyName { get; }
		public object Value { get; }
	}
}

namespace torneTec.Instrumentation.Core
{
	using torneTec.Visualization.PropertyGrid;

	/// <summary>
	/// Lists an instrument's properties; one bound by DependencyInvokeBinding is read-only while its binding does not hold.
	/// </summary>
	public class InstrumentRootConverter : ExpandableObjectConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value == null)
				return PropertyDescriptorCollection.Empty;
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor property in base.GetProperties(context, value, attributes))
			{
				DependencyInvokeBindingAttribute binding = (DependencyInvokeBindingAttribute)property.Attributes[typeof(DependencyInvokeBindingAttribute)];
				if (binding != null && !Equals(value.GetType().GetProperty(binding.PropertyName).GetValue(value, null), binding.Value))
					properties.Add(TypeDescriptor.CreateProperty(value.GetType(), property, ReadOnlyAttribute.Yes));
				else
					properties.Add(property);
			}
			return new PropertyDescriptorCollection(properties.ToArray());
		}
	}
}
