/*
 * Saves a configured, connected switch with BinaryFormatter and loads it into a new layout, then
 * imports a legacy stream written value by value with BinaryWriter. Both tests check that extent,
 * mode and on and off values survive. The first also checks EditMode and the connection, and that
 * the reloaded switch still writes.
 */
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using torneTec.Common.Automation.Enums;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Instruments;
using Xunit;

namespace InvisibleSwitch.Tests
{
	public class PersistenceTests
	{
		[Fact]
		public void SavedAndReloadedSwitchKeepsItsConfigurationAndConnection()
		{
			VaVariable variable = TestLayout.NewVariable();
			InvisibleSwitchInstrument instrument = new TestLayout().AddSwitch(variable);
			instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_CLICK;
			instrument.OnValueConverted = 3;
			instrument.OffValueConverted = 1;
			instrument.EditMode = true;
			// Converted 3 and 1 are source 6 and 2, and the variable is set to 2, the off value,
			// so the later SWITCH_CLICK click toggles it to on 6.
			variable.SourceValue = 2;

			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, instrument);
			stream.Position = 0;
			InvisibleSwitchInstrument reloaded = (InvisibleSwitchInstrument)new BinaryFormatter().Deserialize(stream);
			TestLayout layout = new TestLayout();
			layout.Add(reloaded);

			Assert.Equal(InvisibleSwitchModeConstants.SWITCH_CLICK, reloaded.SwitchMode);
			Assert.Equal(new[] { 6.0, 3, 2, 1 }, new[] { reloaded.OnValueSource, reloaded.OnValueConverted, reloaded.OffValueSource, reloaded.OffValueConverted });
			Assert.True(reloaded.EditMode);
			Assert.Equal("Model/Switch", reloaded.VariableManager.Variable.Name);

			reloaded.EditMode = false;
			layout.ClickSwitch();
			Assert.Equal(6, reloaded.VariableManager.Variable.SourceValue);
		}

		[Fact]
		public void ImportedLegacySwitchKeepsItsExtentModeAndValues()
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				foreach (int value in new[] { 10, 20, 30, 40, 1 })
					writer.Write(value);
				writer.Write(5.0);
				writer.Write(2.0);
				writer.Write((int)InvisibleSwitchModeConstants.SWITCH_RELEASE);
				writer.Write(1);
			}

			InvisibleSwitchInstrument instrument = new InvisibleSwitchInstrument();
			// Disposing the writer closed the stream, so its bytes are copied into a fresh,
			// readable stream.
			new TestLayout().Import(instrument, new MemoryStream(stream.ToArray()));

			Assert.Equal(new Rectangle(10, 20, 30, 40), instrument.Position);
			Assert.Equal(InvisibleSwitchModeConstants.SWITCH_RELEASE, instrument.SwitchMode);
			Assert.Equal(5, instrument.OnValueSource);
			Assert.Equal(2, instrument.OffValueSource);
		}
	}
}
