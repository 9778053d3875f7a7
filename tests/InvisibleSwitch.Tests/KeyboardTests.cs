/*
 * Drives the switch with the Return key through TestLayout. xUnit builds a new instance for each
 * test, so the constructor loads the key bindings, adds a connected switch, clicks it and sets the
 * variable to 7 before every test; the click writes the on value 2, which 7 then overwrites.
 */
using torneTec.Common.Automation.Enums;
using torneTec.Common.Keyboard;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization;
using torneTec.Visualization.Instruments;
using Xunit;

namespace InvisibleSwitch.Tests
{
	public class KeyboardTests
	{
		private readonly TestLayout m_Layout = new TestLayout();
		private readonly VaVariable m_Variable = TestLayout.NewVariable();
		private readonly InvisibleSwitchInstrument m_Instrument;

		public KeyboardTests()
		{
			KeyboardManager.LoadKeyBindings(typeof(InvisibleSwitchInstrument).Assembly);
			m_Instrument = m_Layout.AddSwitch(m_Variable);
			m_Layout.ClickSwitch();
			m_Variable.SourceValue = 7;
		}

		[Fact]
		public void ReturnPressesAndReleasesTheSwitchOnce()
		{
			m_Instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_RELEASE;
			Assert.True(m_Layout.ReturnDown());
			// The first press writes on 2 and counts as handled; a second press without a release
			// is ignored, and only the release writes off 0.
			Assert.Equal(2, m_Variable.SourceValue);
			m_Variable.SourceValue = 7;
			m_Layout.ReturnDown();
			Assert.Equal(7, m_Variable.SourceValue);
			m_Layout.ReturnUp();
			Assert.Equal(0, m_Variable.SourceValue);
		}

		[Fact]
		public void ReturnTogglesInSwitchClickAndWritesOnInConstant()
		{
			m_Instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_CLICK;
			m_Variable.SourceValue = 0;
			m_Layout.ReturnDown();
			// In SWITCH_CLICK the press writes nothing and the release toggles: off 0 goes to on
			// 2, and on 2 goes back to 0.
			Assert.Equal(0, m_Variable.SourceValue);
			m_Layout.ReturnUp();
			Assert.Equal(2, m_Variable.SourceValue);
			m_Layout.ReturnDown();
			m_Layout.ReturnUp();
			Assert.Equal(0, m_Variable.SourceValue);

			m_Instrument.SwitchMode = InvisibleSwitchModeConstants.CONSTANT;
			m_Layout.ReturnDown();
			m_Layout.ReturnUp();
			Assert.Equal(2, m_Variable.SourceValue);
		}

		[Fact]
		public void LosingFocusClearsTheLatch()
		{
			m_Instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_RELEASE;
			m_Layout.ReturnDown();
			m_Layout.LoseFocus();
			m_Layout.ReturnUp();
			// Losing focus drops the held press, so the later release writes no off value.
			Assert.Equal(2, m_Variable.SourceValue);
		}

		[Fact]
		public void KeyCommandsAreNarrowedToTheContainer()
		{
			// Bound commands are narrowed from the base class's SupportedByInstrumentAndContainer
			// to SupportedByContainer, and the third ID is not supported.
			Assert.Equal(CommandIDSupportedType.SupportedByContainer, m_Instrument.IsCommandIDSupported(37750));
			Assert.Equal(CommandIDSupportedType.SupportedByContainer, m_Instrument.IsCommandIDSupported(37751));
			Assert.Equal(CommandIDSupportedType.NotSupported, m_Instrument.IsCommandIDSupported(37752));
		}
	}
}
