/*
 * Exercises the switch through IViInvisibleSwitchInstrument: mode and values through the main
 * variable, selection, z-order and deletion on the layout, event delivery when a handler throws,
 * and calls made from a second thread. Each test builds its own TestLayout, so unique IDs start
 * again at 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.Automation.Enums;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Instruments;
using Xunit;

namespace InvisibleSwitch.Tests
{
	public class AutomationTests
	{
		[Fact]
		public void ModeAndValuesAreSetAndReadThroughTheVariable()
		{
			VaVariable variable = TestLayout.NewVariable(VaDataTypeConstants.vaInt16);
			variable.Offset = 1;
			IViInvisibleSwitchInstrument automation = new TestLayout().AddSwitch(null);
			automation.MainVariable = variable;

			automation.Mode = InvisibleSwitchModeConstants.SWITCH_RELEASE;
			// An undefined mode value is ignored, so the earlier SWITCH_RELEASE stays.
			automation.Mode = (InvisibleSwitchModeConstants)7;
			Assert.Equal(InvisibleSwitchModeConstants.SWITCH_RELEASE, automation.Mode);
			// With the Int16 variable and offset 1, the numbers fit a factor of 0.5: (3.3 − 1) /
			// 0.5 = 4.6 rounds to source 5, which converts back to 5 × 0.5 + 1 = 3.5.
			automation.OnValueConverted = 3.3;
			Assert.Equal(3.5, automation.OnValueConverted);
			Assert.Equal(5, automation.OnValueSource);
			automation.Value = 4;
			Assert.Equal(4, variable.SourceValue);
			Assert.Same(variable, automation.MainVariable);
		}

		[Fact]
		public void SelectionZOrderAndDeleteWorkOnTheLayout()
		{
			TestLayout layout = new TestLayout();
			IViInvisibleSwitchInstrument first = layout.AddSwitch(null);
			IViInvisibleSwitchInstrument second = layout.AddSwitch(null);
			Assert.Same(layout, first.Parent);
			// Unique IDs follow the order in which switches were added.
			Assert.Equal(new[] { 1, 2 }, new[] { first.UniqueID, second.UniqueID });

			first.Select();
			second.SelectMulti();
			Assert.True(first.Selected && second.Selected);
			second.Select();
			Assert.False(first.Selected);

			first.MoveToTop();
			// Index 1 is the top of this two-switch z-order, and MoveDown takes the switch back to
			// index 0.
			Assert.Same(first, layout.Instruments[1]);
			first.MoveDown();
			Assert.Same(first, layout.Instruments[0]);

			first.Delete();
			Assert.Single(layout.Instruments);
			// After Delete the automation object is still held, but reading Mode throws a
			// COMException.
			COMException error = Assert.Throws<COMException>(() => first.Mode);
			Assert.Equal("Object is invalid.", error.Message);
		}

		[Fact]
		public void EventsReachEachHandlerEvenAfterOneThrows()
		{
			TestLayout layout = new TestLayout();
			InvisibleSwitchInstrument instrument = layout.AddSwitch(TestLayout.NewVariable());
			int clicked = 0;
			int doubleClicked = 0;
			instrument.MouseClicked += sender => { throw new InvalidOperationException(); };
			instrument.MouseClicked += sender => clicked++;
			instrument.MouseDoubleClicked += sender => { throw new InvalidOperationException(); };
			instrument.MouseDoubleClicked += sender => doubleClicked++;

			layout.ClickSwitch();
			layout.DoubleClickSwitch();
			// Each counting handler ran once, and the throwing handlers' exceptions did not escape
			// ClickSwitch or DoubleClickSwitch.
			Assert.Equal(1, clicked);
			Assert.Equal(1, doubleClicked);
		}

		[Fact]
		public void CallFromAnotherThreadRunsOnTheCreatingThread()
		{
			SynchronizationContext previous = SynchronizationContext.Current;
			// The Windows Forms context is in place before the switch is created, and the test
			// expects calls from the client thread to run on this creating thread.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			InvisibleSwitchInstrument instrument = new TestLayout().AddSwitch(TestLayout.NewVariable());
			int creatingThread = Thread.CurrentThread.ManagedThreadId;
			int changedOnThread = 0;
			instrument.PropertyChanged += (sender, e) => changedOnThread = Thread.CurrentThread.ManagedThreadId;
			double read = 0;
			Exception afterDelete = null;
			Thread client = new Thread(() =>
			{
				((IViInvisibleSwitchInstrument)instrument).Mode = InvisibleSwitchModeConstants.SWITCH_CLICK;
				read = ((IViInvisibleSwitchInstrument)instrument).OnValueSource;
				((IViInvisibleSwitchInstrument)instrument).Delete();
				afterDelete = Record.Exception(() => ((IViInvisibleSwitchInstrument)instrument).Mode);
			});
			client.Start();
			// Messages are pumped while waiting, because the client's calls are expected to run on
			// this thread.
			while (!client.Join(10))
				Application.DoEvents();

			Assert.Equal(creatingThread, changedOnThread);
			Assert.Equal(InvisibleSwitchModeConstants.SWITCH_CLICK, instrument.SwitchMode);
			// 2 is the default on value, converted 1, in source units.
			Assert.Equal(2, read);
			Assert.Equal("Object is invalid.", Assert.IsType<COMException>(afterDelete).Message);
			SynchronizationContext.SetSynchronizationContext(previous);
		}
	}
}
