// Stand-in for the host application: the connection object that joins an instrument to its variable.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Base;

namespace torneTec.Visualization
{
	/// <summary>
	/// Holds the variable manager of an instrument and connects variables to it.
	/// </summary>
	[Serializable]
	public abstract class ConnectionObject : ISerializable
	{
		#region Fields
		private ConnectableInstrument m_Owner;
		private List<VariableManagerBase> m_VariableManagers;
		#endregion

		#region Constructors
		/// <summary>Creates an unconnected connection object of <paramref name="owner"/>.</summary>
		protected ConnectionObject(ConnectableInstrument owner)
		{
			m_Owner = owner;
			m_VariableManagers = new List<VariableManagerBase> { new VariableManager() };
		}

		/// <summary>The deserialization constructor.</summary>
		protected ConnectionObject(SerializationInfo info, StreamingContext context)
		{
			m_VariableManagers = (List<VariableManagerBase>)info.GetValue("VariableManagers", typeof(List<VariableManagerBase>));
		}
		#endregion

		#region Properties
		internal ConnectableInstrument Owner
		{
			set { m_Owner = value; }
		}

		/// <summary>Gets what the class attributes of the owning instrument allow.</summary>
		public InstrumentClassAttributes OwningInstrumentsAttributes
		{
			get { return new InstrumentClassAttributes(m_Owner.GetType()); }
		}
		#endregion

		#region Methods
		/// <summary><see cref="ISerializable.GetObjectData"/>.</summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("VariableManagers", m_VariableManagers);
		}

		/// <summary>Returns the variable managers of the connection.</summary>
		public IList<VariableManagerBase> GetAllVariableManagersInternal()
		{
			return m_VariableManagers;
		}

		/// <summary>Checks whether the <paramref name="variables"/> are supported by the instrument.</summary>
		public abstract bool VariablesAreSupported(IVaVariableInfos variables);

		/// <summary>Connects the first of the <paramref name="variables"/>, if the instrument supports them.</summary>
		/// <returns><b>True</b> if connected, <b>false</b> if refused.</returns>
		public bool Connect(IVaVariableInfos variables)
		{
			if (!VariablesAreSupported(variables))
				return false;
			foreach (VaVariable variable in variables)
			{
				((VariableManager)m_VariableManagers[0]).Variable = variable;
				return true;
			}
			return false;
		}
		#endregion
	}

	/// <summary>
	/// What the class attributes of an instrument type allow.
	/// </summary>
	public class InstrumentClassAttributes
	{
		private readonly Type m_InstrumentType;

		internal InstrumentClassAttributes(Type instrumentType)
		{
			m_InstrumentType = instrumentType;
		}

		/// <summary>Gets whether bit variables may be connected.</summary>
		public bool SupportsBitVariables
		{
			get { return InstrumentAttributesAttribute.Of(m_InstrumentType).SupportsBitVariables; }
		}

		/// <summary>Checks <paramref name="dataType"/> against the SupportedDataType attribute.</summary>
		public bool IsDataTypeSupported(VaDataTypeConstants dataType)
		{
			bool isFloat = dataType == VaDataTypeConstants.vaFloat32 || dataType == VaDataTypeConstants.vaFloat64;
			bool isInteger = dataType <= VaDataTypeConstants.vaUInt32;
			SupportedDataTypeAttribute attribute = (SupportedDataTypeAttribute)Attribute.GetCustomAttribute(m_InstrumentType, typeof(SupportedDataTypeAttribute));
			foreach (DSTEnumSupportedDataType supported in attribute.DataTypes)
			{
				if ((supported == DSTEnumSupportedDataType.Long && isInteger) || (supported == DSTEnumSupportedDataType.Float && isFloat))
					return true;
			}
			return false;
		}

		/// <summary>Checks <paramref name="characteristics"/> against the VariableCharacteristic attribute.</summary>
		public bool IsVariableCharacteristicSupported(VaVariableCharacteristicsConstants characteristics)
		{
			VariableCharacteristicAttribute attribute = (VariableCharacteristicAttribute)Attribute.GetCustomAttribute(m_InstrumentType, typeof(VariableCharacteristicAttribute));
			return Array.IndexOf(attribute.Characteristics, characteristics) >= 0;
		}
	}
}

namespace torneTec.Visualization.Base
{
	/// <summary>
	/// A connection object with one main variable.
	/// </summary>
	[Serializable]
	public abstract class ConnectionObjectSingleAdditionalWrite : ConnectionObject, IViAdditionalWriteVariables
	{
		/// <summary>Creates an unconnected connection object of <paramref name="owner"/>.</summary>
		protected ConnectionObjectSingleAdditionalWrite(ConnectableInstrument owner)
			: base(owner) { }

		/// <summary>The deserialization constructor.</summary>
		protected ConnectionObjectSingleAdditionalWrite(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
	}
}
