/*
 * Tests the switch as placed in a TestLayout: default extent, values and catalogue entry, what
 * each mode writes on mouse press and release, when clicks go to the layout for selection instead,
 * and what it draws. The values of TestLayout.NewVariable fit a factor of 0.5 (converted 1 is
 * source 2), and a variable set to 7 that stays 7 shows that nothing was written.
 */
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Automation.Enums;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments;
using torneTec.Visualization.Layouter;
using Xunit;

namespace InvisibleSwitch.Tests
{
	public class LayoutTests
	{
		[Fact]
		public void PlacedSwitchHasDefaultsAndItsCatalogueEntry()
		{
			TestLayout layout = new TestLayout();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(null);
			Assert.Equal(new Rectangle(0, 0, 80, 80), instrument.Position);
			Assert.Equal(1, instrument.OnValueConverted);
			Assert.Equal(0, instrument.OffValueConverted);

			instrument.ConnectionObjectInternal.Connect(new VaVariableInfos { TestLayout.NewVariable() });
			// Connecting keeps the converted on and off values and derives the source values from
			// them.
			Assert.Equal(2, instrument.OnValueSource);
			Assert.Equal(0, instrument.OffValueSource);
			Assert.Equal(1, instrument.OnValueConverted);

			InstrumentCatalogEntry entry = new InstrumentCatalogEntry(typeof(InvisibleSwitchInstrument));
			Assert.Equal("InvisibleSwitch", entry.DisplayName);
			Assert.StartsWith("The <i>InvisibleSwitch</i> instrument", entry.Description);
			Assert.Equal(new Size(16, 16), entry.Icon.Size);
		}

		[Fact]
		public void EachModeWritesOnPressAndRelease()
		{
			TestLayout layout = new TestLayout();
			VaVariable variable = TestLayout.NewVariable();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(variable);
			int clicked = 0;
			instrument.MouseClicked += sender => clicked++;

			variable.SourceValue = 7;
			layout.Press();
			// In the default mode the press writes nothing, and the release writes on 2 and raises
			// MouseClicked once.
			Assert.Equal(7, variable.SourceValue);
			layout.Release();
			Assert.Equal(2, variable.SourceValue);
			Assert.Equal(1, clicked);

			instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_RELEASE;
			variable.SourceValue = 7;
			layout.Press();
			// SWITCH_RELEASE writes on at the press and off at the release.
			Assert.Equal(2, variable.SourceValue);
			layout.Release();
			Assert.Equal(0, variable.SourceValue);

			instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_CLICK;
			// SWITCH_CLICK toggles: a value equal to off gives on, and any other value, whether on
			// or 7, gives off.
			layout.ClickSwitch();
			Assert.Equal(2, variable.SourceValue);
			layout.ClickSwitch();
			Assert.Equal(0, variable.SourceValue);
			variable.SourceValue = 7;
			layout.ClickSwitch();
			Assert.Equal(0, variable.SourceValue);
		}

		[Fact]
		public void RightClickClearsAPendingPress()
		{
			TestLayout layout = new TestLayout();
			VaVariable variable = TestLayout.NewVariable();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(variable);
			int doubleClicked = 0;
			instrument.MouseDoubleClicked += sender => doubleClicked++;

			variable.SourceValue = 7;
			layout.Press();
			// A right click while the left button is held cancels the press, so the left release
			// writes nothing.
			layout.ClickSwitch(MouseButtons.Right);
			layout.Release();
			Assert.Equal(7, variable.SourceValue);

			layout.DoubleClickSwitch();
			Assert.Equal(1, doubleClicked);
		}

		[Fact]
		public void ClickGoesToTheLayoutWhileNotOperable()
		{
			TestLayout layout = new TestLayout();
			VaVariable variable = TestLayout.NewVariable();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(variable);
			variable.SourceValue = 7;

			instrument.EditMode = true;
			// In EditMode, or with a read-only variable, a click selects the switch instead of
			// writing.
			layout.ClickSwitch();
			Assert.True(((IInstrumentCoreInternal)instrument).Selected);
			instrument.EditMode = false;

			variable.ReadOnly = true;
			((IInstrumentCoreInternal)instrument).Deselect();
			layout.ClickSwitch();
			Assert.True(((IInstrumentCoreInternal)instrument).Selected);
			variable.ReadOnly = false;

			instrument.IsActive = false;
			layout.ClickSwitch();
			Assert.Equal(7, variable.SourceValue);

			layout.AddSwitch(null);
			// After an unconnected switch is added, a click leaves the variable at 7.
			layout.ClickSwitch();
			Assert.Equal(7, variable.SourceValue);
		}

		[Fact]
		public void DrawsOnlyWhenNotOperable()
		{
			TestLayout layout = new TestLayout();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(TestLayout.NewVariable());
			// While operable the switch draws nothing, so pixel (40, 20) stays white; EditMode
			// fills it with BackgroundSelected.
			Assert.Equal(Color.White.ToArgb(), layout.PaintToBitmap().GetPixel(40, 20).ToArgb());

			instrument.EditMode = true;
			Assert.Equal(layout.ColorProvider.BackgroundSelected.ToArgb(), layout.PaintToBitmap().GetPixel(40, 20).ToArgb());
			instrument.EditMode = false;

			instrument.IsActive = false;
			Bitmap inactive = layout.PaintToBitmap();
			Assert.Equal(layout.ColorProvider.Background.ToArgb(), inactive.GetPixel(40, 20).ToArgb());
			// When inactive, and also when unconnected, it fills with Background and shows the
			// left-up disabled colour at x = 20 and the right-down one at x = 59.
			Assert.Equal(layout.ColorProvider.ForegroundDisabledLeftUpUnSelected.ToArgb(), inactive.GetPixel(20, 20).ToArgb());
			Assert.Equal(layout.ColorProvider.ForegroundDisabledRightDown.ToArgb(), inactive.GetPixel(59, 20).ToArgb());

			TestLayout unconnected = new TestLayout();
			unconnected.AddSwitch(null);
			Assert.Equal(unconnected.ColorProvider.ForegroundDisabledLeftUpUnSelected.ToArgb(), unconnected.PaintToBitmap().GetPixel(20, 20).ToArgb());

			Rectangle repainted = Rectangle.Empty;
			layout.CreateControl();
			// After the colour provider is replaced, the last invalidated rectangle is the
			// switch's InnerExtent.
			layout.Invalidated += (sender, e) => repainted = e.InvalidRect;
			layout.ColorProvider = new ColorProvider();
			Assert.Equal(instrument.InnerExtent, repainted);
		}

		[Fact]
		public void SelectedSwitchShowsItsCornerHandles()
		{
			TestLayout layout = new TestLayout();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(TestLayout.NewVariable());
			((IInstrumentCoreInternal)instrument).Select();
			Bitmap bitmap = layout.PaintToBitmap();
			// When selected, the 80 × 80 switch shows black at (82, 82) and (82, 70) just outside
			// its bottom-right corner, while (82, 40), beside the middle of the edge, stays white.
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(82, 82).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(82, 70).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(82, 40).ToArgb());
		}
	}
}
