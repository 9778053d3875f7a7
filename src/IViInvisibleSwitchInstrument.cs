namespace torneTec.Common.Automation.Enums
{
    /// <summary>
    /// The operating modes of the invisible switch.
    /// </summary>
    public enum InvisibleSwitchModeConstants
    {
        /// <summary>A release writes the on value.</summary>
        CONSTANT,
        /// <summary>A press writes the on value, the release the off value.</summary>
        SWITCH_RELEASE,
        /// <summary>A release toggles between the on and the off value.</summary>
        SWITCH_CLICK
    }
}

namespace torneTec.Visualization.Automation
{
    using System.Runtime.InteropServices;
    using global::torneTec.Common.Automation;
    using global::torneTec.Common.Automation.Enums;

    /// <summary>
    /// Handles the MouseClicked event of the invisible switch.
    /// </summary>
    public delegate void IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler(object sender);

    /// <summary>
    /// Handles the MouseDoubleClicked event of the invisible switch.
    /// </summary>
    public delegate void IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler(object sender);

    /// <summary>
    /// The automation interface of the invisible switch.
    /// </summary>
    [ComVisible(true)]
    public interface IViInvisibleSwitchInstrument
    {
        InvisibleSwitchModeConstants Mode { get; set; }
        double OnValueSource { get; set; }
        double OnValueConverted { get; set; }
        double OffValueSource { get; set; }
        double OffValueConverted { get; set; }
        bool EditMode { get; set; }
        string Name { get; set; }
        string TypeName { get; }
        IRectangle Position { get; }
        int UniqueID { get; }
        object Parent { get; }
        bool Selected { get; }
        bool IsMainItem { get; set; }
        bool Active { get; set; }
        IViAdditionalWriteVariables AdditionalWriteVariables { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        double Value { get; set; }
        WriteMode WriteMode { get; set; }
        void Delete();
        void Deselect();
        void Select();
        void SelectMulti();
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
    }

    /// <summary>
    /// The events of the invisible switch for CLR clients.
    /// </summary>
    public interface IViInvisibleSwitchInstrumentEvents
    {
        event IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler MouseClicked;
        event IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler MouseDoubleClicked;
    }
}

namespace torneTec.Visualization.Automation.COMEvents
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of the invisible switch for COM clients.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IViInvisibleSwitchInstrumentEvents
    {
        void MouseClicked(object sender);
        void MouseDoubleClicked(object sender);
    }
}

namespace torneTec.Visualization.Automation.Internal
{
    using global::torneTec.Common.Automation.Enums;

    /// <summary>
    /// The internal automation interface of the invisible switch.
    /// </summary>
    public interface IInvisibleSwitchInstrumentInternal
    {
        InvisibleSwitchModeConstants Mode { get; set; }
        double OffValueConverted { get; set; }
        double OffValueSource { get; set; }
        double OnValueConverted { get; set; }
        double OnValueSource { get; set; }
        bool EditMode { get; set; }
    }
}
