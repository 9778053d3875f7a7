// Stand-in for the host application: its automation helpers and the internal automation interfaces of the instrument core.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace torneTec.Common.Automation
{
	/// <summary>
	/// Marshals automation calls to the thread that created it.
	/// </summary>
	public class STAInvoker
	{
		public delegate T STACallWrapper<T>();
		public delegate void STACallWrapperVoid();
		public delegate void STACallWrapperVoid<T>(T value);

		private readonly SynchronizationContext m_Context = SynchronizationContext.Current;
		private readonly int m_ThreadID = Thread.CurrentThread.ManagedThreadId;

		/// <summary>Gets whether the caller is on another thread than the creating one, which has a synchronization context.</summary>
		public bool InvokeRequired
		{
			get { return m_Context != null && Thread.CurrentThread.ManagedThreadId != m_ThreadID; }
		}

		/// <summary>Runs <paramref name="callDelegate"/> on the creating thread and returns its result; what the call throws is rethrown unchanged here.</summary>
		public object Call(Delegate callDelegate, params object[] args)
		{
			object result = null;
			ExceptionDispatchInfo error = null;
			m_Context.Send(state =>
			{
				try
				{
					result = callDelegate.DynamicInvoke(args);
				}
				catch (TargetInvocationException e)
				{
					error = ExceptionDispatchInfo.Capture(e.InnerException);
				}
			}, null);
			error?.Throw();
			return result;
		}
	}

	/// <summary>
	/// Marks the thread as in an automation call until disposed.
	/// </summary>
	public sealed class AutomationFlag : IDisposable
	{
		[ThreadStatic]
		private static bool s_InAutomationCall;
		private readonly bool m_Previous;

		public AutomationFlag(bool inAutomationCall)
		{
			m_Previous = s_InAutomationCall;
			s_InAutomationCall = inAutomationCall;
		}

		public void Dispose()
		{
			s_InAutomationCall = m_Previous;
		}
	}

	/// <summary>
	/// A rectangle for automation clients.
	/// </summary>
	public interface IRectangle
	{
		int Left { get; }
		int Top { get; }
		int Width { get; }
		int Height { get; }
	}

	/// <summary>The help topic of a member.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class HelpIDAttribute : Attribute
	{
		public HelpIDAttribute(int helpID)
		{
			HelpID = helpID;
		}

		public int HelpID { get; }
	}

	/// <summary>The CLR events interface of an automation class.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class CLRAutomationEventInterfaceAttribute : Attribute
	{
		public CLRAutomationEventInterfaceAttribute(Type eventInterface)
		{
			EventInterface = eventInterface;
		}

		public Type EventInterface { get; }
	}
}

namespace torneTec.Common.Automation.Enums
{
	/// <summary>
	/// How a written value reaches the variable.
	/// </summary>
	public enum WriteMode
	{
		Immediate,
		Deferred
	}
}

namespace torneTec.Visualization.Automation
{
	/// <summary>The additional write variables of an instrument.</summary>
	public interface IViAdditionalWriteVariables { }

	/// <summary>The custom value conversion of an instrument.</summary>
	public interface IViCustomValueConversion { }
}

namespace torneTec.Visualization.Automation.Internal
{
	using torneTec.Common.Automation;
	using torneTec.Common.Automation.Enums;
	using torneTec.Visualization.Automation;

	public interface IInstrumentCoreInternal
	{
		string Name { get; set; }
		string TypeName { get; }
		IRectangle Position { get; }
		int UniqueID { get; }
		object Parent { get; }
		bool Selected { get; }
		bool IsMainItem { get; set; }
		bool Active { get; set; }
		void Delete();
		void Deselect();
		void Select();
		void SelectMulti();
	}

	public interface IZOrderInternal
	{
		void MoveDown();
		void MoveUp();
		void MoveToTop();
		void MoveToBottom();
	}

	public interface ISupportsAdditionalWriteVariablesInternal
	{
		IViAdditionalWriteVariables AdditionalWriteVariables { get; }
	}

	public interface ISupportsMainVariableInternal
	{
		object MainVariable { get; set; }
		object CustomValueConversion { get; }
	}

	public interface ISupportsValueAsDoubleInternal
	{
		double Value { get; set; }
	}

	public interface ISupportsWriteModeInternal
	{
		WriteMode WriteMode { get; set; }
	}
}
