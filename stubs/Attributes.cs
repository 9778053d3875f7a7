// Stand-in for the host application: the class attributes that describe an instrument type to the host.
using System;
using torneTec.Common.VariableAccessLib;

namespace torneTec.Visualization
{
	/// <summary>
	/// The data types an instrument supports.
	/// </summary>
	public enum DSTEnumSupportedDataType
	{
		Long,
		Float
	}

	/// <summary>
	/// Describes an instrument type: its catalogue entry, default extent and connections.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class InstrumentAttributesAttribute : Attribute
	{
		public InstrumentAttributesAttribute(Type instrumentType)
		{
			InstrumentType = instrumentType;
		}

		public Type InstrumentType { get; }
		public bool CanRead { get; set; }
		public bool CanWrite { get; set; }
		public int DefaultWidth { get; set; }
		public int DefaultHeight { get; set; }
		public int DefaultPositionX { get; set; }
		public int DefaultPositionY { get; set; }
		public string DisplayNameResourceKey { get; set; }
		public string DescriptionResourceKey { get; set; }
		public bool Hidden { get; set; }
		public Type Icon { get; set; }
		public int MaxConnections { get; set; }
		public string Name { get; set; }
		public bool NeedsOwnLayout { get; set; }
		public Type RequiredArrayInstrument { get; set; }
		public bool SupportsBitVariables { get; set; }
		public bool SupportsIncrements { get; set; }
		public string UniqName { get; set; }

		/// <summary>Returns the attribute of <paramref name="instrumentType"/>.</summary>
		public static InstrumentAttributesAttribute Of(Type instrumentType)
		{
			return (InstrumentAttributesAttribute)GetCustomAttribute(instrumentType, typeof(InstrumentAttributesAttribute));
		}
	}

	/// <summary>
	/// Names the user defined objects an instrument needs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequiredUDOsAttribute : Attribute
	{
		public RequiredUDOsAttribute(string udo)
		{
			Udo = udo;
		}

		public string Udo { get; }
	}

	/// <summary>
	/// The data types of the variables an instrument accepts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SupportedDataTypeAttribute : Attribute
	{
		public SupportedDataTypeAttribute(params DSTEnumSupportedDataType[] dataTypes)
		{
			DataTypes = dataTypes;
		}

		public DSTEnumSupportedDataType[] DataTypes { get; }
	}

	/// <summary>
	/// Whether an instrument shows converted values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class InstrumentSupportsConvertedAttribute : Attribute
	{
		public bool SupportsConverted { get; set; }
		public bool SupportsConvertedForVerbalConversion { get; set; }
	}

	/// <summary>
	/// The display formats of an instrument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SupportedDisplayFormatsAttribute : Attribute
	{
		public bool SupportsDisplayFormats { get; set; }
		public bool SupportsBin { get; set; }
		public bool SupportsDec { get; set; }
		public bool SupportsHex { get; set; }
	}

	/// <summary>
	/// The characteristics of the variables an instrument accepts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class VariableCharacteristicAttribute : Attribute
	{
		public VariableCharacteristicAttribute(params VaVariableCharacteristicsConstants[] characteristics)
		{
			Characteristics = characteristics;
		}

		public VaVariableCharacteristicsConstants[] Characteristics { get; }
	}

	/// <summary>
	/// The search criteria that find an instrument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SupportedSearchCriteriaAttribute : Attribute
	{
		public SupportedSearchCriteriaAttribute(params Type[] criteria)
		{
			Criteria = criteria;
		}

		public Type[] Criteria { get; }
	}
}
